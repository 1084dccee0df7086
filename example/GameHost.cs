// The host's part of Unity: the boot object, the scenes, the frames and the player's finger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class GameHost
	{
		public const float FRAME = 1f / 30f;

		// Starts the game as the device would: the boot object, then the first frames.
		public static void Boot () {
			Host.Clear();
			PlayerPrefs.Reload();
			Screen.SetResolution(1920, 1080, true);
			SceneManager.RegisterScene("Menu", Scenes.BuildMenu);
			SceneManager.RegisterScene("Game", Scenes.BuildGame);
			Scenes.BuildBoot();
			Play(1);
		}

		public static void Play (float seconds) {
			for (float t = 0; t < seconds; t += FRAME) Host.Step(FRAME);
		}

		// One step of the player's finger, as the README describes; then the game plays on a second.
		public static void Do (string step) {
			int eq = step.IndexOf('=');
			string verb = eq < 0 ? "tap" : step.Substring(0, eq);
			string arg = eq < 0 ? step : step.Substring(eq + 1);
			if (verb == "wait") {
				Play(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			}
			if (verb == "swipe") {
				string[] d = arg.Split(',');
				Swipe(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
			} else if (verb == "type") {
				if (TouchScreenKeyboard.current == null) throw new InvalidOperationException("no keyboard is open");
				TouchScreenKeyboard.current.text = arg;
			} else if (verb == "key") {
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			} else if (verb == "tap") {
				Tap(arg);
			} else {
				throw new ArgumentException("unknown step " + step);
			}
			Play(1);
		}

		// Calls the handler the tapped button is wired to, on the active component of that type.
		public static object Tap (string target) {
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot);
			string method = target.Substring(dot + 1);
			int index = 0;
			int bracket = typeName.IndexOf('[');
			if (bracket >= 0) {
				index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2));
				typeName = typeName.Substring(0, bracket);
			}
			Type type = typeof(CommonScript).Assembly.GetType(typeName);
			if (type == null) throw new ArgumentException("no type " + typeName);
			Object[] found = (Object[])typeof(Object).GetMethod("FindObjectsOfType").MakeGenericMethod(type).Invoke(null, null);
			if (found.Length <= index) throw new InvalidOperationException("no active " + typeName + " [" + index + "] to tap");
			MethodInfo handler = type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (handler == null) throw new ArgumentException("no handler " + target);
			object result = handler.Invoke(found[index], null);
			if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)found[index]).StartCoroutine(routine);
			return result;
		}

		// Drags across the screen from its middle over a few frames.
		public static void Swipe (float dx, float dy) {
			Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			const int steps = 6;
			for (int i = 0; i <= steps; i++) {
				Input.SetMouse(true, start + new Vector2(dx, dy) * (i / (float)steps));
				Host.Step(FRAME);
			}
			Input.SetMouse(false, start + new Vector2(dx, dy));
			Host.Step(FRAME);
		}

		// The text on the screen: every active text mesh, one a line.
		public static List<string> ScreenText () {
			List<string> lines = new List<string>();
			foreach (tk2dTextMesh t in Object.FindObjectsOfType<tk2dTextMesh>()) {
				if (!string.IsNullOrEmpty(t.text)) lines.Add(t.text);
			}
			return lines;
		}
	}
}
