/*
 * Both buttons record RateShown as true and hide the prompt; Rate first opens storeURL.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {
	public string storeURL;

	public void Rate () {
		CommonScript.i.SaveBool("RateShown", true);
		Application.OpenURL(storeURL);
		gameObject.SetActive(false);
	}

	public void Close () {
		CommonScript.i.SaveBool("RateShown", true);
		gameObject.SetActive(false);
	}
}
