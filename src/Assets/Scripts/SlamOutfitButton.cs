/*
 * Shows a Grand Slam outfit button as locked or unlocked, based on CommonScript's completion data
 * for slamID, each time the button is enabled. For IDs 12 to 15, it also builds the locked caption
 * by putting a localized location name into the WIN_SLAM_UNLOCK text.
 */
using UnityEngine;

public class SlamOutfitButton : MonoBehaviour {

	public int slamID;
	public GameObject 		locked;
	public GameObject 		unlocked;
	public GameObject 		selected;
	public tk2dTextMesh txtLocked;

	void Awake () {
	
	}

	void OnEnable()
	{
		// Any completion above zero unlocks the button, by swapping the children found by name
		// rather than through the public fields.
		if (CommonScript.i.cupData[slamID].Completition > 0)
		{
			transform.Find("locked").gameObject.SetActive(false);
			transform.Find("unlocked").gameObject.SetActive(true);
		}
		// Only these four IDs get a caption, with the [X] placeholder replaced. Any other ID
		// leaves txtLocked as it was.
		if (slamID == 12)
		{
			txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_AUS"));
		}
		else if (slamID == 13)
		{
			txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_FR"));
		}
		else if (slamID == 14)
		{
			txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_GB"));
		}
		else if (slamID == 15)
		{
			txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_US"));
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
