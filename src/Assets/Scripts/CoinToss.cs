/*
 * Decides who serves by coin toss. Heads or Tails records the chosen side and calls Toss, which
 * plays a spin sound and starts the Spinning coroutine. Spinning animates the coin, compares the
 * random result with the chosen side to set the serving player, then fades out, hides this object
 * and hands control to the game controller.
 */
using System;
using UnityEngine;
using System.Collections;

public class CoinToss : MonoBehaviour {
	public Transform  coin;
	public tk2dTextMesh txt1,txt2;
	public Transform btn1,btn2;
	int side;
	bool tossing;

	void Awake(){
		txt1.text = LocalizationManager.i.GetText("CHOOSE_SIDE");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Toss(){
		tossing = true;
		CommonScript.i.playSound( CommonScript.i.gameController.sndCoinSpin, 1 );
		StartCoroutine( Spinning() );
	}

	IEnumerator Spinning(){
		btn1.gameObject.SetActive(false);
		btn2.gameObject.SetActive(false);

		float time = 0;
		float startRot = coin.localEulerAngles.y;
		float startScale = coin.localScale.x;
		
		float finalScale = 250;
		
		// Gives 0 or 1; during the tutorial it copies the chosen side, so the player always
		// serves.
		int add = UnityEngine.Random.Range(0,2);
		if( CommonScript.i.gameController.tutorialActive )
			add = side;

		float tossDuration = 1.7f;
		while( time<tossDuration ){
			time += Time.deltaTime;
			// The sine rises from 0 to 1 and back, so the coin grows to finalScale at the midpoint
			// and shrinks again.
			coin.localScale = Vector3.one* ( startScale + Mathf.Sin( Mathf.PI * (time/tossDuration) ) * (finalScale-startScale) );
			// The spin is 4500 degrees when add is 0, which is an even number of half-turns, and
			// 4680 when add is 1, which is odd, so the coin ends on opposite faces.
			coin.localEulerAngles = new Vector3(180, Mathf.Lerp( startRot,startRot+(180*(25+add)), time/tossDuration) ,0 );
			yield return null;
		}

		if( add==side ){
			CommonScript.i.gameController.servingPlayer = GameController.PLAYER;
			txt1.text = LocalizationManager.i.GetText("SERVING");
		} else {
			CommonScript.i.gameController.servingPlayer = GameController.AI;
			txt1.text = LocalizationManager.i.GetText("RECEIVING");
		}

		coin.localScale = Vector3.one*startScale;
		
		yield return new WaitForSeconds(1.0f);
		
		yield return StartCoroutine( CommonScript.i.gameController.foreground.Fade(0, 1, 0.3f) );

		this.gameObject.SetActive(false);	
		CommonScript.i.gameController.PreparePlayersForServe();
		CommonScript.i.gameController.MovePlayersToTargetPositions();

		// These are started on the game controller because this object has just been deactivated.
		CommonScript.i.gameController.StartCoroutine( CommonScript.i.gameController.foreground.Fade(1, 0, 0.3f) );
		CommonScript.i.gameController.StartCoroutine( CommonScript.i.gameController.ShowScoreTable() );
		CommonScript.i.gameController.UpdateScoreTxt();
	}

	public void Heads(){
		if( tossing )
			return;

		side = 0;
		Toss();
	}
	
	public void Tails(){
		if( tossing )
			return;
		
		side = 1;
		Toss();
	}
}
