// Stand-in for Unity (UnityEngine): Color and Gradient
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

		public static Color Lerp (Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator == (Color a, Color b) {
			float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}
		public static bool operator != (Color a, Color b) { return !(a == b); }

		public override bool Equals (object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
		public override int GetHashCode () { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey (Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey (float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys {
			get { return (GradientColorKey[])m_ColorKeys.Clone(); }
			set { m_ColorKeys = Sorted(value); }
		}
		public GradientAlphaKey[] alphaKeys {
			get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
			set { m_AlphaKeys = Sorted(value); }
		}

		public void SetKeys (GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		/// <summary>
		/// Always blends linearly between neighbouring keys. Unity's Gradient can also be set to a
		/// fixed mode, which holds each key's color until the next key, but this stub has no such
		/// setting.
		/// </summary>
		public Color Evaluate (float time) {
			Color c = Color.white;
			int i = 0, n = m_ColorKeys.Length;
			while (i < n && m_ColorKeys[i].time < time) i++;
			if (n > 0) c = i == 0 ? m_ColorKeys[0].color : i == n ? m_ColorKeys[n - 1].color
				: Color.Lerp(m_ColorKeys[i - 1].color, m_ColorKeys[i].color, (time - m_ColorKeys[i - 1].time) / (m_ColorKeys[i].time - m_ColorKeys[i - 1].time));
			c.a = 1f;
			i = 0; n = m_AlphaKeys.Length;
			while (i < n && m_AlphaKeys[i].time < time) i++;
			if (n > 0) c.a = i == 0 ? m_AlphaKeys[0].alpha : i == n ? m_AlphaKeys[n - 1].alpha
				: Mathf.Lerp(m_AlphaKeys[i - 1].alpha, m_AlphaKeys[i].alpha, (time - m_AlphaKeys[i - 1].time) / (m_AlphaKeys[i].time - m_AlphaKeys[i - 1].time));
			return c;
		}

		static GradientColorKey[] Sorted (GradientColorKey[] keys) {
			GradientColorKey[] k = (GradientColorKey[])keys.Clone();
			Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
			return k;
		}
		static GradientAlphaKey[] Sorted (GradientAlphaKey[] keys) {
			GradientAlphaKey[] k = (GradientAlphaKey[])keys.Clone();
			Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
			return k;
		}
	}
}
