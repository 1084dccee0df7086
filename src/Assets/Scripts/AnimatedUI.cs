/*
 * Slides a UI object between its rest position and that position offset by hidePos, easing over
 * duration seconds, and can fade its alpha too. Show and Hide set the start and target points and
 * raise a flag. Update advances the shared progress each frame and, after a disabling hide,
 * deactivates objDisable or this object.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dAlphaControl))]
public class AnimatedUI : MonoBehaviour {
	public float duration = 1.0f;
	public bool animateOnEnable = false;
	public Vector3 hidePos;
	public bool fadeIn = false, fadeOut = false;

	[HideInInspector]
	public Vector3 defaultPos;
	[HideInInspector]
	public Vector3 startPos, targetPos;
	float animationDuration = 0.0f;
	bool animate = false;

	tk2dAlphaControl alphaControl;

	public bool moveOnHide = false;
	public bool disableAfterHide = false;
	public GameObject objDisable;
	bool disable = false;
	void Awake(){
		alphaControl = GetComponent<tk2dAlphaControl>();
		alphaControl.initLists();
		// Captured once, so every Show returns here.
		defaultPos = transform.localPosition;
	}

	void OnEnable(){
		if(animateOnEnable){
			Show(); //play the animation
		}
	}

	// Update is called once per frame
	void Update () {
		if(animate){
			// Unscaled time keeps it moving while Time.timeScale is 0; with duration 0.5, each
			// second adds 2.
			animationDuration += Time.unscaledDeltaTime/duration;
			transform.localPosition = new Vector3(Mathf.SmoothStep(startPos.x, targetPos.x, animationDuration), 
				Mathf.SmoothStep(startPos.y, targetPos.y, animationDuration), transform.localPosition.z);
			if(animationDuration >= 1){
				animate = false;
				animationDuration = 0.0f;
				if(disable){
					if(objDisable != null){
						objDisable.SetActive(false);
					}else{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	public void Show(){
		if(!gameObject.activeInHierarchy){
			gameObject.SetActive(true);
		}
		disable = false;
		// Snapping to the hidden offset first makes Show always slide in from there, even
		// mid-hide.
		transform.localPosition = defaultPos + hidePos;
		startPos = transform.localPosition;
		targetPos = defaultPos;
		animationDuration = 0.0f;
		animate = true;
		
		if(fadeIn){
			StartCoroutine(alphaControl.Fade(0,1,duration));
		}else{
			alphaControl.setAlpha(1f);
		}
	}
	
	public void Hide(){
		if(disableAfterHide){
			disable = true;
		}
		if(moveOnHide || disable){
			startPos = transform.localPosition;
			// When only disabling, target equals start, so the object stays put and the run just
			// delays deactivation.
			targetPos = moveOnHide ? defaultPos + hidePos : startPos;
			animationDuration = 0.0f;
			animate = true;
		}
		
		if(fadeOut){
			StartCoroutine(alphaControl.Fade(1,0,duration));
		}
	}
}
