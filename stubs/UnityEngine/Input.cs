// Stand-in for Unity (UnityEngine): Input fed by the host, Touch, KeyCode and the on-screen keyboard
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseHeld;

		public static bool simulateMouseWithTouches { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always 0 here, and touches is always empty, while Unity reports the fingers on the
		/// screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 can read as held here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }

		public static void SetMouse (bool held, Vector2 position) {
			mouseHeld = held;
			mousePosition = position;
		}
		public static void PressKey (KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame () { keysDown.Clear(); }

		internal static void Reset () {
			keysDown.Clear();
			mouseHeld = false;
			mousePosition = Vector3.zero;
			simulateMouseWithTouches = true;
			TouchScreenKeyboard.current = null;
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadPlus = 270,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Home = 278, End = 279
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;

		public string text { get; set; }
		public bool active { get; set; }

		TouchScreenKeyboard (string text) { this.text = text; active = true; }

		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType) {
			current = new TouchScreenKeyboard(text);
			return current;
		}
	}
}
