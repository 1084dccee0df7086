// Stand-in for Unity (UnityEngine): Time, Screen, Application and Debug
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// In this stub realtimeSinceStartup grows only when the host calls Advance, unlike Unity,
		/// where it follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance (float realDt) {
			unscaledDeltaTime = realDt;
			deltaTime = realDt * timeScale;
			time += deltaTime;
			unscaledTime += realDt;
			realtimeSinceStartup += realDt;
			frameCount++;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static bool quitRequested;
		public static string lastOpenedURL;

		public static bool isPlaying { get { return true; } }

		public static void Quit () { quitRequested = true; }

		public static void OpenURL (string url) {
			lastOpenedURL = url;
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine(message); }
		/// <summary>
		/// DrawLine draws nothing in this stub.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
