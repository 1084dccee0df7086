/*
 * Fades the child named logo from opaque to transparent over duration seconds, then hides this
 * whole object once the fade has finished.
 */
using UnityEngine;
using System.Collections;

public class GameLogoAnim : MonoBehaviour {
	public float duration = 0.5f;
	tk2dAlphaControl logoAlpha;

	void Awake () {
		logoAlpha = transform.Find("logo").gameObject.GetComponent<tk2dAlphaControl>();
	}

	public void FadeOut () {
		StartCoroutine(FadingOut());
	}

	IEnumerator FadingOut () {
		yield return StartCoroutine(logoAlpha.Fade(1f, 0f, duration));
		gameObject.SetActive(false);
	}
}
