/*
 * Drives the main menu scene. Awake loads the current court, works out horizontal drag limits from
 * the screen width, builds the career cup grid and opens the daily reward if one is due. Each
 * frame, Update reads pointer input, drags the main button strip or springs it back inside its
 * limits, and slides the kitt sprite across the screen. The integer mode records which panel is
 * open: the Show/Start methods set it while toggling panels and the back button, and BackClicked
 * (also bound to Escape) reads it to close that panel. Career progress lives in the shared cupData
 * list (three tiers of four cups at indices 0–11, then slam cups from 12), and unlocking writes it
 * back through SaveCupData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
	public Transform menuBtns;
	public Transform careerBtns;
	public Transform careerRoster;
	public Transform QuickPlay;
	public Transform Customization;
	public Transform luckyWheel;
	public Transform luckyWheelTitle;
	public Transform luckyWheelBtn;
	public Transform settings;
	public Transform credits;
	public Transform instructions;
	public Transform leaderboards;
	public Transform dailyReward;
	public Transform rateUs;
	public Transform btnBack;
	public tk2dSprite kitt;
	public tk2dAlphaControl foreground;

	/// <summary>
	/// Local x limits for menuBtns while dragging, set in Awake; when menuMaxX is not above
	/// menuMinX the strip fits on screen and is centred instead.
	/// </summary>
	private float menuMinX;
	private float menuMaxX;
	/// <summary>
	/// Width of the main button strip in scene units; menuSpacing is the margin kept at each end.
	/// </summary>
	private float menuContentWidth=12.473f;
	private float menuSpacing=0.2f;

	/// <summary>
	/// Court instance returned by LoadCourt; it is destroyed before another court or the game is
	/// loaded.
	/// </summary>
	private GameObject activeCourt;
	private float leftBorder;
	private float rightBorder;

	public GameObject prefabCup;
	private int careerPage=0;
	public Transform careerScroll;
	public Transform careerNext;
	public Transform careerPrevious;
	/// <summary>
	/// Leftward local offset given to the page indicator in InitCareer.
	/// </summary>
	private float careerScroll1=0.278f;
	private float careerScroll2=0.278f;

	/// <summary>
	/// Values for mode; BackClicked and UpdateMenuScroll branch on them.
	/// </summary>
	public const int MODE_MAIN_MENU=0;
	public const int MODE_CAREER=1;
	public const int MODE_QUICK_PLAY=2;
	public const int MODE_CUSTOMIZE=3;
	public const int MODE_CAREER_ROSTER=4;
	public const int MODE_CUSTOMIZE_PROFILE=5;
	public const int MODE_TRAINING=6;
	public const int MODE_SHOP=7;
	public const int MODE_LUCKY_WHEEL=8;
	public const int MODE_SETTINGS=9;
	public const int MODE_CREDITS=10;
	public const int MODE_INSTRUCTIONS=11;
	public const int MODE_LEADERBOARDS=12;
	public const int MODE_DAILY_REWARD=13;
	[HideInInspector]
	public int mode;

	public tk2dTextMesh txtPosition;
	public tk2dTextMesh txtForename;
	public tk2dTextMesh txtSurename;
	public tk2dTextMesh txtPoints;
	public tk2dTextMesh txtPlayerMoney;
	public tk2dSprite sprSeparator1;
	public tk2dSprite sprSeparator2;

	public tk2dAlphaControl careerLockBanner;
	public tk2dTextMesh txtCareerLockBanner;

	public CustomizeCharacter customizeCharacter;
	public Training training;
	public Shop shop;

	public tk2dSprite langIcon;
	/// <summary>
	/// Indexed by CommonScript.i.language, which NextLanguage and PreviousLanguage wrap within 0..5
	/// to match these six entries.
	/// </summary>
	private string[] langIconName={"flag_britain","flag_germany","flag_spain","flag_france","flag_italy","flag_portugal"};

	public tk2dUIToggleButton btnMusic;
	public tk2dUIToggleButton btnSounds;

	public GameObject objPlayerInfo;
	public GameObject objNoMoney;

	/// <summary>
	/// Start and end x of the current kitt pass, plus the seconds elapsed in it; UpdateKitt flips
	/// start and end after each 8-second pass.
	/// </summary>
	private float kittStart;
	private float kittEnd;
	private float kittDuration;
	private Color kittColor;

	/// <summary>
	/// True only when the reward panel was opened from the main menu, so closing it there also
	/// hides the back button.
	/// </summary>
	private bool removeBackAfterReward=true;

	void Awake(){
		activeCourt=CommonScript.i.LoadCourt(CommonScript.i.activeCourt);

		// width/200 is half of the width/100 used elsewhere as one full screen of movement; for
		// width 1024 the borders are -5.12 and 5.12.
		leftBorder=-CommonScript.i.width/200.0f;
		rightBorder=-leftBorder;
		// Example for width 1024: menuMaxX = -4.92 and menuMinX = -4.92 - 12.473 - 0.4 + 10.24 =
		// -7.553, a drag range of 2.633. For width 1400, menuMinX is -5.673, above menuMaxX -6.8,
		// so the strip is centred.
		menuMaxX=-(CommonScript.i.width/200.0f-menuSpacing);
		menuMinX=menuMaxX-menuContentWidth-menuSpacing*2+CommonScript.i.width/100.0f;

		kitt.transform.localPosition=new Vector3(leftBorder,kitt.transform.localPosition.y,kitt.transform.localPosition.z);
		kittStart=leftBorder;
		kittEnd=rightBorder;
		kittDuration=0.0f;

		// The foreground starts opaque and FadeIn clears it; dragging is allowed only once FadeIn
		// sets updateScroll.
		foreground.initLists();
		foreground.setAlpha(1.0f);
		foreground.gameObject.SetActive(true);
		StartCoroutine(FadeIn());

		careerLockBanner.initLists();
		careerLockBanner.setAlpha(1.0f);

		careerNext.gameObject.SetActive(false);
		careerPrevious.gameObject.SetActive(false);
		careerScroll.gameObject.SetActive(false);

		// Moves the slam buttons one screen width to the right, the second career page that
		// CareerNext scrolls to; the division offsets the aspectDiff scale that InitCareer later
		// gives careerBtns.
		careerBtns.Find("slam_buttons").Translate(Vector3.right*(CommonScript.i.width/100.0f)/CommonScript.i.aspectDiff);

		// On narrower aspect ratios these panels shrink by the same factor.
		if(CommonScript.i.aspectDiff<1){
			QuickPlay.localScale=Vector3.one*CommonScript.i.aspectDiff;
			shop.transform.localScale=Vector3.one*CommonScript.i.aspectDiff;
			training.transform.localScale=Vector3.one*CommonScript.i.aspectDiff;
			customizeCharacter.transform.localScale=Vector3.one*CommonScript.i.aspectDiff;
			dailyReward.transform.localScale=Vector3.one*CommonScript.i.aspectDiff;
		}

		InitCareer();

		// The training flag acts once: training opens, then the flag is cleared so the next menu
		// load does not reopen it.
		if(CommonScript.i.training){
			StartTraining();
			CommonScript.i.training=false;
		}

		UpdatePlayerMoney();
		langIcon.SetSprite(langIconName[CommonScript.i.language]);

		txtForename.text=CommonScript.i.player.forename;
		txtSurename.text=CommonScript.i.player.surename;

		UpdateHUDValues();

		// mode still holds its default of main menu here, so ShowDailyReward sets
		// removeBackAfterReward to true.
		if(RewardAvailable()) ShowDailyReward();
	}

	void OnDisable(){
		
	}

	void Start(){
		CommonScript.i.playMusic();

		btnMusic.IsOn=CommonScript.music;
		btnSounds.IsOn=CommonScript.sounds;

		// The rate prompt appears once exactly two tier-0 cups have a completion and RateShown has
		// not been saved.
		if(GetFinishedCups(0)==2 && !CommonScript.i.GetBool("RateShown")) rateUs.gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens the panel requested on entering the menu; modes other than these four only refresh the
	/// HUD.
	/// </summary>
	public void SetStartMode(int startMode){
		if(startMode==MODE_MAIN_MENU){
			return;
		}else if(startMode==MODE_CUSTOMIZE_PROFILE){
			CustomizeCharacter();
		}else if(startMode==MODE_CAREER){
			ShowCareer();
		}else if(startMode==MODE_DAILY_REWARD){
			ShowDailyReward();
		}
		UpdateHUDValues();
	}

	private IEnumerator FadeIn(){
		// The fade is started but not awaited, so scrolling is enabled halfway through the
		// 0.5-second fade.
		StartCoroutine(foreground.Fade(1.0f,0.0f,0.5f));
		yield return new WaitForSeconds(0.25f);
		updateScroll=true;
	}

	private void Update(){
		UpdateInput();
		UpdateMenuScroll();
		UpdateKitt();
	}

	private void UpdateKitt(){
		kittDuration+=Time.deltaTime;
		// SmoothStep eases x from kittStart to kittEnd over 8 seconds; t is clamped, so x stays at
		// kittEnd until the reset below.
		kitt.transform.localPosition=new Vector3(Mathf.SmoothStep(kittStart,kittEnd,kittDuration/8.0f),kitt.transform.localPosition.y,kitt.transform.localPosition.z);
		kittColor=kitt.color;
		// Opacity falls with distance from the centre: 1 at x = 0 and about 0.17 at a border. With
		// rightBorder 6.4 and x = 3.2, alpha = 1 - 3.2/7.68 ≈ 0.58.
		kittColor.a=1.0f-Mathf.Abs(kitt.transform.localPosition.x)/(rightBorder*1.2f);
		kitt.color=kittColor;
		if(kittDuration>=8.0f){
			kittStart=-kittStart;
			kittEnd=-kittEnd;
			kittDuration=0.0f;
		}
	}

	[HideInInspector]
	public float menuReleasePosX;
	[HideInInspector]
	public float menuScrollAnim=0.0f;
	private float scrollDumper;
	private bool updateScroll=false;
	[HideInInspector]
	public Vector2 touchPos=Vector2.zero;
	[HideInInspector]
	public Vector2 lastTouchPos=Vector2.zero;
	private void UpdateMenuScroll(){
		if(mode!=MODE_MAIN_MENU) return;
		if(!updateScroll) return;
		// Dragging needs a valid pointer this frame and last frame, so the first frame of a new
		// press never jumps from (-1,-1).
		if(menuMaxX>menuMinX && touchPos.x>=0 && lastTouchPos.x>=0){
			scrollDumper=300.0f;
			if(menuBtns.localPosition.x<menuMinX){
				// Inside the limits, 300 pixels of pointer travel move the strip one unit. Past a
				// limit, each unit of overshoot adds 500 to the divisor, so 0.5 units beyond gives
				// 550 and the drag stiffens.
				scrollDumper=300.0f+Mathf.Abs(menuMinX-menuBtns.localPosition.x)*500.0f;
			}else if(menuBtns.localPosition.x>menuMaxX){
				scrollDumper=300.0f+Mathf.Abs(menuBtns.localPosition.x-menuMaxX)*500.0f;
			}
			menuBtns.Translate((touchPos.x-lastTouchPos.x)/scrollDumper,0.0f,0.0f);
		}

		// After release, only a strip left past a limit is eased back to that limit; a strip
		// released inside the limits stays put.
		if(touchPos==-Vector2.one && lastTouchPos==-Vector2.one){
			if(menuMaxX>menuMinX){
				if(menuBtns.localPosition.x>menuMaxX){
					menuScrollAnim+=Time.deltaTime*3.0f;
					menuBtns.localPosition=new Vector3(Mathf.SmoothStep(menuReleasePosX,menuMaxX,menuScrollAnim),menuBtns.localPosition.y,menuBtns.localPosition.z);
				}else if(menuBtns.localPosition.x<menuMinX){
					menuScrollAnim+=Time.deltaTime*3.0f;
					menuBtns.localPosition=new Vector3(Mathf.SmoothStep(menuReleasePosX,menuMinX,menuScrollAnim),menuBtns.localPosition.y,menuBtns.localPosition.z);
				}
			}else{
				menuScrollAnim+=Time.deltaTime*3.0f;
				// When the strip fits on screen, it is eased to -menuContentWidth/2 instead of to
				// a limit.
				menuBtns.localPosition=new Vector3(Mathf.SmoothStep(menuReleasePosX,menuContentWidth*-0.5f,menuScrollAnim),menuBtns.localPosition.y,menuBtns.localPosition.z);
			}
		}
	}

	private void UpdateInput(){
		// While the no-money popup is shown, all input here is ignored, Escape included;
		// CloseNoMoney restores it.
		if(objNoMoney.activeInHierarchy) return;
		// Keeps the previous frame's position so UpdateMenuScroll can use the per-frame delta. The
		// mouse takes priority over touch.
		lastTouchPos=touchPos;
		if(Input.GetMouseButton(0)){
			touchPos=Input.mousePosition;
		}else if(Input.touchCount>0){
			touchPos=Input.touches[0].position;
		}else{
			// Release is handled only on the first frame without a pointer, so menuReleasePosX and
			// menuScrollAnim are set once per release.
			if(touchPos.x>=0){
				touchPos=-Vector2.one;
				lastTouchPos=-Vector2.one;
				menuReleasePosX=menuBtns.localPosition.x;
				menuScrollAnim=0.0f;
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape)){
			BackClicked();
		}
		if(Input.GetKeyDown(KeyCode.KeypadPlus)){
			CommonScript.i.playerMoney+=1000000;
			UpdatePlayerMoney();
		}
	}

	public void LoadPreviousCourt(){
		Destroy(activeCourt);
		CommonScript.i.activeCourt--;
		// Court indices wrap over 0..3 in both directions.
		if(CommonScript.i.activeCourt<0) CommonScript.i.activeCourt=3;
		activeCourt=CommonScript.i.LoadCourt(CommonScript.i.activeCourt);
	}

	public void LoadNextCourt(){
		Destroy(activeCourt);
		CommonScript.i.activeCourt++;
		if(CommonScript.i.activeCourt>3) CommonScript.i.activeCourt=0;
		activeCourt=CommonScript.i.LoadCourt(CommonScript.i.activeCourt);
	}

	public void StartQuickGame(){
		mode=MODE_QUICK_PLAY;
		menuBtns.gameObject.SetActive(false);
		btnBack.gameObject.SetActive(true);
		QuickPlay.gameObject.SetActive(true);
	}

	public IEnumerator LoadGame(){
		// Waits until the foreground is fully opaque before removing the court and handing over to
		// the game.
		yield return StartCoroutine(foreground.Fade(0.0f,1.0f,0.3f));
		Destroy(activeCourt);
		CommonScript.i.LoadGame();
	}

	public void CareerClicked(){
		ShowCareer();
	}

	public void CareerNext(){
		careerPrevious.gameObject.SetActive(true);
		careerNext.gameObject.SetActive(false);
		// One screen width (width/100) left brings the slam page into view. The next button hides
		// and the previous button shows, so each direction is offered once.
		careerBtns.transform.Translate(Vector3.left*CommonScript.i.width/100.0f);
		careerScroll.transform.Find("1").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_unselect");
		careerScroll.transform.Find("2").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_select");
	}

	public void CareerPrevious(){
		careerPrevious.gameObject.SetActive(false);
		careerNext.gameObject.SetActive(true);
		careerBtns.transform.Translate(Vector3.right*CommonScript.i.width/100.0f);
		careerScroll.transform.Find("1").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_select");
		careerScroll.transform.Find("2").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_unselect");
	}

	private List<ScriptCup> scriptCup;
	private void InitCareer(){
		scriptCup=new List<ScriptCup>();
		careerScroll.transform.localPosition=Vector3.left*careerScroll1;
		float pos1X=2.416f;
		float pos1Y=1.494f;

		// Example: posX = (7.5 + 2.416)/2 = 4.958 and posY - pos1Y = 0.953. Cup t=1, i=2 (cupData
		// index 6) lands at x = 0.042, y = -0.747, z = -3.5.
		float posX=(7.5f+pos1X)/2.0f;
		float posY=(3.4f+pos1Y)/2.0f;

		// Three tier rows of four cups each. Rows sit 1.7 apart, columns 2.5 apart, and each
		// column is pulled 0.5 further toward negative z.
		for(int t=0; t<3; ++t){
			for (int i=0; i<4; ++i) {
				GameObject obj=GameObject.Instantiate(prefabCup,Vector3.zero,Quaternion.identity);
				obj.transform.parent=careerBtns;
				obj.transform.localPosition=Vector3.left*posX+Vector3.up*(posY-pos1Y)+Vector3.right*i*2.5f+Vector3.down*t*1.7f+Vector3.back*(2.5f+0.5f*i);

				scriptCup.Add(obj.GetComponent<ScriptCup>());
				scriptCup[scriptCup.Count-1].UpdateValues(CommonScript.i.cupData[t*4+i],t*4+i);
			}
		}

		int slamCupID=12;
		// Slam buttons take ids 12 upward in child order, so a cup's index in scriptCup equals its
		// cupData index; ShowCareer relies on this when it uses scriptCup[12..15].
		foreach(Transform slam in careerBtns.Find("slam_buttons")){
			scriptCup.Add(slam.gameObject.GetComponent<ScriptCup>());
			scriptCup[scriptCup.Count-1].UpdateValues(CommonScript.i.cupData[slamCupID],slamCupID);
			slamCupID++;
		}

		careerBtns.localScale=Vector3.one*CommonScript.i.aspectDiff;
		if(CommonScript.i.GetLockedCupTier()<0){
			careerLockBanner.gameObject.SetActive(false);
		}else{
			// The banner sits at y = 1.7 - 1.7·tier, in line with the row of the locked tier: tier
			// 1 at 0, tier 2 at -1.7.
			careerLockBanner.transform.localPosition=Vector3.down*(-1.7f+CommonScript.i.GetLockedCupTier()*1.7f);
		}
	}

	private void ShowDailyReward(){
		// mode is left unchanged; the reward panel covers the current panel, and BackClicked
		// checks it before anything else.
		if(mode==MODE_MAIN_MENU){
			removeBackAfterReward=true;
		}else{
			removeBackAfterReward=false;
		}
		dailyReward.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
	}

	private void ShowCareer(){
		// A cup in progress goes straight to the roster. PlayerPrefs.GetInt returns 0 for a
		// missing key, which also takes this branch.
		if(PlayerPrefs.GetInt("activeCup")>=0){
			ShowCareerRoster();
		}else{
			int tier=CommonScript.i.GetLockedCupTier();
			if(tier>=0){
				txtCareerLockBanner.text=LocalizationManager.i.GetText("WIN_CUP_UNLOCK").Replace("[X]","3").Replace("[Y]",tier+"");
			}
			// Resets the career buttons to the first page before any jump to the slam page.
			careerBtns.localPosition=new Vector3(-0.27f,careerBtns.localPosition.y,careerBtns.localPosition.z);
			careerBtns.gameObject.SetActive(true);
			careerPage=0;
			careerNext.gameObject.SetActive(true);
			careerScroll.transform.Find("1").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_select");
			careerScroll.transform.Find("2").gameObject.GetComponent<tk2dSprite>().SetSprite("page_indicator_unselect");
			careerScroll.gameObject.SetActive(true);
			mode=MODE_CAREER;

			// Once three of the four tier-2 cups are finished, the slam page is shown.
			if(GetFinishedCups(2)>=3) CareerNext();
			// Runs at most one unlock per visit, checked in this order: slams 15 down to 13 each
			// need the slam before them completed, slam 12 needs three tier-2 cups, then tiers 2
			// and 1. Tier 0 is the fallback, and UnlockTier does nothing when that tier is already
			// open.
			if(CommonScript.i.cupData[15].Locked && CommonScript.i.cupData[14].Completition>0){
				StartCoroutine(scriptCup[15].UnlockSlam());
			}else if(CommonScript.i.cupData[14].Locked && CommonScript.i.cupData[13].Completition>0){
				StartCoroutine(scriptCup[14].UnlockSlam());
			}else if(CommonScript.i.cupData[13].Locked && CommonScript.i.cupData[12].Completition>0){
				StartCoroutine(scriptCup[13].UnlockSlam());
			}else if(CommonScript.i.cupData[12].Locked && GetFinishedCups(2)>=3){
				StartCoroutine(scriptCup[12].UnlockSlam());
			}else if(CommonScript.i.cupData[8].Locked && GetFinishedCups(1)>=3){
				StartCoroutine(UnlockTier(2));
			}else if(CommonScript.i.cupData[4].Locked && GetFinishedCups(0)>=3){
				StartCoroutine(UnlockTier(1));
			}else{
				StartCoroutine(UnlockTier(0));
			}
		}
		menuBtns.gameObject.SetActive(false);
		btnBack.gameObject.SetActive(true);
	}

	/// <summary>
	/// Counts cups in the tier that have any completion; tier 1 checks cupData[4..7].
	/// </summary>
	private int GetFinishedCups(int _tier){
		int finishedCups=0;
		if(CommonScript.i.cupData[_tier*4].Completition>0) finishedCups++;
		if(CommonScript.i.cupData[_tier*4+1].Completition>0) finishedCups++;
		if(CommonScript.i.cupData[_tier*4+2].Completition>0) finishedCups++;
		if(CommonScript.i.cupData[_tier*4+3].Completition>0) finishedCups++;
		return finishedCups;
	}

	private IEnumerator UnlockTier(int _tier){
		if(CommonScript.i.cupData[_tier*4].Locked){
			careerLockBanner.gameObject.SetActive(_tier>0);
			Debug.Log("UNLOCKING CUPS");
			float time=0.0f;
			// All four cups are unlocked and saved before any animation, so the change persists
			// even if the player leaves mid-animation.
			CommonScript.i.cupData[_tier*4].Locked=false;
			CommonScript.i.cupData[_tier*4+1].Locked=false;
			CommonScript.i.cupData[_tier*4+2].Locked=false;
			CommonScript.i.cupData[_tier*4+3].Locked=false;
			CommonScript.i.SaveCupData();
			yield return new WaitForSeconds(0.5f);
			// Tier 0 shows no banner and skips this loop. Otherwise alpha drops by 4 per second
			// (about 0.25 s) while the banner rises 2 units per second.
			while(careerLockBanner.GetAlpha()>0.0f && _tier>0){
				time+=Time.deltaTime*4.0f;
				careerLockBanner.setAlpha(1.0f-time);
				careerLockBanner.transform.Translate(Vector3.up*Time.deltaTime*2.0f);
				yield return null;
			}
			// Plays the unlock animation on every cup of this tier, then moves the banner to the
			// next locked tier.
			for(int t=0; t<scriptCup.Count; ++t){
				if(scriptCup[t].tier==_tier){
					scriptCup[t].gameObject.GetComponent<Animation>().Play();
				}
			}
			UpdateLockBanner();
		}else{
			yield return null;
		}
	}

	public void UpdateLockBanner(){
		int tier=CommonScript.i.GetLockedCupTier();
		if(tier<0){
			// A negative tier from GetLockedCupTier means nothing is left locked, so the banner is
			// hidden.
			careerLockBanner.gameObject.SetActive(false);
		}else{
			txtCareerLockBanner.text=LocalizationManager.i.GetText("WIN_CUP_UNLOCK").Replace("[X]","3").Replace("[Y]",tier+"");
			careerLockBanner.transform.localPosition=Vector3.down*(-1.7f+tier*1.7f);
			careerLockBanner.setAlpha(0.0f);
			careerLockBanner.gameObject.SetActive(true);
			// The banner is placed at the row of the next locked tier with alpha 0 and then faded
			// in through DelayedFade.
			StartCoroutine(careerLockBanner.DelayedFade(0.0f,1.0f,0.5f,1.0f));
		}
	}

	public void ShopClicked(){
		mode=MODE_SHOP;
		menuBtns.gameObject.SetActive(false);
		btnBack.gameObject.SetActive(true);
		shop.gameObject.SetActive(true);
	}

	public void BackClicked(){
		// The reward panel is closed first, whatever mode is set, and mode is left as it was.
		if(dailyReward.gameObject.activeInHierarchy){
			if(removeBackAfterReward) btnBack.gameObject.SetActive(!removeBackAfterReward);
			dailyReward.gameObject.SetActive(false);
		}else if(mode==MODE_CAREER){
			btnBack.gameObject.SetActive(false);
			careerBtns.gameObject.SetActive(false);
			careerNext.gameObject.SetActive(false);
			careerPrevious.gameObject.SetActive(false);
			careerScroll.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_CAREER_ROSTER){
			// An activeCup of -1 means no cup is in progress, so back leads to the cup grid;
			// otherwise it returns to the main menu.
			if(PlayerPrefs.GetInt("activeCup")==-1){
				careerRoster.gameObject.SetActive(false);
				ShowCareer();
				mode=MODE_CAREER;
			}else{
				btnBack.gameObject.SetActive(false);
				careerRoster.gameObject.SetActive(false);
				menuBtns.gameObject.SetActive(true);
				mode=MODE_MAIN_MENU;
			}
		}else if(mode==MODE_QUICK_PLAY){
			btnBack.gameObject.SetActive(false);
			QuickPlay.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_CUSTOMIZE){
			btnBack.gameObject.SetActive(false);
			Customization.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_SHOP){
			btnBack.gameObject.SetActive(false);
			shop.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_SETTINGS){
			btnBack.gameObject.SetActive(false);
			settings.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_LEADERBOARDS){
			btnBack.gameObject.SetActive(false);
			leaderboards.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_DAILY_REWARD){
			btnBack.gameObject.SetActive(false);
			dailyReward.gameObject.SetActive(false);
			menuBtns.gameObject.SetActive(true);
			mode=MODE_MAIN_MENU;
		}else if(mode==MODE_CREDITS){
			HideCredits();
		}else if(mode==MODE_INSTRUCTIONS){
			HideInstructions();
		}else if(mode==MODE_CUSTOMIZE_PROFILE){
			// The profile is saved on leaving, and back always leads to settings.
			CommonScript.i.SavePlayerProfile();
			customizeCharacter.gameObject.SetActive(false);
			settings.gameObject.SetActive(true);
			mode=MODE_SETTINGS;
		}else if(mode==MODE_TRAINING){
			// When training's second table is showing, back closes only that table.
			if(!training.table2show){
				menuBtns.gameObject.SetActive(true);
				training.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				mode=MODE_MAIN_MENU;
			}else{
				training.HideTable2();
			}
		}else if(mode==MODE_LUCKY_WHEEL){
			// Back is ignored until the wheel's spin has reached its target duration.
			if(luckyWheel.GetComponent<LuckyWheel>().spinDuration>=luckyWheel.GetComponent<LuckyWheel>().targetSpinDuration){
				btnBack.gameObject.SetActive(false);
				luckyWheel.gameObject.SetActive(false);
				luckyWheelTitle.gameObject.SetActive(false);
				menuBtns.gameObject.SetActive(true);
				mode=MODE_MAIN_MENU;
			}
		}else if(mode==MODE_MAIN_MENU){
			// Back on the main menu quits the application.
			Application.Quit();
		}
	}

	public void ShowCustomization(){
		mode=MODE_CUSTOMIZE;
		menuBtns.gameObject.SetActive(false);
		btnBack.gameObject.SetActive(true);
		Customization.gameObject.SetActive(true);
	}

	public void CustomizeCharacter(){
		if(mode==MODE_SETTINGS){
			mode=MODE_CUSTOMIZE_PROFILE;
			settings.gameObject.SetActive(false);
			customizeCharacter.gameObject.SetActive(true);
			btnBack.gameObject.SetActive(true);
		}else{
			mode=MODE_CUSTOMIZE_PROFILE;
			menuBtns.gameObject.SetActive(false);
			customizeCharacter.gameObject.SetActive(true);
			btnBack.gameObject.SetActive(false);
		}
	}

	public void StartTraining(){
		mode=MODE_TRAINING;
		menuBtns.gameObject.SetActive(false);
		training.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
	}

	public void ShowCareerRoster(){
		mode=MODE_CAREER_ROSTER;
		careerBtns.gameObject.SetActive(false);
		careerRoster.gameObject.SetActive(true);
		careerNext.gameObject.SetActive(false);
		careerPrevious.gameObject.SetActive(false);
		careerScroll.gameObject.SetActive(false);
	}

	public string GetMoneyString(int _value){
		if(_value==0) return "0";
		// A format made only of # prints nothing for zero, so zero is handled above. The culture's
		// group separator (comma or period) is turned into a space, so 1234567 becomes "1 234
		// 567".
		return string.Format("{0:##,#####,####}",_value).Replace(","," ").Replace("."," ");
	}

	public void UpdatePlayerMoney(){
		txtPlayerMoney.text=GetMoneyString(CommonScript.i.playerMoney);
		// Every money display refresh also saves the balance to PlayerPrefs.
		PlayerPrefs.SetInt("playerMoney",CommonScript.i.playerMoney);
	}

	public void ShowLuckyWheel(){
		mode=MODE_LUCKY_WHEEL;
		menuBtns.gameObject.SetActive(false);
		luckyWheel.gameObject.SetActive(true);
		luckyWheelTitle.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
	}

	public void ShowSettings(){
		mode=MODE_SETTINGS;
		menuBtns.gameObject.SetActive(false);
		settings.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
	}

	/// <summary>
	/// Credits and instructions open over the settings panel without hiding it; the matching Hide
	/// method sets mode back to settings.
	/// </summary>
	public void ShowCredits(){
		credits.gameObject.SetActive(true);
		mode=MODE_CREDITS;
	}

	public void ShowInstructions(){
		instructions.gameObject.SetActive(true);
		mode=MODE_INSTRUCTIONS;
	}

	public void HideCredits(){
		credits.gameObject.SetActive(false);
		mode=MODE_SETTINGS;
	}

	public void HideInstructions(){
		instructions.gameObject.SetActive(false);
		mode=MODE_SETTINGS;
	}

	public void NextLanguage(){
		CommonScript.i.language++;
		if(CommonScript.i.language>5) CommonScript.i.language=0;
		langIcon.SetSprite(langIconName[CommonScript.i.language]);
		PlayerPrefs.SetInt("language",CommonScript.i.language);
		CommonScript.i.SetLanguage(CommonScript.i.language);
		// Turning settings off and on runs OnDisable and OnEnable again on everything under it,
		// after the new language is set.
		settings.gameObject.SetActive(false);
		settings.gameObject.SetActive(true);
	}

	public void PreviousLanguage(){
		CommonScript.i.language--;
		if(CommonScript.i.language<0) CommonScript.i.language=5;
		langIcon.SetSprite(langIconName[CommonScript.i.language]);
		PlayerPrefs.SetInt("language",CommonScript.i.language);
		CommonScript.i.SetLanguage(CommonScript.i.language);
		settings.gameObject.SetActive(false);
		settings.gameObject.SetActive(true);
	}

	public void ShowLeaderboards(){
		mode=MODE_LEADERBOARDS;
		btnBack.gameObject.SetActive(true);
		menuBtns.gameObject.SetActive(false);
		leaderboards.gameObject.SetActive(true);
	}

	public void ChangeMusic(){
		CommonScript.music=!CommonScript.music;
		if(CommonScript.music){
			CommonScript.i.playMusic();
		}else{
			CommonScript.i.StopMusic();
		}
		CommonScript.i.SaveBool("music",CommonScript.music);
	}

	public void ChangeSounds(){
		CommonScript.sounds=!CommonScript.sounds;
		CommonScript.i.SaveBool("sounds",CommonScript.sounds);
	}

	public void UpdateHUDValues(){
		int position=1;
		// Rank is 1 plus the number of players with strictly more points, so ties share a rank:
		// with 50 points against 80, 50 and 20, the position is 2.
		foreach(PlayerData player in CommonScript.i.uniquePlayers) if(player.points>CommonScript.i.player.points) position++;
		txtPoints.text=CommonScript.i.player.points+"";
		txtPosition.text=position+"";
	}

	public void CloseNoMoney(){
		objNoMoney.SetActive(false);
	}

	public bool SpinAvailable(){
		// A spin is available once SPIN_HOURS have passed since the saved lastSpin time.
		DateTime nextSpin=CommonScript.i.LoadDateTime("lastSpin").AddHours(LuckyWheel.SPIN_HOURS);
		return nextSpin<DateTime.Now;
	}

	public bool RewardAvailable(){
		// Compares calendar dates in local time, so one reward is offered per day, however close
		// the last one was to midnight.
		return CommonScript.i.LoadDateTime("lastReward").Date!=DateTime.Now.Date;
	}
}
