// Stand-in for 2D Toolkit (tk2d): the base of its sprites (colour, scale, the sprite shown)
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	string currentSpriteName;

	public string spriteName {
		get { return currentSpriteName; }
	}

	/// <summary>
	/// Keeps any name, unlike 2D Toolkit, which looks the name up in the sprite collection.
	/// </summary>
	public void SetSprite (string name) {
		currentSpriteName = name;
	}
}
