/*
 * Shows tutorial text and a looping hand animation that travels between two points, p1 and p2.
 * Some external code calls NextStep, which counts steps and changes the text and hand path only at
 * steps 1, 5, 10, 13 and 17; every other step leaves both unchanged.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public tk2dTextMesh txt;
	
	[HideInInspector]
	public int step;
	
	public tk2dSprite sprHand;
	public Transform p1;
	public Transform p2;
	private float animDuration;
	private float targetAnimDuration = 1f;
	/// <summary>
	/// The hand path is centered here, with its ends 2 units above and below.
	/// </summary>
	private Vector3 defaulPos = new Vector3(3,0,-0.13f);
	
	// Use this for initialization
	void Awake () {
		txt.text = LocalizationManager.i.GetText("TUTORIAL_1");
		p1.localPosition = defaulPos + Vector3.down*2;
		p2.localPosition = defaulPos + Vector3.up*2;
	}
	
	void OnEnable () {
		animDuration = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time keeps the hand moving while Time.timeScale is 0.
		animDuration += Time.unscaledDeltaTime;
		// Lerp clamps at 1, so the hand rests on p2 for the last 0.2 s of each 1.2 s cycle.
		sprHand.transform.position = Vector3.Lerp(p1.position, p2.position, animDuration / targetAnimDuration);
		// The hand shrinks from scale 1 to 0.8 during the first 0.2 s, like a press, then holds
		// that size until the cycle resets.
		sprHand.transform.localScale = Vector3.one + Vector3.one * Mathf.SmoothStep(0, -0.2f, animDuration / (targetAnimDuration * 0.2f));
		
		if(animDuration >= targetAnimDuration * 1.2f){
			animDuration = 0;
		}
	}
	
	public void NextStep(){
		step++;
		
		if(step == 1){
			txt.text = LocalizationManager.i.GetText("TUTORIAL_2");
			p1.localPosition = defaulPos + Vector3.down*2 + Vector3.right*1.5f;
			// Offsetting the ends in opposite x directions turns the vertical swipe into a
			// diagonal one.
			p2.localPosition = defaulPos + Vector3.up*2 + Vector3.left*1.5f;
		}
		else if(step == 5){
			txt.text = LocalizationManager.i.GetText("TUTORIAL_3");
			p1.localPosition = defaulPos + Vector3.down*2;
			p2.localPosition = defaulPos + Vector3.up*2;
		}
		else if(step == 10){
			txt.text = LocalizationManager.i.GetText("TUTORIAL_4");
			p1.localPosition = defaulPos + Vector3.up*2;
			p2.localPosition = defaulPos + Vector3.down*2;
		}
		else if(step == 13){
			// Only the text changes here, so the reversed path set at step 10 is kept.
			txt.text = LocalizationManager.i.GetText("TUTORIAL_5");
		}
		else if(step == 17){
			txt.text = LocalizationManager.i.GetText("TUTORIAL_3");
			p1.localPosition = defaulPos + Vector3.down*2 + Vector3.right*1.5f;
			p2.localPosition = defaulPos + Vector3.up*2 + Vector3.left*1.5f;
		}
	}
	
	public void Show(float _delay){
	
	}
	
}
