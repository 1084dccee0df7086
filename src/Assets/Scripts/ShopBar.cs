/*
 * Draws a stat bar and an upgrade preview as tk2dSlicedSprite children named barBg, barValue and
 * barUpgrade. Their widths are scaled from the background's width against barMax. SetBarValue
 * picks one of three cases by comparing the current and upgraded values, and colours the preview
 * through its sprite name. The children are looked up in Awake, and again in SetBarValue if it
 * runs before Awake.
 */
using UnityEngine;

public class ShopBar : MonoBehaviour {
	tk2dSlicedSprite barBg;
	tk2dSlicedSprite barValue;
	tk2dSlicedSprite barUpgrade;

	/// <summary>
	/// This value fills the whole background. With a width of 210, a value of 42 gives 42 / 105 ×
	/// 210 = 84.
	/// </summary>
	float barMax = 105;

	// Use this for initialization
	void Awake () {
		barBg = transform.Find("barBg").gameObject.GetComponent<tk2dSlicedSprite>();
		barValue = transform.Find("barValue").gameObject.GetComponent<tk2dSlicedSprite>();
		barUpgrade = transform.Find("barUpgrade").gameObject.GetComponent<tk2dSlicedSprite>();
	}

	public void SetBarValue(int _value, int _upgrade)
	{
		// SetBarValue can be called before Awake has run, so the children are resolved here on
		// first use.
		if (barBg == null)
		{
			barBg = transform.Find("barBg").gameObject.GetComponent<tk2dSlicedSprite>();
			barValue = transform.Find("barValue").gameObject.GetComponent<tk2dSlicedSprite>();
			barUpgrade = transform.Find("barUpgrade").gameObject.GetComponent<tk2dSlicedSprite>();
		}
		float width = barBg.dimensions.x;
		float height = barBg.dimensions.y;


		if (_value == _upgrade)
		{
			barUpgrade.gameObject.SetActive(false);
			barValue.dimensions = new Vector2(_value * 1f/barMax * width, height);
		}
		else if (_value < _upgrade)
		{
			barUpgrade.gameObject.SetActive(true);
			barUpgrade.SetSprite("bar_upgrading");
			barValue.dimensions = new Vector2(_value *1f/barMax * width, height);
			barUpgrade.dimensions = new Vector2(_upgrade *1f/barMax * width, height);
		}
		else if (_value > _upgrade)
		{
			// When the value drops, the solid bar shows the new lower value. The downgrading
			// sprite then spans up to the current value, marking the part that would be lost.
			barUpgrade.gameObject.SetActive(true);
			barUpgrade.SetSprite("bar_downgrading");
			barValue.dimensions = new Vector2(_upgrade *1f/barMax * width, height);
			barUpgrade.dimensions = new Vector2(_value *1f/barMax * width, height);
		}
	}
}
