// Stand-in for 2D Toolkit (tk2d): the UI toggle button's on/off state
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour {
	bool isOn;

	public bool IsOn {
		get { return isOn; }
		set { isOn = value; }
	}
}
