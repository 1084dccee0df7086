/*
 * Value type pairing a ball position with a playable flag and a shot ID.
 */
using UnityEngine;



public struct BallPos{
	public Vector3 pos;
	public bool playable;
	public int availableShotID;
	public BallPos(Vector3 _pos, bool _playeable, int _availableShotID){
		pos = _pos;
		playable = _playeable;
		availableShotID = _availableShotID;
	}
}
