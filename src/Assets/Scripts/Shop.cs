/*
 * Racket shop screen where the player browses frames, grips, strings and dampeners, previews them
 * on a rotating 3D racket, and buys or equips them. Each category keeps a local browsed index
 * (0–5) that wraps around. Next and Prev buttons change it, update the preview racket and refresh
 * the labels. Ownership is read from the shared CommonScript arrays, where 0 means not owned, 1
 * owned and 2 in use. The Confirm methods buy or equip the browsed part, keep only one entry at 2,
 * and save. Four stat bars compare the equipped build with the browsed one.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	public Transform racket;
	public Racket scriptRacket;

	int frame;
	int strings;
	int grip;
	int dampener;
	
	bool rotate;

	public tk2dTextMesh[] strItemType;
	public tk2dSlicedSprite[] confirmBtns;
	public tk2dTextMesh[] strConfirmBtns;

	/// <summary>
	/// Stat bars in the order of child objects item1–item4, filled once in Awake.
	/// </summary>
	ShopBar[] shopBar;

	/// <summary>
	/// Seconds without dragging. Automatic spin starts once this passes 2.
	/// </summary>
	float inactiveCounter = 0;

	void Awake()
	{
		scriptRacket = racket.gameObject.GetComponent<Racket>();

		shopBar = new ShopBar[4];

		shopBar[0] = transform.Find("table_bg/item1").gameObject.GetComponent<ShopBar>();
		shopBar[1] = transform.Find("table_bg/item2").gameObject.GetComponent<ShopBar>();
		shopBar[2] = transform.Find("table_bg/item3").gameObject.GetComponent<ShopBar>();
		shopBar[3] = transform.Find("table_bg/item4").gameObject.GetComponent<ShopBar>();


	}

	// Use this for initialization
	void Start () {
		inactiveCounter = 2;
		frame = CommonScript.i.frameSelected;
		grip = CommonScript.i.gripSelected;
		strings = CommonScript.i.stringsSelected;
		dampener = CommonScript.i.dampenerSelected;
		scriptRacket.SetStats(grip, frame, strings, dampener);

		UpdateTexts();
		UpdateBarValues();
	}

	/// <summary>
	/// Repeats the Start set-up each time the shop opens, so browsing always begins at the equipped
	/// parts.
	/// </summary>
	void OnEnable()
	{
		inactiveCounter = 2;
		frame = CommonScript.i.frameSelected;
		grip = CommonScript.i.gripSelected;
		strings = CommonScript.i.stringsSelected;
		dampener = CommonScript.i.dampenerSelected;
		scriptRacket.SetStats(grip, frame, strings, dampener);
		
		UpdateTexts();
		UpdateBarValues();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateInput();
		UpdateRotate();
	}

	void UpdateInput()
	{
		// Set every frame so that touches also produce mouse input.
		Input.simulateMouseWithTouches = true;
	}
	
	/// <summary>
	/// While dragging, the racket turns about its vertical axis by the sum of the x and y touch
	/// deltas times 0.3. It turns only when both the current and previous touch x are non-negative.
	/// When idle, the spin speed ramps up as 60 °/s × Lerp(0,1,(t−2)×0.2). For example, t = 4.5 s
	/// gives 30 °/s, and full speed is reached at 7 s.
	/// </summary>
	void UpdateRotate()
	{
		if (rotate)
		{
			
			if (CommonScript.i.menuController.touchPos.x >= 0 && CommonScript.i.menuController.lastTouchPos.x >= 0)
			{
				racket.Rotate(Vector3.up * (CommonScript.i.menuController.touchPos.x - CommonScript.i.menuController.lastTouchPos.x + (CommonScript.i.menuController.touchPos.y - CommonScript.i.menuController.lastTouchPos.y))* 0.3f);
			}
			inactiveCounter = 0;
			
		}
		else
		{
			inactiveCounter += Time.deltaTime;
			if (inactiveCounter > 2)
			{
				racket.Rotate(Vector3.up * Time.deltaTime * 60f * Mathf.Lerp(0,1,(inactiveCounter- 2f) *0.2f));
			}
		}
	}
	
	/// <summary>
	/// Each Next/Prev pair cycles its index through 0–5, so 5 goes to 0 and 0 goes to 5. It updates
	/// only the preview racket and the labels. Nothing is owned or saved until the matching Confirm
	/// call.
	/// </summary>
	public void StringsNext()
	{
		strings ++;
		if (strings >= 6)
		{
			strings = 0;
		}
		scriptRacket.SetStrings(strings);
		UpdateTexts();
	}
	
	public void StringsPrev()
	{
		strings --;
		if (strings < 0)
		{
			strings = 5;
		}
		scriptRacket.SetStrings(strings);
		UpdateTexts();
	}

	public void DampenerNext()
	{
		dampener ++;
		if (dampener >= 6)
		{
			dampener = 0;
		}
		scriptRacket.SetDampener(dampener);
		UpdateTexts();
	}
	
	public void DampenerPrev()
	{
		dampener --;
		if (dampener < 0)
		{
			dampener = 5;
		}
		scriptRacket.SetDampener(dampener);
		UpdateTexts();
	}

	public void GripNext()
	{
		grip ++;
		if (grip >= 6)
		{
			grip = 0;
		}
		scriptRacket.SetGrip(grip);
		UpdateTexts();
	}
	
	public void GripPrev()
	{
		grip --;
		if (grip < 0)
		{
			grip = 5;
		}
		scriptRacket.SetGrip(grip);
		UpdateTexts();
	}
	
	public void FrameNext()
	{
		frame ++;
		if (frame >= 6)
		{
			frame = 0;
		}
		scriptRacket.SetFrame(frame);
		UpdateTexts();
	}
	
	public void FramePrev()
	{
		frame --;
		if (frame < 0)
		{
			frame = 5;
		}
		scriptRacket.SetFrame(frame);
		UpdateTexts();
	}

	public void ActiveRotate()
	{
		rotate = true;
	}
	
	public void DeactiveRotate()
	{
		rotate = false;
	}

	/// <summary>
	/// For each category the button shows one of three states. Not owned shows an orange button
	/// with the price. Owned shows a grey "USE" button, and in use shows a grey "USING" button. The
	/// bars are refreshed at the end, so every browse or confirm keeps them in step.
	/// </summary>
	void UpdateTexts()
	{
		strItemType[0].text = CommonScript.i.strFrameType[frame].ToUpper();
		strItemType[1].text = CommonScript.i.strGripType[grip].ToUpper();
		strItemType[2].text = CommonScript.i.strStringsType[strings].ToUpper();
		strItemType[3].text = CommonScript.i.strDampenerType[dampener].ToUpper();

		if (CommonScript.i.playerFrames[frame] == 0)
		{
			confirmBtns[0].SetSprite("quick_play_button_orange");
			strConfirmBtns[0].color = Color.white;
			strConfirmBtns[0].text = GetMoneyString(CommonScript.i.framePrice[frame]);
		}
		else if (CommonScript.i.playerFrames[frame] == 1)
		{
			confirmBtns[0].SetSprite("retry_button");
			strConfirmBtns[0].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[0].text = LocalizationManager.i.GetText("USE");
		}
		else
		{
			confirmBtns[0].SetSprite("retry_button");
			strConfirmBtns[0].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[0].text = LocalizationManager.i.GetText("USING");
		}

		if (CommonScript.i.playerGrips[grip] == 0)
		{
			confirmBtns[1].SetSprite("quick_play_button_orange");
			strConfirmBtns[1].color = Color.white;
			strConfirmBtns[1].text = GetMoneyString(CommonScript.i.gripPrice[grip]);
		}
		else if (CommonScript.i.playerGrips[grip] == 1)
		{
			confirmBtns[1].SetSprite("retry_button");
			strConfirmBtns[1].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[1].text = LocalizationManager.i.GetText("USE");
		}
		else
		{
			confirmBtns[1].SetSprite("retry_button");
			strConfirmBtns[1].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[1].text = LocalizationManager.i.GetText("USING");
		}

		if (CommonScript.i.playerStrings[strings] == 0)
		{
			confirmBtns[2].SetSprite("quick_play_button_orange");
			strConfirmBtns[2].color = Color.white;
			strConfirmBtns[2].text = GetMoneyString(CommonScript.i.stringsPrice[strings]);
		}
		else if (CommonScript.i.playerStrings[strings] == 1)
		{
			confirmBtns[2].SetSprite("retry_button");
			strConfirmBtns[2].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[2].text = LocalizationManager.i.GetText("USE");
		}
		else
		{
			confirmBtns[2].SetSprite("retry_button");
			strConfirmBtns[2].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[2].text = LocalizationManager.i.GetText("USING");
		}

		if (CommonScript.i.playerDampeners[dampener] == 0)
		{
			confirmBtns[3].SetSprite("quick_play_button_orange");
			strConfirmBtns[3].color = Color.white;
			strConfirmBtns[3].text = GetMoneyString(CommonScript.i.dampenerPrice[dampener]);
		}
		else if (CommonScript.i.playerDampeners[dampener] == 1)
		{
			confirmBtns[3].SetSprite("retry_button");
			strConfirmBtns[3].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[3].text = LocalizationManager.i.GetText("USE");
		}
		else
		{
			confirmBtns[3].SetSprite("retry_button");
			strConfirmBtns[3].color = new Color(0.57f, 0.57f, 0.57f, 1f);
			strConfirmBtns[3].text = LocalizationManager.i.GetText("USING");
		}
		UpdateBarValues();
	

	}

	/// <summary>
	/// If the frame is not owned and the player can afford it, the price is spent, the frame in use
	/// is demoted to owned, and this frame is marked in use. If the player cannot afford it, the
	/// no-money popup appears. If the frame is owned, it is equipped without cost. If it is already
	/// in use, nothing changes apart from the refresh and save. The demotion loop keeps at most one
	/// entry at 2.
	/// </summary>
	public void ConfirmFrame()
	{
		if (CommonScript.i.playerFrames[frame] == 0)
		{
			if (CommonScript.i.playerMoney >= CommonScript.i.framePrice[frame])
			{
				CommonScript.i.SpentMoney(CommonScript.i.framePrice[frame]);
				CommonScript.i.frameSelected = frame;
				for (int i = 0; i < CommonScript.i.playerFrames.Length; i++)
				{
					if(CommonScript.i.playerFrames[i] == 2)
					{
						CommonScript.i.playerFrames[i] = 1;
					}
				}
				CommonScript.i.playerFrames[frame] = 2;
				CommonScript.i.menuController.UpdatePlayerMoney();
			}
			else
			{
				CommonScript.i.menuController.objNoMoney.SetActive(true);
			}
		}
		else if (CommonScript.i.playerFrames[frame] == 1)
		{
			for (int i = 0; i < CommonScript.i.playerFrames.Length; i++)
			{
				if(CommonScript.i.playerFrames[i] == 2)
				{
					CommonScript.i.playerFrames[i] = 1;
				}
			}
			CommonScript.i.frameSelected = frame;
			CommonScript.i.playerFrames[frame] = 2;
		}

		UpdateTexts();
		CommonScript.i.SaveRacketData();
	}

	/// <summary>
	/// Same buy-or-equip rules as ConfirmFrame, applied to grips.
	/// </summary>
	public void ConfirmGrip()
	{
		if (CommonScript.i.playerGrips[grip] == 0)
		{
			if (CommonScript.i.playerMoney >= CommonScript.i.gripPrice[grip])
			{
				CommonScript.i.SpentMoney(CommonScript.i.gripPrice[grip]);
				for (int i = 0; i < CommonScript.i.playerGrips.Length; i++)
				{
					if(CommonScript.i.playerGrips[i] == 2)
					{
						CommonScript.i.playerGrips[i] = 1;
					}
				}
				CommonScript.i.gripSelected = grip;
				CommonScript.i.playerGrips[grip] = 2;
				CommonScript.i.menuController.UpdatePlayerMoney();
			}
			else
			{
				CommonScript.i.menuController.objNoMoney.SetActive(true);
			}
		}
		else if (CommonScript.i.playerGrips[grip] == 1)
		{
			for (int i = 0; i < CommonScript.i.playerGrips.Length; i++)
			{
				if(CommonScript.i.playerGrips[i] == 2)
				{
					CommonScript.i.playerGrips[i] = 1;
				}
			}
			CommonScript.i.gripSelected = grip;
			CommonScript.i.playerGrips[grip] = 2;
		}
		
		UpdateTexts();
		CommonScript.i.SaveRacketData();
	}

	/// <summary>
	/// Same buy-or-equip rules as ConfirmFrame, applied to strings.
	/// </summary>
	public void ConfirmStrings()
	{
		if (CommonScript.i.playerStrings[strings] == 0)
		{
			if (CommonScript.i.playerMoney >= CommonScript.i.stringsPrice[strings])
			{
				CommonScript.i.SpentMoney(CommonScript.i.stringsPrice[strings]);
				for (int i = 0; i < CommonScript.i.playerStrings.Length; i++)
				{
					if(CommonScript.i.playerStrings[i] == 2)
					{
						CommonScript.i.playerStrings[i] = 1;
					}
				}
				CommonScript.i.stringsSelected = strings;
				CommonScript.i.playerStrings[strings] = 2;
				CommonScript.i.menuController.UpdatePlayerMoney();
			}
			else
			{
				CommonScript.i.menuController.objNoMoney.SetActive(true);
			}
		}
		else if (CommonScript.i.playerStrings[strings] == 1)
		{
			for (int i = 0; i < CommonScript.i.playerStrings.Length; i++)
			{
				if(CommonScript.i.playerStrings[i] == 2)
				{
					CommonScript.i.playerStrings[i] = 1;
				}
			}
			CommonScript.i.stringsSelected = strings;
			CommonScript.i.playerStrings[strings] = 2;
		}
		
		UpdateTexts();
		CommonScript.i.SaveRacketData();
	}
	
	/// <summary>
	/// Same buy-or-equip rules as ConfirmFrame, applied to dampeners.
	/// </summary>
	public void ConfirmDampener()
	{
		if (CommonScript.i.playerDampeners[dampener] == 0)
		{
			if (CommonScript.i.playerMoney >= CommonScript.i.dampenerPrice[dampener])
			{
				CommonScript.i.SpentMoney(CommonScript.i.dampenerPrice[dampener]);
				for (int i = 0; i < CommonScript.i.playerDampeners.Length; i++)
				{
					if(CommonScript.i.playerDampeners[i] == 2)
					{
						CommonScript.i.playerDampeners[i] = 1;
					}
				}
				CommonScript.i.dampenerSelected = dampener;
				CommonScript.i.playerDampeners[dampener] = 2;
				CommonScript.i.menuController.UpdatePlayerMoney();
			}
			else
			{
				CommonScript.i.menuController.objNoMoney.SetActive(true);
			}
		}
		else if (CommonScript.i.playerDampeners[dampener] == 1)
		{
			for (int i = 0; i < CommonScript.i.playerDampeners.Length; i++)
			{
				if(CommonScript.i.playerDampeners[i] == 2)
				{
					CommonScript.i.playerDampeners[i] = 1;
				}
			}
			CommonScript.i.dampenerSelected = dampener;
			CommonScript.i.playerDampeners[dampener] = 2;
		}
		
		UpdateTexts();
		CommonScript.i.SaveRacketData();
	}

	/// <summary>
	/// The commas in the custom format turn on group separators for the current culture. Commas and
	/// dots are then replaced with spaces, so 3200 becomes "$ 3 200". Every placeholder is
	/// optional, so 0 gives just "$ ".
	/// </summary>
	string GetMoneyString(int _value)
	{
		return "$ " + string.Format("{0:##,#####,####}", _value).Replace(",", " ").Replace(".", " ");
	}

	/// <summary>
	/// Each bar's first value comes from the equipped parts and its second from the browsed parts.
	/// Both are built as a fixed base (3, 5, 2 or 4) plus the racket stat plus six times the
	/// player's stat. For example, base 3, racket stat 2 and player stat 4 give 29.
	/// </summary>
	public void UpdateBarValues()
	{
		shopBar[0].SetBarValue(3 + CommonScript.i.GetRacketStat(0, CommonScript.i.frameSelected, CommonScript.i.gripSelected, CommonScript.i.stringsSelected, CommonScript.i.dampenerSelected) + CommonScript.i.player.stats[0] * 6, 3 + CommonScript.i.GetRacketStat(0, frame, grip, strings, dampener) + CommonScript.i.player.stats[0] * 6);
		shopBar[1].SetBarValue(5 + CommonScript.i.GetRacketStat(1, CommonScript.i.frameSelected, CommonScript.i.gripSelected, CommonScript.i.stringsSelected, CommonScript.i.dampenerSelected) + CommonScript.i.player.stats[1] * 6, 5 + CommonScript.i.GetRacketStat(1, frame, grip, strings, dampener) + CommonScript.i.player.stats[1] * 6);
		shopBar[2].SetBarValue(2 + CommonScript.i.GetRacketStat(2, CommonScript.i.frameSelected, CommonScript.i.gripSelected, CommonScript.i.stringsSelected, CommonScript.i.dampenerSelected) + CommonScript.i.player.stats[2] * 6, 2 + CommonScript.i.GetRacketStat(2, frame, grip, strings, dampener) + CommonScript.i.player.stats[2]* 6);
		shopBar[3].SetBarValue(4 + CommonScript.i.GetRacketStat(3, CommonScript.i.frameSelected, CommonScript.i.gripSelected, CommonScript.i.stringsSelected, CommonScript.i.dampenerSelected) + CommonScript.i.player.stats[3]* 6, 4 + CommonScript.i.GetRacketStat(3, frame, grip, strings, dampener) + CommonScript.i.player.stats[3]* 6);
	}
}
