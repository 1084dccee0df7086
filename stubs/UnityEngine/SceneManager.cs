// Stand-in for Unity (UnityEngine.SceneManagement and UnityEngine.Events): scenes the host registers and builds at run time
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Scene (string name) { this.name = name; }

		public string name { get; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene activeScene = new Scene("");
		internal static string pendingLoad;

		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>
		/// Scenes exist here only as builder actions the host registers, and LoadScene accepts only
		/// those names, whereas Unity loads the scenes listed in the build settings.
		/// </summary>
		public static void RegisterScene (string name, Action build) { builders[name] = build; }

		public static void LoadScene (string sceneName) {
			if (builders.ContainsKey(sceneName)) pendingLoad = sceneName;
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static Scene GetActiveScene () { return activeScene; }

		internal static void Clear () {
			pendingLoad = null;
			activeScene = new Scene("");
		}

		// Carried out at the end of the frame: every root object not kept by DontDestroyOnLoad goes, the scene is built.
		internal static void CarryOutLoad () {
			string sceneName = pendingLoad;
			pendingLoad = null;
			foreach (GameObject go in Host.objects.ToArray())
				if (!go.destroyed && (object)go.transform.parent == null && !go.dontDestroyOnLoad) Host.DestroyNow(go);
			activeScene = new Scene(sceneName);
			builders[sceneName]();
			if (sceneLoaded == null) return;
			foreach (Delegate handler in sceneLoaded.GetInvocationList())
				Host.Guard(() => ((Events.UnityAction<Scene, LoadSceneMode>)handler)(activeScene, LoadSceneMode.Single));
		}
	}
}
