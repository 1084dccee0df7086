// Stand-in for Unity (UnityEngine): Resources.Load of text files shipped under Resources/, and TextAsset
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// Only text files with these extensions are found, each loaded as a TextAsset, unlike
		/// Unity, whose Resources.Load also returns other asset types.
		/// </summary>
		static readonly string[] EXTENSIONS = { ".xml", ".txt", ".json", ".bytes" };

		public static Object Load (string path) {
			foreach (string ext in EXTENSIONS) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T> (string path) where T : Object { return Load(path) as T; }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset (string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset (byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }
		public string text {
			get {
				using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
			}
		}

		public override string ToString () { return text; }
	}
}
