// Stand-in for 2D Toolkit (tk2d): the plain sprite
public class tk2dSprite : tk2dBaseSprite {
}
