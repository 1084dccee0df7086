/*
 * Shows a player's sprite and two name lines on a badge. Its coroutine shows a mask, shrinks it
 * vertically from full height to zero over half a second, and then hides it.
 */
using UnityEngine;
using System.Collections;

public class PlayerBadge : MonoBehaviour {

	public tk2dSprite sprPlayer;
	public tk2dTextMesh txtForename;
	public tk2dTextMesh txtSurename;
	public Transform mask;

	private const float MASK_DURATION = 0.5f;

	public void SetValues ( int round, string spriteName, string forename, string surename ) {
		sprPlayer.SetSprite ( spriteName );
		txtForename.text = forename;
		txtSurename.text = surename;
	}

	public IEnumerator AnimateMask () {
		float time = 0;
		mask.gameObject.SetActive ( true );
		while ( time < MASK_DURATION ) {
			// Eases the height; at 0.25 seconds t is 0.5 and the height is 0.5.
			mask.localScale = new Vector3 ( 1, Mathf.SmoothStep ( 1, 0, time / MASK_DURATION ), 1 );
			time += Time.deltaTime;
			yield return null;
		}
		mask.gameObject.SetActive ( false );
	}
}
