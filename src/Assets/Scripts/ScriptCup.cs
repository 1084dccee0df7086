/*
 * Shows one tournament cup panel in the menu and starts that tournament when tapped.
 * UpdateValues(CupData, id) is the main entry: it stores the cup data and index, colours the panel
 * by court type, fills in entry and prize, and picks the lock overlay and corner icon from the
 * lock and completion state. OnEnable re-localises the texts if the language changed while the
 * panel was hidden. Clicked needs UpdateValues(CupData, id) to have run first, because it reads
 * cupData and id. Panels marked slam find their lock overlays by child path and can be unlocked
 * with an animation through UnlockSlam.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System.Collections.Generic;

public class ScriptCup : MonoBehaviour {
	public string title;
	public int court;
	public Color[] textColor;
	public Color[] cornerColor;
	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtSurface;
	public tk2dTextMesh txtEntry;
	public tk2dTextMesh txtEntryValue;
	public tk2dTextMesh txtPrize;
	public tk2dTextMesh txtPrizeValue;
	public tk2dSlicedSprite sprBg;
	public tk2dSprite sprCorner;
	public tk2dSprite sprIcon;

	/// <summary>
	/// Lock overlay pieces. On slam panels Awake and UpdateValues(CupData, id) replace the alpha
	/// controls with ones found under the "locked" child.
	/// </summary>
	public tk2dSprite sprLockedFg;
	public tk2dSprite sprLockedIcon;
	public tk2dTextMesh txtLocked;
	[HideInInspector]
	public int tier = 0;
	public tk2dClippedSprite clippedBg;
	public ParticleSystem particles;

	[HideInInspector]
	public CupData cupData;
	tk2dAlphaControl alphaLockedFg;
	tk2dAlphaControl alphaLockedIcon;

	public int entry = 250;
	public int prize = 3200;
	public bool locked = true;
	int id;

	/// <summary>
	/// Panel background per court type. Court values 0–3 index this array, and textColor and
	/// cornerColor need at least as many entries.
	/// </summary>
	string[] spriteName = { "tournament_panel_blue", "tournament_panel_orange", "tournament_panel_green", "tournament_panel_purple" };
	float width = 2.416f;
	float height = 1.494f;

	public bool slam;

	/// <summary>
	/// Language index that the current texts were built with, so OnEnable only rebuilds them after
	/// a change.
	/// </summary>
	int lastLang;
	/// <summary>
	/// Slam panels look up the lock controls by child path. If sprLockedFg or sprLockedIcon is also
	/// assigned, the later lookups overwrite those references.
	/// </summary>
	void Awake () {
		lastLang = CommonScript.i.language;

		if (slam)
		{
			alphaLockedFg = transform.Find("locked").gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedFg.initLists();
			alphaLockedIcon = transform.Find("locked/locked_icon").gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedIcon.initLists();
		}

		if (particles != null)
		{
			particles.gameObject.SetActive(false);
		}

		if (sprLockedFg != null)
		{
			alphaLockedFg = sprLockedFg.gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedFg.initLists();
		}

		if (sprLockedIcon != null)
		{
			alphaLockedIcon = sprLockedIcon.gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedIcon.initLists();
		}
	}

	void OnEnable()
	{
		// Ids 12–15 on slam panels each get their own unlock requirement text. Every panel also
		// refreshes its surface name from the court type.
		if (!slam && lastLang != CommonScript.i.language)
		{
			transform.Find("cupIconFinished").gameObject.GetComponent<tk2dSprite>().SetSprite("perfect_tournament_icon_" + CommonScript.i.LANG_PREFIX[CommonScript.i.language].ToUpper());
			lastLang = CommonScript.i.language;
			txtSurface.text = LocalizationManager.i.GetText(CommonScript.i.surfaceTitle[cupData.CourtType]);
		}
		else if (slam && lastLang != CommonScript.i.language)
		{
			if (id == 12)
			{
				txtLocked.text = LocalizationManager.i.GetText("WIN_CUP_UNLOCK").Replace("[X]", "3").Replace("[Y]", "3");
			}
			else if (id == 13)
			{
				txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_AUS"));
			}
			else if (id == 14)
			{
				txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_FR"));
			}
			else if (id == 15)
			{
				txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_GB"));
			}
			txtSurface.text = LocalizationManager.i.GetText(CommonScript.i.surfaceTitle[cupData.CourtType]);
		}
	}
	
	public void UpdateValues(int _court)
	{
		court = _court;

		// This overload always shows the fixed title "CAPE TOWN" and uses the inspector's entry
		// and prize.
		txtTitle.text = "CAPE TOWN";
		sprBg.SetSprite(spriteName[court]);
		txtSurface.color = textColor[court];
		txtEntry.color = textColor[court];
		txtPrize.color = textColor[court];
		sprCorner.color = cornerColor[court];

		clippedBg.color = cornerColor[court];

		txtEntryValue.text = FormatToMoney(entry);
		txtPrizeValue.text = FormatToMoney(prize);
	}
	
	/// <summary>
	/// Rebuilds the panel from the inspector fields title, court, entry and prize.
	/// </summary>
	public void UpdateValues()
	{
		txtTitle.text = title;
		sprBg.SetSprite(spriteName[court]);
		txtSurface.color = textColor[court];
		txtEntry.color = textColor[court];
		txtPrize.color = textColor[court];
		sprCorner.color = cornerColor[court];

		clippedBg.color = cornerColor[court];

		txtEntryValue.text = FormatToMoney(entry);
		txtPrizeValue.text = FormatToMoney(prize);
	}

	/// <summary>
	/// The data and _id are kept for Clicked, OnEnable and UnlockSlam. _id is the cup's index in
	/// CommonScript.i.cupData.
	/// </summary>
	public void UpdateValues(CupData data, int _id)
	{
		if (slam)
		{
			alphaLockedFg = transform.Find("locked").gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedFg.initLists();
			alphaLockedIcon = transform.Find("locked/locked_icon").gameObject.GetComponent<tk2dAlphaControl>();
			alphaLockedIcon.initLists();
		}
		
		cupData = data;
		id = _id;

		court = data.CourtType;
		txtTitle.text = data.Title;
		sprBg.SetSprite(spriteName[data.CourtType]);
		txtSurface.color = textColor[data.CourtType];
		txtEntry.color = textColor[data.CourtType];
		txtPrize.color = textColor[data.CourtType];
		sprCorner.color = cornerColor[data.CourtType];

		// The clipped background reuses the corner colour at 30% opacity.
		Color color = cornerColor[data.CourtType];
		color.a = 0.30f;
		clippedBg.color = color;

		txtEntryValue.text = FormatToMoney(data.Entry);
		txtPrizeValue.text = FormatToMoney(data.Prize);
		txtSurface.text = LocalizationManager.i.GetText(CommonScript.i.surfaceTitle[data.CourtType]);

		tier = data.Tier;

		// Unlocked cups hide both lock overlays. Locked cups hide the corner icon until
		// ShowCornerIcon brings it back.
		if (!data.Locked)
		{
			alphaLockedFg.gameObject.SetActive(false);
			alphaLockedIcon.gameObject.SetActive(false);
		}
		else
		{
			sprIcon.gameObject.SetActive(false);

			if (slam)
			{
				if (id == 12)
				{
					txtLocked.text = LocalizationManager.i.GetText("WIN_CUP_UNLOCK").Replace("[X]", "3").Replace("[Y]", "3");
				}
				else if (id == 13)
				{
					txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_AUS"));
				}
				else if (id == 14)
				{
					txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_FR"));
				}
				else if (id == 15)
				{
					txtLocked.text = LocalizationManager.i.GetText("WIN_SLAM_UNLOCK").Replace("[X]", LocalizationManager.i.GetText("LOCATION_GB"));
				}
			}
		}

		// Completition drives the corner icon. Slam panels use only "not yet" (0) or "done" (any
		// other value). Other panels use 0 ball, 1 rematch and 2 done, and for 2 they also show a
		// language-specific "perfect" badge and a gold frame.
		if (slam)
		{
			if (cupData.Completition == 0)
			{
				sprIcon.SetSprite("ball_icon");
			}
			else
			{
				sprIcon.SetSprite("done_icon");
			}
		}
		else
		{
			if (cupData.Completition == 0)
			{
				sprIcon.SetSprite("ball_icon");
			}
			else if (cupData.Completition == 1)
			{
				sprIcon.SetSprite("rematch_icon");
			}
			else if (cupData.Completition == 2)
			{
				sprIcon.SetSprite("done_icon");
				transform.Find("cupIconFinished").gameObject.GetComponent<tk2dSprite>().SetSprite("perfect_tournament_icon_" + CommonScript.i.LANG_PREFIX[CommonScript.i.language].ToUpper());
				transform.Find("cupIconFinished").gameObject.SetActive(true);
				transform.Find("goldFrame").gameObject.SetActive(true );
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
	string FormatToMoney(int value)
	{
		return "$ "+ CommonScript.i.GetMoneyString(value);
	}

	/// <summary>
	/// Locked cups ignore taps. Otherwise the entry fee is paid only when money covers it. Then the
	/// court and cup become active, a roster is generated and shown, and the cup index is stored in
	/// PlayerPrefs.
	/// </summary>
	public void Clicked ()
	{
		if (cupData.Locked)
		{
			return;
		}

		if (CommonScript.i.playerMoney >= cupData.Entry)
		{
			CommonScript.i.playerMoney -= cupData.Entry;
			CommonScript.i.menuController.UpdatePlayerMoney();
			CommonScript.i.activeCourt = court;
			CommonScript.i.activeCup = id;
			CommonScript.i.CreateRandomRoster();
			CommonScript.i.menuController.ShowCareerRoster();
			PlayerPrefs.SetInt("activeCup", CommonScript.i.activeCup);
		}
		else
		{
			CommonScript.i.menuController.objNoMoney.SetActive(true);
			Debug.Log("nemas penias");
		}
	}

	public void FadeOutLock(float dur)
	{
		StartCoroutine (alphaLockedIcon.Fade (1, 0, dur));
	}

	public void FadeOutLockFg(float dur)
	{
		StartCoroutine (alphaLockedFg.Fade (1, 0, dur));
	}

	public void ShowCornerIcon()
	{
		sprIcon.gameObject.SetActive(true);
	}

	/// <summary>
	/// The unlock is written to the shared cup data and saved before any animation runs, so
	/// stopping the coroutine early still keeps the cup unlocked. The icon fades out over 0.5 s and
	/// the foreground over 1 s. The loop runs 25 steps (0.02 added each time until 0.5) and lifts
	/// the icon by 2 units per second of frame time.
	/// </summary>
	public IEnumerator UnlockSlam()
	{
		CommonScript.i.cupData[id].Locked = false;
		locked = false;
		CommonScript.i.SaveCupData();
		FadeOutLock(0.5f);
		FadeOutLockFg(1);
		ShowCornerIcon();
		float time = 0;
		while (time < 0.5f)
		{
			time += 0.02f;
			alphaLockedIcon.transform.Translate(Vector3.up * Time.deltaTime * 2f);
			yield return new WaitForSeconds(0.02f);
		}
	}
}
