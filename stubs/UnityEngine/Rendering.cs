// Stand-in for Unity (UnityEngine): renderers, materials, textures and the camera (nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		public Material material {
			get {
				if (m_Material == null || m_Material.owner != this) {
					m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					m_Material.owner = this;
					sharedMaterial = m_Material;
				}
				return m_Material;
			}
			set { m_Material = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public void Clear () { }
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Color color { get; set; } = Color.white;

		internal Material () { }
		public Material (Material source) {
			name = source.name;
			color = source.color;
			foreach (KeyValuePair<string, Texture> t in source.textures) textures[t.Key] = t.Value;
		}

		public void SetTexture (string name, Texture value) { textures[name] = value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly int w, h;

		public Texture2D (int width, int height) { w = width; h = height; pixels = new Color[width * height]; }

		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }

		public void SetPixel (int x, int y, Color color) {
			if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color;
		}
		public Color GetPixel (int x, int y) { return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void Apply () { }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The position is ignored here: the ray always starts at the camera and points along its
		/// forward axis. Unity's ray passes through the given screen point.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position) { return new Ray(transform.position, transform.rotation * Vector3.forward); }
	}
}
