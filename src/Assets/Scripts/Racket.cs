/*
 * Colours a racket's four child objects, named frame, grip, strings and dampener, by item type.
 * Each colour array has six entries, one per type index from 0 to 5, matching the racket tables in
 * CommonScript.
 */
using UnityEngine;

public class Racket : MonoBehaviour {
	public Color[] frameColors = { new Color(0.15f, 0.15f, 0.15f), new Color(0.85f, 0.85f, 0.85f), new Color(0.55f, 0.1f, 0.1f), new Color(0.1f, 0.35f, 0.75f), new Color(0.2f, 0.5f, 0.2f), new Color(0.95f, 0.55f, 0.1f) };
	public Color[] gripColors = { new Color(0.1f, 0.1f, 0.1f), new Color(0.95f, 0.95f, 0.95f), new Color(0.45f, 0.3f, 0.15f), new Color(0.2f, 0.2f, 0.6f), new Color(0.75f, 0.1f, 0.1f), new Color(0.1f, 0.65f, 0.65f) };
	public Color[] stringsColors = { new Color(0.95f, 0.95f, 0.9f), new Color(0.95f, 0.9f, 0.3f), new Color(0.3f, 0.3f, 0.3f), new Color(0.9f, 0.4f, 0.1f), new Color(0.3f, 0.8f, 0.3f), new Color(0.2f, 0.8f, 1f) };
	public Color[] dampenerColors = { new Color(0.6f, 0.6f, 0.6f), new Color(0.95f, 0.3f, 0.3f), new Color(0.3f, 0.3f, 0.95f), new Color(0.95f, 0.85f, 0.2f), new Color(0.6f, 0.2f, 0.7f), new Color(0.2f, 0.8f, 1f) };

	/// <summary>
	/// The argument order here is grip, frame, strings, dampener, which differs from the
	/// frame-first order of CommonScript.GetRacketStat.
	/// </summary>
	public void SetStats (int _grip, int _frame, int _strings, int _dampener) {
		SetGrip(_grip);
		SetFrame(_frame);
		SetStrings(_strings);
		SetDampener(_dampener);
	}

	public void SetFrame (int _id) {
		SetColor("frame", frameColors[_id]);
	}

	public void SetGrip (int _id) {
		SetColor("grip", gripColors[_id]);
	}

	public void SetStrings (int _id) {
		SetColor("strings", stringsColors[_id]);
	}

	public void SetDampener (int _id) {
		SetColor("dampener", dampenerColors[_id]);
	}

	/// <summary>
	/// Reading Renderer.material gives this renderer its own material instance, so the colour
	/// change affects only this racket.
	/// </summary>
	void SetColor (string _part, Color _color) {
		transform.Find(_part).gameObject.GetComponent<Renderer>().material.color = _color;
	}
}
