/*
 * Shows the bracket of the active career cup as a horizontal strip of player badges, which the
 * user can drag or step through before starting a match. OnEnable builds localized round names
 * (five below cup 12, six from cup 12 on), reads the cup's progress, rebuilds the badges and parks
 * the strip to one side. ShowScroll then slides it to the current round, and from then on Update
 * handles dragging, springing back past the limits and the fading next/prev buttons. menuMaxX is
 * fixed, while menuMinX depends on the badge count.
 */
using UnityEngine;
using System.Collections;

public class CareerRoster : MonoBehaviour {
	
	public GameObject playerBadgePrefab;
	private System.Collections.Generic.List<PlayerBadge> playerBadge;

	public tk2dAlphaControl alphaTitle;
	public tk2dAlphaControl alphaButtons;
	public tk2dAlphaControl alphaWhiteBg;
	public tk2dAlphaControl alphaBtnNext;
	public tk2dAlphaControl alphaBtnPrev;

	public tk2dTextMesh txtGoal;

	private Transform scroll;

	private bool	win;
	
	private MenuController	menuController;

	private int	tournamentProgress;
	private float menuMinX 	= -20;
	private float menuMaxX 	= -3.266f;
	private float startOffset;

	private string[]	matchTier;

	private void Awake () {
		menuController = CommonScript.i.menuController;
		scroll = transform.Find("scroll");

		playerBadge = new System.Collections.Generic.List<PlayerBadge>();
		// Awake runs before OnEnable, so these controls are initialised before OnEnable sets their
		// alpha.
		alphaTitle.initLists();
		alphaButtons.initLists();
		alphaWhiteBg.initLists();
		alphaBtnNext.initLists();
		alphaBtnPrev.initLists();
		// Cups 12 and up have six matches and the rest five; the goal text shows that count.
		if ( CommonScript.i.activeCup >= 12 ) {
			txtGoal.text = LocalizationManager.i.GetText("WIN_ALL_MATCHES").Replace ( "[X]", "6" );
		} else {
			txtGoal.text = LocalizationManager.i.GetText("WIN_ALL_MATCHES").Replace ( "[X]", "5" );
		}
		
	}

	private void InitPlayers () {
		// Destroys existing badges, always taking index 0, at most 20 per call.
		if ( playerBadge != null ) {
			for ( int i = 0; playerBadge.Count > 0 && i < 20; i++ ) {
				Destroy(playerBadge[0].gameObject);
				playerBadge.RemoveAt(0);
			}
		}

		GameObject tmpPlayerBadge;
		//one extra match for big grandslams like australian/USA
		int matchesCount = CommonScript.i.activeCup < 12 ? 5 : 6;

		// Left scroll limit that brings the last badge into view: for 5 badges 6.532 − 14.5 − 0.34
		// = −8.308, for 6 badges −11.208.
		menuMinX = (menuMaxX * 2 * -1 - matchesCount * 2.9f ) - 0.34f;
		
		for ( int i = 0; i < matchesCount; i++ ) {
			tmpPlayerBadge = Object.Instantiate ( playerBadgePrefab, Vector3.zero, Quaternion.identity );
			tmpPlayerBadge.transform.parent = scroll;
			tmpPlayerBadge.transform.localPosition = Vector3.right * (i*2.9f);
			
            playerBadge.Add ( tmpPlayerBadge.GetComponent<PlayerBadge>() );

            // Round i's opponent comes from the PlayerPrefs key rosterID plus i. Rounds up to the
            // current progress show that opponent; later rounds show a silhouette with the round
            // name, which needs matchTier from OnEnable.
            int rosterID = PlayerPrefs.GetInt ( "rosterID" + i );

            if ( i <= tournamentProgress ) {
				playerBadge[i].SetValues ( i, CommonScript.i.uniquePlayers[rosterID].GetSpriteName(), CommonScript.i.uniquePlayers[rosterID].forename, CommonScript.i.uniquePlayers[rosterID].surename );
			} else {
				
				playerBadge[i].SetValues ( i, "player_silhouette", matchTier[i], string.Empty );
			}
		}
	}


	private void OnEnable () {

		if ( CommonScript.i.activeCup < 12 ) {
			matchTier = new string[]{
				LocalizationManager.i.GetText("ROUND_1"),
				LocalizationManager.i.GetText("ROUND_2"),
				LocalizationManager.i.GetText("ROUND_QUARTER_FINAL"),
				LocalizationManager.i.GetText("ROUND_SEMI_FINAL"),
				LocalizationManager.i.GetText("ROUND_FINAL")
			};
		} else {
			matchTier = new string[]{
				LocalizationManager.i.GetText("ROUND_1"),
				LocalizationManager.i.GetText("ROUND_2"),
				LocalizationManager.i.GetText("ROUND_3"),
				LocalizationManager.i.GetText("ROUND_QUARTER_FINAL"),
				LocalizationManager.i.GetText("ROUND_SEMI_FINAL"),
				LocalizationManager.i.GetText("ROUND_FINAL")
			};
		}
		
		// PlayStatus indexes playerBadge and matchTier, so it must be below the badge count.
		tournamentProgress = CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus;
		InitPlayers();
		
		alphaTitle.setAlpha ( 0 );
		alphaButtons.setAlpha ( 0 );
		alphaWhiteBg.setAlpha (1);
		alphaBtnNext.setAlpha (0);
		alphaBtnPrev.setAlpha (0);
		// Screen.width/100 is integer division, e.g. 1920 gives 19, which places the strip right
		// of the limits for ShowPlayers to slide in.
		scroll.localPosition = new Vector3 ( Screen.width/100, scroll.localPosition.y, scroll.localPosition.z );
		
		scrollReleaseX = transform.Find("scroll").transform.localPosition.x;
		updateScroll = false;

		StartCoroutine ( playerBadge[tournamentProgress].AnimateMask () );
		// Puts the current badge at the strip origin, clamped to the scroll limits: progress 2 has
		// badge x 5.8 and gives −5.8, while round 0 gives 0 and is clamped to −3.266.
		startOffset = - playerBadge[tournamentProgress].transform.localPosition.x;
		if ( startOffset > menuMaxX ) {
			startOffset = menuMaxX;
		}
		if ( startOffset < menuMinX ) {
			startOffset = menuMinX;
		}
		moveLeft = false;
		moveRight = false;
		UpdateTitle();

		// Scales down only when aspectDiff is below 1.
		if ( CommonScript.i.aspectDiff < 1 ) {
			transform.localScale = Vector3.one * CommonScript.i.aspectDiff;
		}
	}

	private void UpdateTitle () {
		if ( CommonScript.i.activeCup < 12 ) {
			alphaTitle.GetComponent<tk2dTextMesh>().text = 
				LocalizationManager.i.GetText("LOCAL_CUP") + " " + CommonScript.i.cupData[CommonScript.i.activeCup].Title + " - ";
			
			transform.Find("txtTitle/txtLocation").gameObject.GetComponent<tk2dTextMesh>().text = " " + matchTier[CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus];

		} else {
			alphaTitle.GetComponent<tk2dTextMesh>().text = 
				CommonScript.i.cupData[CommonScript.i.activeCup].Title + " " + LocalizationManager.i.GetText("GRAND_SLAM") + " - ";
			
			transform.Find("txtTitle/txtLocation").gameObject.GetComponent<tk2dTextMesh>().text = " " + matchTier[CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus];
		}
	}

	
	private void Update () {
		UpdateScroll();
	}

	public void ShowTitle ( float dur ) {
		StartCoroutine ( alphaTitle.Fade ( 0,1,dur ) );
	}
	public void ShowButtons ( float dur ) {
		StartCoroutine ( alphaButtons.Fade ( 0,1,dur ) );
	}

	public void HideWhiteBg ( float dur ) {
		alphaWhiteBg.gameObject.SetActive ( true );
		StartCoroutine ( alphaWhiteBg.Fade ( 1, 0, dur ) );
	}
	
	/// <summary>
	/// Saves the cup, switches to career mode and loads the match on the cup's court type.
	/// </summary>
	public void StartGame () {

		PlayerPrefs.SetInt ( "activeCup", CommonScript.i.activeCup );
		CommonScript.i.gameType = CommonScript.GAME_CAREER;
		CommonScript.i.activeCourt = CommonScript.i.cupData[CommonScript.i.activeCup].CourtType;
		StartCoroutine ( CommonScript.i.menuController.LoadGame() );
	}

	public void ShowScroll () {
		StartCoroutine ( ShowPlayers() );
	}
	
	/// <summary>
	/// SmoothStep clamps its fraction at 1, so after one second the strip lands exactly on
	/// startOffset and the loop ends; dragging is enabled only then.
	/// </summary>
	private IEnumerator ShowPlayers () {
		float time = 0;
		float startX = scroll.localPosition.x;
		
		while ( scroll.localPosition.x != startOffset ) {
			scroll.localPosition = new Vector3 ( Mathf.SmoothStep ( startX, startOffset, time ), scroll.localPosition.y, scroll.localPosition.z );
			time += Time.deltaTime;
			yield return null;
		}
		updateScroll = true;
	}
	
	private void UpdateScroll () {
		menuMaxX = -3.266f;
		
		if ( ! updateScroll ) {
			return;
		}

		// Dragging is skipped while a step button is held. Touch positions of -1 mean no touch;
		// while touching, movement is divided by 300 plus 500 per unit past a limit, so resistance
		// grows beyond the edges.
		if ( ! moveLeft && ! moveRight ) {
			
			if ( menuController.touchPos.x >= 0 && menuController.lastTouchPos.x >= 0 ) {
				scrollDumper = 300;
				if ( scroll.localPosition.x < menuMinX ) {
					scrollDumper += Mathf.Abs ( menuMinX - scroll.localPosition.x ) * 500;
				} else if ( scroll.localPosition.x > menuMaxX ) {
					scrollDumper += Mathf.Abs ( scroll.localPosition.x - menuMaxX ) * 500;
				}
				scroll.Translate ( ( menuController.touchPos.x - menuController.lastTouchPos.x ) / scrollDumper, 0, 0 );
				// Start point for the spring-back below.
				scrollReleaseX = transform.Find("scroll").transform.localPosition.x;
			}
			
		}
		
		
		// With no touch, a strip past a limit eases back from scrollReleaseX, driven by the menu
		// controller's shared menuScrollAnim counter at three per second.
		if ( menuController.touchPos == -Vector2.one && menuController.lastTouchPos == -Vector2.one ) {
			if ( scroll.localPosition.x > menuMaxX ) {
				
				menuController.menuScrollAnim += Time.deltaTime*3;
				scroll.localPosition = new Vector3 ( Mathf.SmoothStep ( scrollReleaseX, menuMaxX, menuController.menuScrollAnim ), scroll.localPosition.y, scroll.localPosition.z );
				
			} else if ( scroll.localPosition.x < menuMinX ) {
				
				menuController.menuScrollAnim += Time.deltaTime*3;
				scroll.localPosition = new Vector3 ( Mathf.SmoothStep ( scrollReleaseX, menuMinX, menuController.menuScrollAnim ), scroll.localPosition.y, scroll.localPosition.z );
				
			}
		}
		// Held buttons move the strip 5 units per second, but not past the limits.
		if ( moveLeft && scroll.localPosition.x > menuMinX ) {
			scroll.Translate( Vector3.left * Time.deltaTime * 5 );
		} else if ( moveRight && scroll.localPosition.x < menuMaxX ) {
			scroll.Translate( Vector3.right * Time.deltaTime * 5 );
		}

		// The next button fades out at the left limit and in elsewhere; prev does the same at the
		// right limit. A fade starts only when none is running, so it is not restarted every
		// frame.
		if ( scroll.localPosition.x <= menuMinX ) {
			if ( alphaBtnNext.GetAlpha() > 0 && ! alphaBtnNext.IsAnimated () ) {
				Debug.Log("1");
				StartCoroutine( alphaBtnNext.Fade (1,0,0.3f) );
			}
		} else {
			if ( alphaBtnNext.GetAlpha() < 1 && ! alphaBtnNext.IsAnimated () ) {
				StartCoroutine( alphaBtnNext.Fade (0,1,0.3f) );
			}
		}

		if ( scroll.localPosition.x >= menuMaxX ) {
			if ( alphaBtnPrev.GetAlpha() > 0 && ! alphaBtnPrev.IsAnimated () ) {
				StartCoroutine( alphaBtnPrev.Fade (1,0,0.3f) );
			}
		} else {
			if ( alphaBtnPrev.GetAlpha() < 1 && ! alphaBtnPrev.IsAnimated () ) {
				StartCoroutine( alphaBtnPrev.Fade (0,1,0.3f) );
			}
		}
		
	}

	public void ShowBtnNext ( float dur ) {
	}
	public void ShowBtnPrev ( float dur ) {
		StartCoroutine ( alphaBtnPrev.Fade ( 0,1,dur ) );
	}
	public void HideBtnNext ( float dur ) {
		StartCoroutine ( alphaBtnNext.Fade ( 1,0,dur ) );
	}
	public void HideBtnPrev ( float dur ) {
		StartCoroutine ( alphaBtnPrev.Fade ( 1,0,dur ) );
	}

	private bool moveLeft = false;
	/// <summary>
	/// These flags are read by UpdateScroll each frame while the button is held.
	/// </summary>
	public void NextClicked () {
		moveLeft = true;
	}
	public void NextReleased () {
		moveLeft = false;
	}

	private bool moveRight = false;
	public void PrevClicked () {
		moveRight = true;
	}
	public void PrevReleased () {
		moveRight = false;
	}

	
	private bool updateScroll;
	
	private float scrollDumper = 0;
	private float scrollReleaseX;
}
