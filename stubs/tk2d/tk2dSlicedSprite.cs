// Stand-in for 2D Toolkit (tk2d): the sliced sprite, sized by its dimensions
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions;
}
