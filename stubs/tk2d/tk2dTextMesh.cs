// Stand-in for 2D Toolkit (tk2d): the text mesh (text, colours, estimated size)
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;

	const float CHAR_WIDTH = 0.1f;

	public Bounds GetEstimatedMeshBoundsForString (string str) {
		Vector3 size = new Vector3(CHAR_WIDTH * str.Length * transform.localScale.x, CHAR_WIDTH * transform.localScale.y, 0f);
		return new Bounds(Vector3.zero, size);
	}
}
