/*
 * Fades a group of tk2d sprites and text meshes together by scaling each one's original alpha by a
 * single factor. initLists must run before setAlpha or Fade. It collects components on this object
 * and its descendants, stopping at any child that has its own tk2dAlphaControl, and records their
 * alpha at that moment as the baseline. Fade and DelayedFade are coroutines that animate the
 * factor and report activity through IsAnimated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tk2dAlphaControl : MonoBehaviour {
	private List<tk2dBaseSprite> baseSpriteList;
	private List<tk2dTextMesh> textMeshList;
	
	float[] baseSpriteDefaulAlpha;
	float[] textMeshDefaulAlpha;
	Color tmpColor;
	
	private float _alpha;
	private bool isAnimated = false;
	
	void Awake(){
	}
	
	// Use this for initialization
	public void initLists () {
		baseSpriteList = new List<tk2dBaseSprite>();
		textMeshList = new List<tk2dTextMesh>();
		
		// The object itself contributes either a sprite or a text mesh, never both; the sprite is
		// checked first.
		if(transform.gameObject.GetComponent<tk2dBaseSprite>() != null){
			baseSpriteList.Add(transform.gameObject.GetComponent<tk2dBaseSprite>());	
		}
		else if(transform.gameObject.GetComponent<tk2dTextMesh>() != null){
			textMeshList.Add(transform.gameObject.GetComponent<tk2dTextMesh>());
		}
		
		getComponentsFromChildren(transform);
		
		setDefaultAlphaValues();
	}
	
	private void getComponentsFromChildren(Transform _t){
		foreach(Transform t in _t){
			// A child with its own controller is skipped together with its whole subtree, so
			// nested groups fade independently.
			if(t.gameObject.GetComponent<tk2dAlphaControl>() == null){
				if(t.gameObject.GetComponent<tk2dBaseSprite>() != null){
					baseSpriteList.Add(t.gameObject.GetComponent<tk2dBaseSprite>());	
				}
				else if(t.gameObject.GetComponent<tk2dTextMesh>() != null){
					textMeshList.Add(t.gameObject.GetComponent<tk2dTextMesh>());
				}
				getComponentsFromChildren(t);
			}
		}
	}
	
	/// <summary>
	/// Baseline arrays match the lists index by index, and setAlpha relies on that pairing.
	/// </summary>
	private void setDefaultAlphaValues(){
		textMeshDefaulAlpha = new float[textMeshList.Count];
		baseSpriteDefaulAlpha = new float[baseSpriteList.Count];
		
		for(int i = 0; i < textMeshList.Count; i++){
			textMeshDefaulAlpha[i] = textMeshList[i].color.a;
		}
		
		for(int x = 0; x < baseSpriteList.Count; x++){
			baseSpriteDefaulAlpha[x] = baseSpriteList[x].color.a;
		}
	}
	
		
	
	public float GetAlpha(){
		return _alpha;
	}
	
	public void setAlpha(float alphaValue){
		_alpha = alphaValue;
		
		for(int i = 0; i < textMeshList.Count; i++){
			tmpColor = textMeshList[i].color;
			// For example, a baseline alpha of 0.5 with factor 0.4 gives 0.2. A gradient's second
			// color gets the same value.
			tmpColor.a = textMeshDefaulAlpha[i] * alphaValue;
			textMeshList[i].color = tmpColor;
			if(textMeshList[i].useGradient){
				tmpColor = textMeshList[i].color2;
				tmpColor.a = textMeshDefaulAlpha[i] * alphaValue;
				textMeshList[i].color2 = tmpColor;
			}
		}
		
		for(int x = 0; x < baseSpriteList.Count; x++){
			tmpColor = baseSpriteList[x].color;
			tmpColor.a = baseSpriteDefaulAlpha[x] * alphaValue;
			baseSpriteList[x].color = tmpColor;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public IEnumerator Fade(float startA = 0, float targetA = 1, float duration = 0.2f) {
		isAnimated = true;
		
        float time = 0f;
		float alpha = 0;
     
        while(time < duration) {
            // The loop ends before the ratio reaches 1, so targetA is applied explicitly
            // afterward.
            alpha = Mathf.SmoothStep(startA, targetA, time / duration);
            _alpha = alpha;
			setAlpha(alpha);
			time += Time.deltaTime;
            yield return null;
        }
		
		_alpha = targetA;
        setAlpha(targetA);
		
		isAnimated = false;
    }
	
	public IEnumerator DelayedFade(float startA = 0, float targetA = 1, float duration = 0.2f, float delay = 1f) {
		isAnimated = true;
		
		// The delay uses real time and ignores timeScale. isAnimated stays true through the delay,
		// and the started Fade clears it when it ends.
		yield return new WaitForSecondsRealtime(delay);
        StartCoroutine(Fade(startA, targetA, duration));
    }
	
	public bool IsAnimated(){
		return isAnimated;
	}
}
