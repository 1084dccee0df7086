/*
 * Bundles a Unity Color with texture and slam ids; the constructor sets all three, and each stays
 * settable afterward.
 */
using UnityEngine;

public class CustomizeItem  
{
	public CustomizeItem(Color _color, int _textureID, int _slamID) {
		color = _color;
		slamID = _slamID;
		textureID = _textureID;
	}
	
	public Color color {
		get;
		set;
	}
	
	public int textureID {
		get;
		set;
	}
	
	public int slamID {
		get;
		set;
	}
}
