// Stand-in for 2D Toolkit (tk2d): the clipped sprite
public class tk2dClippedSprite : tk2dBaseSprite {
}
