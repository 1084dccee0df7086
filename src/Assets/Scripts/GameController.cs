/*
 * Runs one tennis match or training session: it sets up the court, players, ball and score board,
 * then handles scoring, serve order, the intro camera sequence, pause and the training targets.
 * Awake picks the match length from the career cup, calls Init, which fills the score-board
 * dictionaries, and only then calls LoadCourt, which colours entries of those dictionaries. Start
 * then begins either a match (coin toss and intro cameras) or a training drill. During play the
 * ball side calls GameInterruption, which runs AddScore and then PrepareForNextBall. Each frame
 * Update eases the time scale, the message queue, the training target animation and the crowd
 * volume.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Court ids index every per-court colour array (colServe, colNameBg and the others) through
	/// CommonScript.i.activeCourt, so each of those arrays needs at least four entries.
	/// </summary>
	public const int COURT_AU = 0;
	public const int COURT_GB = 1;
	public const int COURT_FR = 2;
	public const int COURT_US = 3;
	/// <summary>
	/// PLAYER and AI are array indices into score, setsWin and setScore, and values of
	/// servingPlayer.
	/// </summary>
	public const int PLAYER = 0;
	public const int AI = 1;
	/// <summary>
	/// LEFT and RIGHT are the values of servingSide; PrepareForNextBall swaps between them.
	/// </summary>
	public const int LEFT = 0;
	public const int RIGHT = 1;
	
	[HideInInspector] public GameObject activeCourtObj;
	public Ball ball;
	[HideInInspector] public Player player, playerAI;
	/// <summary>
	/// servingPlayer holds PLAYER or AI and servingSide holds LEFT or RIGHT; PreparePlayersForServe
	/// reads both to place the ball and the two players.
	/// </summary>
	[HideInInspector] public int servingPlayer, servingSide;
	public Transform groundSelector;
	public Camera activeCamera;
	/// <summary>
	/// Init fills seven entries indexed by the RECT_ constants below; each Rect lies in the ground
	/// plane, with x as world x and y as world z.
	/// </summary>
	public Rect[] courtRect;
	/// <summary>
	/// Indexed [side][set]: two rows of six games counts, created by StartNewMatch and shown in
	/// columns 1 to 6 of the score board.
	/// </summary>
	[HideInInspector] public int[][] setScore;
	public const int RECT_PLAYER = 0;
	public const int RECT_AI = 1;
	public const int RECT_PLAYER_SERVE_LEFT = 2;
	public const int RECT_PLAYER_SERVE_RIGHT = 3;
	public const int RECT_AI_SERVE_LEFT = 4;
	public const int RECT_AI_SERVE_RIGHT = 5;
	public const int RECT_ACTIVE_COURT = 6;
	[HideInInspector] public Vector3 baseLine1;
	[HideInInspector] public Vector3 baseLine2;
	[HideInInspector] public Vector3 serviceLine1;
	[HideInInspector] public Vector3 serviceLine2;
	[HideInInspector] public Vector3 leftSideLine;
	[HideInInspector] public Vector3 rightSideLine;
	[HideInInspector] public Vector3 rightCenterLine;
	[HideInInspector] public Vector3 leftCenterLine;
	[HideInInspector] public float baseReceiveLineZ1;
	[HideInInspector] public float baseReceiveLineZ2;
	/// <summary>
	/// Point labels indexed by score[n]: 0, 1, 2, 3 and 4 map to 0, 15, 30, 40 and advantage.
	/// </summary>
	[HideInInspector] public string[] strScore = new string[] { "0", "15", "30", "40", "AD" };
	/// <summary>
	/// Points in the current game, index 0 for the user and 1 for the opponent; AddScore resets
	/// both to 3 when they meet at 4.
	/// </summary>
	[HideInInspector] public int[] score = new int[2];
	[HideInInspector] public int[] setsWin = new int[2];
	/// <summary>
	/// Init puts the opponent's surname at index 0 and the user's at index 1, the reverse of PLAYER
	/// and AI. AddScore therefore indexes it with the losing side's index to name the side that
	/// scored.
	/// </summary>
	[HideInInspector] public string[] playerName = new string[] { "DJO", "DEL" };
	/// <summary>
	/// Start at 0, so the first UpdateDeviceOrientation sees a changed width and picks a camera.
	/// </summary>
	private float activeWidth, activeHeight;
	public Camera landscapeCamera, portraitCamera;
	public Transform scoreTable;
	public tk2dSprite sprBallGlow;
	public GameObject coinToss;
	public GameObject trainingInstructions;
	public GameObject trainingCompleted;
	public GameObject trainingProgress;
	public tk2dTextMesh txtTrainingProgress;
	public tk2dTextMesh txtTrainingStatResult;
	/// <summary>
	/// Keyed "name_1", "name_2" and "score_&lt;row&gt;_&lt;column&gt;" with row 1 to 2 and column 1
	/// to 6; InitScoreTable adds the keys once.
	/// </summary>
	private Dictionary<string, tk2dTextMesh> txtScore = new Dictionary<string, tk2dTextMesh>();
	private Dictionary<string, tk2dSprite> bgScore = new Dictionary<string, tk2dSprite>();
	[HideInInspector] public int actualSet;
	public Color[] colServe;
	public Color[] colNameBg;
	public Color[] colNameTxt;
	public Color[] colSetFinishedBg;
	public Color[] colSetFinishedTxtLos;
	public Color[] colSetFinishedTxtWin;
	public Color[] colSetActiveBg;
	public Color[] colSetActiveTxt;
	public Color[] colGameBg;
	public Color[] colGameTxt;
	public Color[] colMessageBg;
	public Color[] colMessageTxt;
	public AnimatedUI messageBg;
	public AnimatedUI messageTxt;
	public AnimatedUI scoreMessage;
	public tk2dTextMesh scoreMessageTxt;
	/// <summary>
	/// When true, UpdateScoreTxt shows raw point counts instead of the 0/15/30/40 labels.
	/// </summary>
	[HideInInspector] public bool tieBreak;
	//glow
	public Gradient serveGlow;
	//match result
	[HideInInspector] public int faults;
	public tk2dAlphaControl foreground;
	public Rect[] courtBounds;
	public GameObject tempBall;
	//intro
	[HideInInspector] public bool intro;
	/// <summary>
	/// Cinemachine shows the highest-priority virtual camera; IntroCameras and SkipIntro move
	/// priority 10 between these entries, indexed by the VC_ constants.
	/// </summary>
	public CinemachineVirtualCamera[] vc;
	public CinemachineBrain cmBrain;
	/// <summary>
	/// Array positions: VC_1 is 0, VC_GAME is 1 and VC_2 is 2.
	/// </summary>
	public const int VC_1 = 0;
	public const int VC_2 = 2;
	public const int VC_GAME = 1;
	public GameObject introTable;
	public tk2dAlphaControl introTableAlpha, introLogoAlpha;
	GameLogoAnim gameLogoAnim;
	public Result result;
	public Transform playerTarget, playerAITarget;
	public GameObject pauseMenu;
	public GameObject btnPause;
	public tk2dSprite trainingTarget;
	public Transform machineBallSpawn;
	/// <summary>
	/// trainingStage counts completed targets from 0; maxTrainingStage is set per drill type by
	/// SetTrainingTarget.
	/// </summary>
	int trainingStage;
	int maxTrainingStage;
	public tk2dTextMesh txtTrainingType;
	//audio
	public AudioClip[] refereeVoice;
	public AudioClip[] ballHit;
	public AudioClip[] ballDrop;
	public AudioClip sndCoinSpin;
	public AudioClip[] sndResult;
	public AudioClip[] sndCrowd;
	public AudioClip[] sndSteps;
	/// <summary>
	/// Indices into refereeVoice. The first number of each score call pairs with score[0] and the
	/// second with score[1], so the array needs 25 clips, up to SND_FAULT.
	/// </summary>
	public const int SND_0_15 = 0;
	public const int SND_0_30 = 1;
	public const int SND_0_40 = 2;
	public const int SND_15_0 = 3;
	public const int SND_15_15 = 4;
	public const int SND_15_30 = 5;
	public const int SND_15_40 = 6;
	public const int SND_30_0 = 7;
	public const int SND_30_15 = 8;
	public const int SND_30_30 = 9;
	public const int SND_30_40 = 10;
	public const int SND_40_0 = 11;
	public const int SND_40_15 = 12;
	public const int SND_40_30 = 13;
	public const int SND_40_40 = 14;
	public const int SND_40_AD = 15;
	public const int SND_AD_40 = 16;
	public const int SND_GAME_OP = 17;
	public const int SND_GAME_PL = 18;
	public const int SND_GAME_SET_OP = 19;
	public const int SND_GAME_SET_PL = 20;
	public const int SND_GAME_SET_MATCH_OP = 21;
	public const int SND_GAME_SET_MATCH_PL = 22;
	public const int SND_OUT = 23;
	public const int SND_FAULT = 24;
	private AudioSource ambientCrowd;
	private float crowdVolume;
	public tk2dTextMesh txtIntroFN1;
	public tk2dTextMesh txtIntroSN1;
	public tk2dTextMesh txtIntroFN2;
	public tk2dTextMesh txtIntroSN2;
	public tk2dTextMesh txtIntroLocation1;
	public tk2dTextMesh txtIntroLocation2;
	public tk2dTextMesh txtIntroMatchTier;
	public tk2dTextMesh txtTrainingCompletedStat;
	[HideInInspector] public int pointsWin;
	private string[] matchTier;
	[HideInInspector] public CourtController courtController;
	public Tutorial tutorial;
	[HideInInspector] public bool tutorialActive;
	float messageDuration;
	/// <summary>
	/// Seconds a queued message stays fully shown before its hide animation starts.
	/// </summary>
	float messageShowDuration = 1f;
	/// <summary>
	/// Message queue; element 0 is the one on screen, and UpdateGameMessage removes it once it has
	/// fully hidden.
	/// </summary>
	List<string> listMessageTxt = new List<string>();
	private Vector2 ballScreenPos;
	float glowStrength;
	/// <summary>
	/// Values passed to GameInterruption and AddScore. NET and OUT count against the side that hit
	/// the ball, MISS counts for it, and FAULT counts only on the second serve.
	/// </summary>
	public const int INT_NET = 0;
	public const int INT_OUT = 1;
	public const int INT_MISS = 2;
	public const int INT_FAULT = 3;
	[HideInInspector] public bool matchEnded;
	/// <summary>
	/// State for UpdateTimeScale: the scale at the start of the ease, the goal, the unscaled time
	/// elapsed and the total ease length.
	/// </summary>
	float originalTimeScale, targetTimeScale, timeScaleAnimDuration, timeScaleTargetAnimDuration;
	[HideInInspector] public bool gameInterrupted;
	GameObject _tmpBall;
	/// <summary>
	/// Set by SkipIntro so a second Escape press during the intro does not start another skip, and
	/// so IntroCameras does not show the intro table once a skip has begun.
	/// </summary>
	bool CR_skipIntro;
	Coroutine CR_introCameras;
	[HideInInspector] public bool paused;
	int playerStat;
	bool animatedTarget;
	/// <summary>
	/// Waypoints for a moving training target, visited in order and looped; the rect origin follows
	/// them.
	/// </summary>
	Vector3[] targetAnimations;
	int animTargetID;
	Vector3 trainAnimStartPos;
	float targetAnimDuration;
	/// <summary>
	/// Seconds per leg between two waypoints of a moving training target.
	/// </summary>
	float trainingAnimSpeed = 3f;
	/// <summary>
	/// Sign, either +1 or -1, for which side of the court the speed drill sends the machine ball
	/// to; flipped at every stage.
	/// </summary>
	private int speedSide = 1;

	/// <summary>
	/// Career cups set difficulty, games per set and sets to win: cups 0 to 3 play one game and one
	/// set, and cups from 12 on need two sets of three games.
	/// </summary>
	void Awake() {
		if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
			if (CommonScript.i.activeCup < 4) {
				CommonScript.i.difficulty = 0;
				CommonScript.i.games = 1;
				CommonScript.i.sets = 1;
			} else if (CommonScript.i.activeCup < 8) {
				CommonScript.i.difficulty = 1;
				CommonScript.i.games = 3;
				CommonScript.i.sets = 1;
			} else if (CommonScript.i.activeCup < 12) {
				CommonScript.i.difficulty = 1;
				CommonScript.i.games = 3;
				CommonScript.i.sets = 1;
			} else {
				CommonScript.i.difficulty = 2;
				CommonScript.i.games = 3;
				CommonScript.i.sets = 2;
			}
		}
		// The tutorial runs until the "tutorial_1" flag is stored; while it runs the match is
		// forced to a one-game, one-set quick match.
		tutorialActive = !CommonScript.i.GetBool("tutorial_1");
		if (tutorialActive == false) {
			if (CommonScript.i.gameType == CommonScript.GAME_CAREER && !CommonScript.i.training) {
				// The career opponent is read from a stored roster id keyed by the cup's current
				// round.
				CommonScript.i.enemyID = PlayerPrefs.GetInt("rosterID" + CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus);
			}
		} else {
			CommonScript.i.gameType = CommonScript.GAME_QUICK;
			CommonScript.i.games = 1;
			CommonScript.i.sets = 1;
		}
		CommonScript.i.startMode = MenuController.MODE_MAIN_MENU;
		ambientCrowd = GetComponent<AudioSource>();
		introTableAlpha = introTable.GetComponent<tk2dAlphaControl>();
		introLogoAlpha = introTable.transform.Find("logo").gameObject.GetComponent<tk2dAlphaControl>();
		gameLogoAnim = introTable.GetComponent<GameLogoAnim>();
		introLogoAlpha.initLists();
		introTableAlpha.initLists();
		intro = true;
		// Init must come before LoadCourt, because InitScoreTable adds the dictionary keys that
		// LoadCourt colours; in the other order the indexer would throw KeyNotFoundException.
		Init();
		LoadCourt(CommonScript.i.activeCourt);
		courtController.SetServeSpeed(0);
		foreground.initLists();
		foreground.setAlpha(1f);
		foreground.gameObject.SetActive(true);
		// The foreground starts fully opaque and fades out over half a second to reveal the scene.
		StartCoroutine(foreground.Fade(1f, 0f, 0.5f));
		SetCrowdVolume(1f);
		CommonScript.i.AddStatistic("TOTAL_MATCHES_PLAYED");
		if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
			CommonScript.i.AddStatistic("QUICKPLAY_MATCHES_PLAYED");
		}
		if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
			CommonScript.i.AddStatistic("CAREER_MATCHES_PLAYED");
		}
	}

	/// <summary>
	/// Any focus change while playing opens the pause menu; Pause itself refuses during the intro,
	/// after the match or while the pause button is hidden.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (!paused && !tutorialActive) {
			Pause();
		}
	}

	/// <summary>
	/// Fades to opaque first so the court and ball are destroyed out of sight, then hands over to
	/// the menu loader.
	/// </summary>
	public IEnumerator LoadMenu() {
		yield return StartCoroutine(foreground.Fade(0f, 1f, .3f));
		Destroy(activeCourtObj);
		Destroy(ball.gameObject);
		CommonScript.i.LoadMenu(CommonScript.i.startMode);
	}
	/// <summary>
	/// Same teardown as LoadMenu, but asks CommonScript to restart the match instead.
	/// </summary>
	public IEnumerator RetryGame() {
		yield return StartCoroutine(foreground.Fade(0f, 1f, .3f));
		Destroy(activeCourtObj);
		Destroy(ball.gameObject);
		CommonScript.i.RetryGame();
	}
	
	/// <summary>
	/// A match walks both players to the coin toss. Training hides the opponent, slows the camera
	/// blend to 5 seconds, puts the user straight into serve position and moves the players at
	/// once.
	/// </summary>
	void Start() {
		if (!CommonScript.i.training) {
			player.gameObject.SetActive(true);
			playerAI.gameObject.SetActive(true);
			txtTrainingStatResult.text = LocalizationManager.i.GetText("TRAINING_" + (CommonScript.i.trainingType + 1));
			StartNewMatch();
			GoToss();
			CR_introCameras = StartCoroutine(IntroCameras());
		} else {
			player.gameObject.SetActive(true);
			playerAI.gameObject.SetActive(false);
			txtTrainingType.text = LocalizationManager.i.GetText("TRAINING_" + (CommonScript.i.trainingType + 1));
			// IntroCameras resets this blend time to 3 seconds before it switches to the game
			// camera.
			cmBrain.m_DefaultBlend.m_Time = 5f;
			StartNewMatch();
			PreparePlayersForServe();
			CR_introCameras = StartCoroutine(IntroCameras());
			MovePlayersToTargetPositions();
		}
	}

	/// <summary>
	/// Fills the intro card with both players' names and the event line, using the opponent chosen
	/// by enemyID.
	/// </summary>
	void InitIntro() {
		txtIntroFN1.text = CommonScript.i.uniquePlayers[CommonScript.i.enemyID].forename + " ";
		txtIntroSN1.text = CommonScript.i.uniquePlayers[CommonScript.i.enemyID].surename;
		// The surname is placed right after the forename by offsetting it by the forename's
		// estimated rendered width.
		txtIntroSN1.transform.localPosition = txtIntroFN1.transform.localPosition + Vector3.right * txtIntroFN1.GetEstimatedMeshBoundsForString(txtIntroFN1.text).size.x;
		txtIntroFN2.text = CommonScript.i.player.forename + " ";
		txtIntroSN2.text = CommonScript.i.player.surename;
		if (CommonScript.i.gameType == CommonScript.GAME_CAREER && !CommonScript.i.training) {
			if (CommonScript.i.activeCup < 12) {
				txtIntroLocation1.text = LocalizationManager.i.GetText("LOCAL_CUP") + " - ";
			} else {
				txtIntroLocation1.text = LocalizationManager.i.GetText("GRAND_SLAM") + " - ";
			}
			txtIntroLocation2.text = CommonScript.i.cupData[CommonScript.i.activeCup].Title;
			// Local cups have five rounds and grand slams six; the cup's PlayStatus indexes the
			// list, so it must stay below its length.
			if (CommonScript.i.activeCup < 12) {
				matchTier = new string[] {LocalizationManager.i.GetText("ROUND_1"),
										  LocalizationManager.i.GetText("ROUND_2"),
										  LocalizationManager.i.GetText("ROUND_QUARTER_FINAL"), 
										  LocalizationManager.i.GetText("ROUND_SEMI_FINAL"), 
										  LocalizationManager.i.GetText("ROUND_FINAL")};
				
			} else {
				matchTier = new string[] { LocalizationManager.i.GetText("ROUND_1"),
										   LocalizationManager.i.GetText("ROUND_2"),
										   LocalizationManager.i.GetText("ROUND_3"),
										   LocalizationManager.i.GetText("ROUND_QUARTER_FINAL"),
										   LocalizationManager.i.GetText("ROUND_SEMI_FINAL"),
										   LocalizationManager.i.GetText("ROUND_FINAL") };
			}
			txtIntroMatchTier.text = matchTier[CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus];
		} else if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
			txtIntroLocation1.text = LocalizationManager.i.GetText("QUICK_MATCH");
			txtIntroLocation2.text = string.Empty;
			txtIntroMatchTier.text = LocalizationManager.i.GetText("FRIENDLY_MATCH");
		}
		float width1 = txtIntroLocation1.GetEstimatedMeshBoundsForString(txtIntroLocation1.text).size.x;
		float width2 = txtIntroLocation2.GetEstimatedMeshBoundsForString(txtIntroLocation2.text).size.x;
		// Centres the joined location line: with widths 4 and 6, pos1 = 4 − (4 + 6)/2 = −1, which
		// is 5 units right of the line's left end at −5.
		float pos1 = width1 - (width1 + width2) / 2f;
		txtIntroLocation1.transform.localPosition = new Vector3(pos1, txtIntroLocation1.transform.localPosition.y, txtIntroLocation1.transform.localPosition.z);
		txtIntroLocation2.transform.localPosition = txtIntroLocation1.transform.localPosition;
	}

	void InitResolution() {
		activeWidth = Screen.width;
		activeHeight = Screen.height;
	}

	/// <summary>
	/// Replaces any loaded court object, recolours the serve and name boxes for the new court, and
	/// caches its CourtController.
	/// </summary>
	void LoadCourt(int _id) {
		if (activeCourtObj != null) {
			Destroy(activeCourtObj);
		}
		activeCourtObj = CommonScript.i.LoadCourt(_id);
		//score bg
		bgScore["serving_1"].color = colServe[CommonScript.i.activeCourt];
		bgScore["serving_2"].color = colServe[CommonScript.i.activeCourt];
		bgScore["name_1"].color = colNameBg[CommonScript.i.activeCourt];
		bgScore["name_2"].color = colNameBg[CommonScript.i.activeCourt];
		txtScore["name_1"].color = colNameTxt[CommonScript.i.activeCourt];
		txtScore["name_2"].color = colNameTxt[CommonScript.i.activeCourt];
		// courtController is read by Awake right after this call, so it is valid only once a court
		// has been loaded.
		courtController = activeCourtObj.GetComponent<CourtController>();
	}

	/// <summary>
	/// The 180° turn of the court happens only while the foreground is fully opaque, so the switch
	/// of ends is hidden.
	/// </summary>
	IEnumerator ChangePlayerSides() {
		yield return StartCoroutine(foreground.Fade(0f, 1f, 0.5f));
		activeCourtObj.transform.Rotate(0, 180, 0);
		yield return StartCoroutine(foreground.Fade(1f, 0f, 0.5f));
	}

	/// <summary>
	/// Timed intro: one frame, then VC_2 takes over; after 1.5 s the intro table appears (matches
	/// only); after 2.5 s in training or 5 s in a match it fades out; a match waits 2.5 s more;
	/// then the game camera blends in over 3 s.
	/// </summary>
	IEnumerator IntroCameras() {
		yield return null;
		vc[VC_1].m_Priority = 1;
		vc[VC_2].m_Priority = 10;
		yield return new WaitForSeconds(1.5f);
		// Checking CR_skipIntro here keeps the table hidden if Escape was pressed during the first
		// 1.5 seconds.
		if (!CommonScript.i.training && !CR_skipIntro && !tutorialActive) {
			introTable.SetActive(true);
			playerAI.gameObject.SetActive(true);
		}
		StartCoroutine(introLogoAlpha.Fade(0f, 1f, .5f));
		yield return new WaitForSeconds(CommonScript.i.training ? 2.5f : 5f);
		if (introTable.activeInHierarchy) {
			StartCoroutine(introTableAlpha.Fade(1f, 0f, .5f));
			StartCoroutine(introLogoAlpha.Fade(1f, 0f, .5f));
			gameLogoAnim.FadeOut();
		}
		if (!CommonScript.i.training) {
			yield return new WaitForSeconds(2.5f);
		}
		
		cmBrain.m_DefaultBlend.m_Time = 3f;
		vc[VC_2].m_Priority = 1;
		vc[VC_GAME].m_Priority = 10;
		// intro is still true only if SkipIntro has not already finished, so the coin toss or the
		// training instructions open once.
		if (intro && !CommonScript.i.training) {
			coinToss.SetActive(true);
		}
		if (intro && CommonScript.i.training) {
			trainingInstructions.SetActive(true);
		}
		CR_skipIntro = false;
		intro = false;
	}

	/// <summary>
	/// Sets names and the time scale, wires the ball and both players to this controller, reads the
	/// court line markers and builds every court rect. It then builds the score board and the intro
	/// card.
	/// </summary>
	void Init() {
		playerName = new string[]{"DJO", CommonScript.i.player.surename};
		// The opponent's surname replaces the placeholder at index 0, while the user's surname
		// stays at index 1.
		playerName[0] = CommonScript.i.uniquePlayers[CommonScript.i.enemyID].surename;
		if (tutorialActive) {
			playerName = new string[]{"DJO", "NAD"};
		}
		// A zero duration sets Time.timeScale at once and also sets the target, so UpdateTimeScale
		// stays idle.
		SetTimeScale(1, 0);
		//ball
		ball.gameController = this;
		//player
		player = transform.Find("player").GetComponent<Player>();
		player.gameController = this;
		player.racket.SetStats(CommonScript.i.gripSelected, CommonScript.i.frameSelected, CommonScript.i.stringsSelected, CommonScript.i.dampenerSelected);
		playerAI = transform.Find("player (1)").GetComponent<Player>();
		playerAI.gameController = this;
		// Line positions are read from marker objects under this object's court child; every rect
		// and training target below is built from them.
		baseLine1 = transform.Find("court/BaseLine1").transform.position;
		baseLine2 = transform.Find("court/BaseLine2").transform.position;
		serviceLine1 = transform.Find("court/ServiceLine1").transform.position;
		serviceLine2 = transform.Find("court/ServiceLine2").transform.position;
		leftSideLine = transform.Find("court/LeftSideLine").transform.position;
		rightSideLine = transform.Find("court/RightSideLine").transform.position;
		rightCenterLine = transform.Find("court/RightCenterLine").transform.position;
		leftCenterLine = transform.Find("court/LeftCenterLine").transform.position;
		baseReceiveLineZ1 = transform.Find("court/BaseReceiveLine1").transform.position.z;
		baseReceiveLineZ2 = transform.Find("court/BaseReceiveLine2").transform.position.z;
		// The receive-line markers are only used for their z values, so their renderers are turned
		// off.
		transform.Find("court/BaseReceiveLine1").GetComponent<Renderer>().enabled = false;
		transform.Find("court/BaseReceiveLine2").GetComponent<Renderer>().enabled = false;

		courtRect = new Rect[7];
		// RECT_PLAYER runs across the full width between the side lines and in z from 0 to
		// |baseLine2.z|.
		courtRect[RECT_PLAYER] = new Rect(leftSideLine.x, 0, Mathf.Abs(rightSideLine.x - leftSideLine.x), Mathf.Abs(baseLine2.z));
		// The serve boxes go from z 0 to |serviceLine.z|; the left box starts at the left side
		// line and the right box starts at x 0.
		courtRect[RECT_PLAYER_SERVE_LEFT] = new Rect(leftSideLine.x, 0, Mathf.Abs(rightCenterLine.x - leftSideLine.x), Mathf.Abs(serviceLine2.z));
		courtRect[RECT_PLAYER_SERVE_RIGHT] = new Rect(0, 0, Mathf.Abs(rightSideLine.x), Mathf.Abs(serviceLine2.z));
		// RECT_AI starts at baseLine1.z and is |baseLine1.z| long, so when baseLine1.z is negative
		// it ends at z 0.
		courtRect[RECT_AI] = new Rect(leftSideLine.x, baseLine1.z, Mathf.Abs(rightSideLine.x - leftSideLine.x), Mathf.Abs(baseLine1.z));
		courtRect[RECT_AI_SERVE_LEFT] = new Rect(leftSideLine.x, serviceLine1.z, Mathf.Abs(rightCenterLine.x - leftSideLine.x), Mathf.Abs(serviceLine1.z));
		courtRect[RECT_AI_SERVE_RIGHT] = new Rect(0, serviceLine1.z, Mathf.Abs(rightSideLine.x), Mathf.Abs(serviceLine1.z));
		// A fixed 24 by 40 area centred on the origin, independent of the markers.
		courtRect[RECT_ACTIVE_COURT] = new Rect(-12, -20, 24, 40);

		InitScoreTable();
		sprBallGlow.gameObject.SetActive(false);
		messageBg.gameObject.SetActive(false);
		messageTxt.gameObject.SetActive(false);
		scoreMessage.gameObject.GetComponent<tk2dSprite>().color = colMessageBg[CommonScript.i.activeCourt];
		scoreMessageTxt.color = colMessageTxt[CommonScript.i.activeCourt];
		scoreMessage.gameObject.SetActive(false);
		InitIntro();
	}

	/// <summary>
	/// Uses Dictionary.Add, which throws on a duplicate key, so this must run only once per
	/// controller.
	/// </summary>
	void InitScoreTable() {
		txtScore.Add("name_1", scoreTable.Find("name_1/TextMesh").gameObject.GetComponent<tk2dTextMesh>());
		txtScore.Add("name_2", scoreTable.Find("name_2/TextMesh").gameObject.GetComponent<tk2dTextMesh>());
		bgScore.Add("name_1", scoreTable.Find("name_1").gameObject.GetComponent<tk2dSprite>());
		bgScore.Add("name_2", scoreTable.Find("name_2").gameObject.GetComponent<tk2dSprite>());
		bgScore.Add("serving_1", scoreTable.Find("serving_1").gameObject.GetComponent<tk2dSprite>());
		bgScore.Add("serving_2", scoreTable.Find("serving_2").gameObject.GetComponent<tk2dSprite>());
		// Makes 12 cells, score_1_1 to score_2_6: row j is the side and column i is a set or the
		// live game.
		for (int j = 1; j <= 2; j++) {
			for (int i = 1; i <= 6; i++) {
				string scoreKey = "score_" + j + "_" + i;
				txtScore.Add(scoreKey, scoreTable.Find(scoreKey + "/TextMesh").gameObject.GetComponent<tk2dTextMesh>());
				bgScore.Add(scoreKey, scoreTable.Find(scoreKey).gameObject.GetComponent<tk2dSprite>());
			}
		}
		//score bg
		bgScore["serving_1"].color = colServe[CommonScript.i.activeCourt];
		bgScore["serving_2"].color = colServe[CommonScript.i.activeCourt];
		bgScore["name_1"].color = colNameBg[CommonScript.i.activeCourt];
		bgScore["name_2"].color = colNameBg[CommonScript.i.activeCourt];
		txtScore["name_1"].color = colNameTxt[CommonScript.i.activeCourt];
		txtScore["name_2"].color = colNameTxt[CommonScript.i.activeCourt];
		// Row 1 is the user (score[0]) and row 2 the opponent, matching the reversed playerName
		// order.
		txtScore["name_1"].text = playerName[1];
		txtScore["name_2"].text = playerName[0];
	}

	/// <summary>
	/// Draws a rect's outline as four scene-view debug lines at the given height; the different
	/// heights keep overlapping outlines apart.
	/// </summary>
	void DrawArea(Rect _rect, Color color, float height) {
		Debug.DrawLine(new Vector3(_rect.x, height, _rect.y), new Vector3(_rect.x + _rect.width, height, _rect.y), color);
		Debug.DrawLine(new Vector3(_rect.x + _rect.width, height, _rect.y), new Vector3(_rect.x + _rect.width, height, _rect.y + _rect.height), color);
		Debug.DrawLine(new Vector3(_rect.x + _rect.width, height, _rect.y + _rect.height), new Vector3(_rect.x, height, _rect.y + _rect.height), color);
		Debug.DrawLine(new Vector3(_rect.x, height, _rect.y + _rect.height), new Vector3(_rect.x, height, _rect.y), color);
	}
	
	/// <summary>
	/// Keyboard shortcuts: E and Q end the match as a win or a loss, End swaps ends and X launches
	/// a machine ball. Escape, which is also the Android back button, skips the intro or toggles
	/// pause.
	/// </summary>
	void Update () {
		//quit test
		if (Input.GetKeyDown(KeyCode.E)) {
			EndMatch(true);
			result.ShowResult(true);
		} else if (Input.GetKeyDown(KeyCode.Q)) {
			EndMatch(false);
			result.ShowResult(false);
		}
		if (Input.GetKeyDown(KeyCode.End)) {
			StartCoroutine(ChangePlayerSides());
		} else if (Input.GetKeyDown(KeyCode.X)) {
			ball.PlaceBall(machineBallSpawn);
			ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f, 2f, BallType.FOREHAND, ball.targetRect);
			ball.simulateBall = true;
			player.canPlay = true;
			player.playerState = Player.STATE_RECEIVING_RETURN;
		} else if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape during the intro skips it instead of pausing.
			if (intro && !CR_skipIntro) {
				StartCoroutine(SkipIntro());
			} else if (!tutorialActive) {
				if (!paused) {
					Pause();
				} else {
					Resume();
				}
			}
		}
		#region check devOrientation
		// While paused, the per-frame work below stops, including UpdateTimeScale, which would
		// otherwise ease Time.timeScale away from the 0 that Pause set.
		if (paused)
			return;
		UpdateDeviceOrientation();
		#endregion

		DrawArea(courtRect[RECT_PLAYER], Color.green, 0.01f);
		DrawArea(courtRect[RECT_AI], Color.red, 0.02f);
		DrawArea(courtRect[RECT_PLAYER_SERVE_LEFT], Color.yellow, 0.03f);
		DrawArea(courtRect[RECT_PLAYER_SERVE_RIGHT], Color.magenta, 0.04f);
		DrawArea(courtRect[RECT_AI_SERVE_LEFT], Color.magenta, 0.03f);
		DrawArea(courtRect[RECT_AI_SERVE_RIGHT], Color.yellow, 0.04f);
		DrawArea(courtRect[RECT_ACTIVE_COURT], Color.magenta, 0.04f);
		UpdateTimeScale();
		UpdateGameMessage();
		UpdateTrainingAnim();
		// Moves the volume a fraction Time.deltaTime of the remaining gap each frame; at 60 fps
		// about two thirds of a change is covered in one second.
		ambientCrowd.volume = Mathf.Lerp(ambientCrowd.volume, crowdVolume, Time.deltaTime * 1f);
	}
	/// <summary>
	/// Moves the moving training target along its waypoints and drags ball.targetRect with it, so
	/// hits are judged against where the target is now.
	/// </summary>
	void UpdateTrainingAnim() {
		if (CommonScript.i.training && animatedTarget) {
			targetAnimDuration += Time.deltaTime;
			trainingTarget.transform.position = Vector3.Lerp(trainAnimStartPos, targetAnimations[animTargetID], targetAnimDuration / trainingAnimSpeed);
			// Vector3.Lerp clamps t at 1, so at the end of a leg the target sits exactly on the
			// waypoint; subtracting the leg time keeps the time left over for the next leg.
			if (targetAnimDuration >= trainingAnimSpeed) {
				targetAnimDuration -= trainingAnimSpeed;
				animTargetID++;
				if (animTargetID >= targetAnimations.Length) {
					animTargetID = 0;
				}
				// The next leg starts from the waypoint just reached and heads to animTargetID,
				// wrapping to 0 after the last.
				trainAnimStartPos = trainingTarget.transform.position;
			}
			ball.targetRect.x = trainingTarget.transform.position.x;
			ball.targetRect.y = trainingTarget.transform.position.z;
		}
	}
	/// <summary>
	/// Two phases per message: it is shown for messageShowDuration, and then, after the hide
	/// animation plus 0.1 s, it is deactivated and dequeued, and the next queued text is shown.
	/// </summary>
	void UpdateGameMessage() {
		// Phase 1: count shown time, and start hiding once it reaches messageShowDuration.
		if (messageBg.gameObject.activeInHierarchy && messageDuration < messageShowDuration) {
			messageDuration += Time.deltaTime;
			if (messageDuration >= messageShowDuration) {
				messageBg.Hide();
				messageTxt.Hide();
			}
		} else  if (messageBg.gameObject.activeInHierarchy && messageDuration >= messageShowDuration) {
			// Phase 2: with messageShowDuration 1 and a hide duration of 0.3, the message is
			// removed at 1.4 s.
			messageDuration += Time.deltaTime;
			if (messageDuration >= messageShowDuration + messageBg.duration + 0.1f) {
				messageDuration = 0f;
				messageBg.gameObject.SetActive(false);
				messageTxt.gameObject.SetActive(false);
				listMessageTxt.RemoveAt(0);
				if (listMessageTxt.Count > 0) {
					messageTxt.GetComponent<tk2dTextMesh>().text = listMessageTxt[0];
					messageTxt.Show();
					messageBg.Show();
				}
			}
		}
	}

	/// <summary>
	/// Eases toward targetTimeScale with SmoothStep, counted in unscaled time so the ease still
	/// advances while the game is slowed. SmoothStep clamps its t, so the scale lands exactly on
	/// the target and the check stops the updates.
	/// </summary>
	void UpdateTimeScale() {
		if (Time.timeScale != targetTimeScale) {
			timeScaleAnimDuration += Time.unscaledDeltaTime;
			// Example: easing from 1 to 0.2 over 0.5 s gives 0.6 at 0.25 s, the midpoint.
			Time.timeScale = Mathf.SmoothStep(originalTimeScale, targetTimeScale, timeScaleAnimDuration / timeScaleTargetAnimDuration);
		}
	}

	/// <summary>
	/// Runs after the ball has moved this frame, so the glow sprite does not lag a frame behind it.
	/// </summary>
	void LateUpdate() {
		UpdateBallGlow();
	}

	public void UpdateBallGlow() {
		sprBallGlow.transform.position = ball.transform.position;
		// Glow is 1 when the ball has no vertical speed and 0 when its vertical speed equals
		// throwSpeed; for example, |vy| of half throwSpeed gives 0.5.
		glowStrength = 1f - Mathf.Abs(ball.velocityVector.y) / ball.throwSpeed;
		sprBallGlow.color = serveGlow.Evaluate(glowStrength);
	}

	/// <summary>
	/// Shows the pause button in matches and puts both players on their baselines. The server is 2
	/// units off centre and 0.3 behind the line, and the receiver is 3 units off centre on the
	/// opposite side.
	/// </summary>
	public void PreparePlayersForServe() {
		if (btnPause.activeInHierarchy == false && !CommonScript.i.training) {
			btnPause.SetActive(true);
		}
		float targetDistX = 2.0f;
		float targetDistZ = 3.0f;
		float wayInMovement = 1f;
		player.fieldPos = FieldPos.BASELINE;
		playerAI.fieldPos = FieldPos.BASELINE;
		if (servingPlayer == PLAYER) {
			Debug.Log("PreparePlayersForServe player");
			ball.PlaceBall(player.attachPoint);
			player.playerState = Player.STATE_GO_SERVE;
			playerAI.playerState = Player.STATE_IDLE;
			// A user serve from the left goes to the +x side of baseLine1, and the receiver takes
			// the -x side of baseLine2.
			if (servingSide == LEFT) {
				// Vector3.back * -1 is one unit forward, so the opponent receiver stands one unit
				// on the forward side of baseLine2.
				player.SetPlayerTarget(baseLine1 + Vector3.right * targetDistX + Vector3.back * 0.3f, wayInMovement);
				//ai team
				playerAI.SetPlayerTarget(baseLine2 + Vector3.left * targetDistZ + Vector3.back * -1f, wayInMovement);
			} else {
				player.SetPlayerTarget(baseLine1 + Vector3.left * targetDistX + Vector3.back * 0.3f, wayInMovement);

				playerAI.SetPlayerTarget(baseLine2 + Vector3.right * targetDistZ + Vector3.back * -1f, wayInMovement);
			}
		} else {
			Debug.Log("enemy place 1");
			// In training the machine launches the ball, so it is not handed to the opponent.
			if (!CommonScript.i.training) {
				ball.PlaceBall(playerAI.attachPoint);
			}
			playerAI.playerState = Player.STATE_GO_SERVE;
			player.playerState = Player.STATE_IDLE;
			// Non-power drills skip the diagonal setup and put the user one unit behind the centre
			// of baseLine1.
			if (!CommonScript.i.training || (CommonScript.i.training && CommonScript.i.trainingType == 1)) {
				if (servingSide == RIGHT) {
					player.SetPlayerTarget(baseLine1 + Vector3.right * targetDistZ + Vector3.back * 1f, wayInMovement);
					playerAI.SetPlayerTarget(baseLine2 + Vector3.left * targetDistX + Vector3.back * -0.3f, wayInMovement);
				} else {
					player.SetPlayerTarget(baseLine1 + Vector3.left * targetDistZ + Vector3.back * 1f, wayInMovement);
					playerAI.SetPlayerTarget(baseLine2 + Vector3.right * targetDistX + Vector3.back * -0.3f, wayInMovement);
				}
			} else {
				player.SetPlayerTarget(baseLine1 + Vector3.back * 1f, 0.5f);
			}
		}
	}

	/// <summary>
	/// Reacts only to a change in screen width: a wide screen uses the landscape camera, and
	/// otherwise the landscape camera is switched off and the portrait camera becomes activeCamera.
	/// </summary>
	void UpdateDeviceOrientation() {
		if (activeWidth != Screen.width) {
			InitResolution();
			if (activeWidth > activeHeight) {
				activeCamera = landscapeCamera;
				landscapeCamera.gameObject.SetActive(true);
			} else {
				activeCamera = portraitCamera;
				landscapeCamera.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Does nothing after the match has ended; otherwise it stops ball simulation and sets up the
	/// next serve.
	/// </summary>
	public void PrepareForNextBall() {
		if (matchEnded)
			return;
		ball.simulateBall = false;
		//faults не на каждый мяч, а на подачу (2 мяча)
		if (faults == 0 && !CommonScript.i.training) {
			// The serving side switches only when no fault is pending, so a second serve after a
			// first fault comes from the same side.
			if (servingSide == LEFT) {
				servingSide = RIGHT;
			} else {
				servingSide = LEFT;
			}
		}
		PreparePlayersForServe();
	}

	/// <summary>
	/// Resets points, games, sets and faults, and redraws the board; the opponent serves first from
	/// the left in matches and in every drill except power (type 1), where the user serves.
	/// </summary>
	void StartNewMatch() {
		faults = 0;
		tieBreak = false;
		actualSet = 0;
		score[0] = 0;
		score[1] = 0;
		// Six set slots per side, matching the six score-board columns.
		setScore = new int[2][];
		setScore[0] = new int[6];
		setScore[1] = new int[6];
		servingSide = LEFT;
		servingPlayer = AI;
		UpdateScoreTxt();
		if (CommonScript.i.training) {
			if (CommonScript.i.trainingType == 0) {
				servingPlayer = AI;
				servingSide = LEFT;
			} else if (CommonScript.i.trainingType == 1) {
				servingPlayer = PLAYER;
				servingSide = LEFT;
			} else if (CommonScript.i.trainingType == 2) {
				servingPlayer = AI;
				servingSide = LEFT;
			} else if (CommonScript.i.trainingType == 3) {
				servingPlayer = AI;
				servingSide = LEFT;
			}
		}
	}
	
	void GoToss() {
		// On the US court the toss spot is at x −5.7 instead of 5.7, and both players are mirrored
		// across x = 0; for example x 3 becomes 3 − 2·3 = −3.
		if (CommonScript.i.activeCourt == COURT_US) {
			player.SetPlayerTarget(new Vector3(-5.7f, 0, -1), 0.5f);
			playerAI.SetPlayerTarget(new Vector3(-5.7f, 0, 1), 0.5f);
			player.transform.position = player.transform.position + Vector3.left * player.transform.position.x * 2f;
			playerAI.transform.position = playerAI.transform.position + Vector3.left * playerAI.transform.position.x * 2f;
		} else {
			player.SetPlayerTarget(new Vector3(5.7f, 0, -1), 0.5f);
			playerAI.SetPlayerTarget(new Vector3(5.7f, 0, 1), 0.5f);
		}
		player.playerState = Player.STATE_GO_TOSS;
		playerAI.playerState = Player.STATE_GO_TOSS;
	}

	/// <summary>
	/// Scores one rally ending. It picks who gains the point from who hit last and from the
	/// interruption, then checks deuce, advantage, game, set and match in that order, plays the
	/// referee call and redraws the board. Training does nothing beyond restoring the crowd level.
	/// </summary>
	public void AddScore(int interruption) {
		SetCrowdVolume(1f);
		if (CommonScript.i.training) {
			return;
		}
		// ball.playerShot tells which side hit last; for NET and OUT the other side scores.
		int pointWinner = ball.playerShot ? AI : PLAYER;
		int pointLosser = ball.playerShot ? PLAYER : AI;
		// setWinner and setLosser default to the user and the opponent, and keep those values on a
		// first fault, when no point changes.
		int setWinner = 0;
		int setLosser = 1;
		if (interruption == INT_NET || interruption == INT_OUT) {
			// playerName is reversed against PLAYER and AI, so indexing it with pointLosser names
			// the side whose score rises.
			SetGameMessage("POINT " + playerName[pointLosser]);
			score[pointWinner]++;
			setWinner = pointWinner;
			setLosser = pointLosser;
			faults = 0;
		} else if (interruption == INT_MISS) {
			// For MISS the side that hit last gains the point; a missed serve return by the
			// opponent also counts as an ace.
			SetGameMessage("POINT " + playerName[pointWinner]);
			score[pointLosser]++;
			setWinner = pointLosser;
			setLosser = pointWinner;
			faults = 0;
			//ace
			if (ball.ballType == BallType.SERVE && pointLosser == PLAYER) {
				Debug.Log("ACE");
				CommonScript.i.AddStatistic("TOTAL_ACES");
				if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
					CommonScript.i.AddStatistic("QUICKPLAY_ACES");
				}
				if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
					CommonScript.i.AddStatistic("CAREER_ACES");
				}
			}
		} else if (interruption == INT_FAULT) {
			// The first fault only counts and announces; the second gives the point to the
			// receiver and clears the count.
			if (faults == 0) {
				SetGameMessage("FAULT");
				faults++;
				PlayRefereeSounds(SND_FAULT);
			} else {
				score[pointWinner] += 1;
				setWinner = pointWinner;
				setLosser = pointLosser;
				faults = 0;
			}
		}
		// 3–3 is deuce, which also takes the 40–40 referee call; any other score hides the deuce
		// banner.
		if (score[0] == 3 && score[1] == 3) {
			scoreMessageTxt.text = "DEUCE";
			scoreMessage.Show();
			PlayRefereeSounds(SND_40_40);
		} else {
			scoreMessage.Hide();
		}
		//ad back to deuce
		if (score[0] == 4 && score[1] == 4) {
			// Advantage lost: 4–4 goes back to 3–3, so the point values never pass 4 while a game
			// is open.
			scoreMessageTxt.text = "DEUCE";
			scoreMessage.Show();
			// Example: 3–3, user scores 4–3 (advantage), opponent scores 4–4, which becomes 3–3
			// here; the user then needs 4–3 and 5–3 to win the game.
			score[0] = 3;
			score[1] = 3;
			PlayRefereeSounds(SND_40_40);
		} else if (score[setWinner] >= 4 && (score[setWinner] - score[setLosser] >= 2)) {
			// The game is won once the scoring side has at least 4 points and leads by 2, such as
			// 4–2 or 5–3.
			CommonScript.i.AddStatistic("TOTAL_GAMES_PLAYED");
			if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
				CommonScript.i.AddStatistic("QUICKPLAY_GAMES_PLAYED");
			}
			if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
				CommonScript.i.AddStatistic("CAREER_GAMES_PLAYED");
			}

			if (setWinner == PLAYER) {
				CommonScript.i.AddStatistic("TOTAL_GAMES_WON");
				if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
					CommonScript.i.AddStatistic("QUICKPLAY_GAMES_WON");
				}
				if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
					CommonScript.i.AddStatistic("CAREER_GAMES_WON");
				}
			}
			
			if (interruption == INT_NET || interruption == INT_OUT) {
				SetGameMessage("GAME " + playerName[pointLosser]);
			} else if (interruption == INT_MISS) {
				SetGameMessage("GAME " + playerName[pointWinner]);
			}
			// Games go into the current set's column; the point counters restart at 0–0.
			setScore[setWinner][actualSet]++;
			score[0] = 0;
			score[1] = 0;
			// A set ends as soon as its winner reaches CommonScript.i.games.
			if (setScore[setWinner][actualSet] >= CommonScript.i.games) {
				CommonScript.i.AddStatistic("TOTAL_SETS_PLAYED");
				if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
					CommonScript.i.AddStatistic("QUICKPLAY_SETS_PLAYED");
				}
				if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
					CommonScript.i.AddStatistic("CAREER_SETS_PLAYED");
				}
				if (setWinner == PLAYER) {
					CommonScript.i.AddStatistic("TOTAL_SETS_WON");
					if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
						CommonScript.i.AddStatistic("QUICKPLAY_SETS_WON");
					}
					if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
						CommonScript.i.AddStatistic("CAREER_SETS_WON");
					}
				}
				if (interruption == INT_NET || interruption == INT_OUT) {
					SetGameMessage("SET " + playerName[pointLosser]);
				} else if (interruption == INT_MISS) {
					SetGameMessage("SET " + playerName[pointWinner]);
				}
				setsWin[setWinner]++;
				// The match ends when either side reaches CommonScript.i.sets won sets; otherwise
				// the next set column opens and the players change ends.
				if (setsWin[PLAYER] >= CommonScript.i.sets) {
					//end match
					result.ShowResult(true);
					// EndMatch comes after ShowResult and the referee call, and it sets
					// matchEnded, which makes PrepareForNextBall return.
					PlayRefereeSounds(SND_GAME_SET_MATCH_PL);
					EndMatch(true);
				}	else if (setsWin[AI] >= CommonScript.i.sets) {
					//end match
					result.ShowResult(false);
					PlayRefereeSounds(SND_GAME_SET_MATCH_OP);
					EndMatch(false);
				} else {
					//end set
					actualSet++;
					// The side change runs as a coroutine, so scoring goes on while the fade
					// plays.
					StartCoroutine(ChangePlayerSides());
					PlayRefereeSounds(setWinner == PLAYER ? SND_GAME_SET_PL : SND_GAME_SET_OP);
				}
			} else {
				//setWinner = 0 pl setWinner = 1 ai
				PlayRefereeSounds(setWinner == PLAYER ? SND_GAME_PL : SND_GAME_OP);
			}
			//change serve
			if (servingPlayer == PLAYER) {
				// Service passes to the other side after every finished game.
				servingPlayer = AI;
			} else {
				servingPlayer = PLAYER;
			}
		} else {
			// Skipped after a first fault, which already had its own fault call.
			if (faults != 1) {
				// The score call is chosen from score[0] (user) then score[1] (opponent); for
				// example 2–1 plays SND_30_15.
				if (score[0] == 1 && score[1] == 0)
					PlayRefereeSounds(SND_15_0);
				else if (score[0] == 2 && score[1] == 0)
					PlayRefereeSounds(SND_30_0);
				else if (score[0] == 3 && score[1] == 0)
					PlayRefereeSounds(SND_40_0);
				else if (score[0] == 0 && score[1] == 1)
					PlayRefereeSounds(SND_0_15);
				else if (score[0] == 1 && score[1] == 1)
					PlayRefereeSounds(SND_15_15);
				else if (score[0] == 2 && score[1] == 1)
					PlayRefereeSounds(SND_30_15);
				else if (score[0] == 3 && score[1] == 1)
					PlayRefereeSounds(SND_40_15);
				else if (score[0] == 0 && score[1] == 2)
					PlayRefereeSounds(SND_0_30);
				else if (score[0] == 1 && score[1] == 2)
					PlayRefereeSounds(SND_15_30);
				else if (score[0] == 2 && score[1] == 2)
					PlayRefereeSounds(SND_30_30);
				else if (score[0] == 3 && score[1] == 2)
					PlayRefereeSounds(SND_40_30);
				else if (score[0] == 0 && score[1] == 3)
					PlayRefereeSounds(SND_0_40);
				else if (score[0] == 1 && score[1] == 3)
					PlayRefereeSounds(SND_15_40);
				else if (score[0] == 2 && score[1] == 3)
					PlayRefereeSounds(SND_30_40);
				else if (score[0] == 4 && score[1] == 3)
					PlayRefereeSounds(SND_AD_40);
				else if (score[0] == 3 && score[1] == 4)
					PlayRefereeSounds(SND_40_AD);
			}
		}
		// Runs on every path, including a first fault, so the serving marker and the live game
		// column are always current.
		UpdateScoreTxt();
	}

	/// <summary>
	/// Records win statistics, sets matchEnded, sends both players to the origin, hides the pause
	/// button and redraws the board with the serve markers and live column hidden.
	/// </summary>
	void EndMatch(bool playerWin) {
		btnPause.SetActive(false);
		if (playerWin) {
			CommonScript.i.AddStatistic("TOTAL_MATCHES_WON");
			if (CommonScript.i.gameType == CommonScript.GAME_QUICK) {
				CommonScript.i.AddStatistic("QUICKPLAY_MATCHES_WON");
			}
			if (CommonScript.i.gameType == CommonScript.GAME_CAREER) {
				CommonScript.i.AddStatistic("CAREER_MATCHES_WON");
			}
		}
		matchEnded = true;
		// Cleared here because a GameInterruption that ends the match would otherwise leave it set
		// only until its own last line.
		gameInterrupted = false;
		player.playerState = Player.STATE_GO_SERVE;
		playerAI.playerState = Player.STATE_IDLE;
		player.SetPlayerTarget(Vector3.zero, 0.5f);
		playerAI.SetPlayerTarget(Vector3.zero, 0.5f);
		UpdateScoreTxt();
	}

	/// <summary>
	/// Shows game counts in columns 1 to actualSet + 1 and the live game points in column actualSet
	/// + 2. The current set gets the active colours, and finished sets get win or loss colours per
	/// row.
	/// </summary>
	public void UpdateScoreTxt() {
		bgScore["serving_1"].gameObject.SetActive(servingPlayer == PLAYER && !matchEnded);
		bgScore["serving_2"].gameObject.SetActive(servingPlayer == AI && !matchEnded);
		
		for(int i = 0; i < 6; i++) {
			// With actualSet 0 the loop touches columns 1 and 2; column 2 first gets
			// setScore[.][1] and is then overwritten with points after the loop.
			if(actualSet + 1 >= i) {
				txtScore["score_1_" + (i + 1)].text = string.Empty + setScore[0][i];
				txtScore["score_2_" + (i + 1)].text = string.Empty + setScore[1][i];
				// A tied finished set colours row 2 as the winner, because the test is strictly
				// greater.
				if(actualSet == i && !matchEnded) {
					bgScore["score_1_" + (i + 1)].color = colSetActiveBg[CommonScript.i.activeCourt];
					bgScore["score_2_" + (i + 1)].color = colSetActiveBg[CommonScript.i.activeCourt];
					txtScore["score_1_" + (i + 1)].color = colSetActiveTxt[CommonScript.i.activeCourt];
					txtScore["score_2_" + (i + 1)].color = colSetActiveTxt[CommonScript.i.activeCourt];
				} else if(actualSet > i || matchEnded) {
					bgScore["score_1_" + (i + 1)].color = colSetFinishedBg[CommonScript.i.activeCourt];
					bgScore["score_2_" + (i + 1)].color = colSetFinishedBg[CommonScript.i.activeCourt];
					if(setScore[0][i] > setScore[1][i]) {
						txtScore["score_1_" + (i + 1)].color = colSetFinishedTxtWin[CommonScript.i.activeCourt];
						txtScore["score_2_" + (i + 1)].color = colSetFinishedTxtLos[CommonScript.i.activeCourt];
					} else {
						txtScore["score_1_" + (i + 1)].color = colSetFinishedTxtLos[CommonScript.i.activeCourt];
						txtScore["score_2_" + (i + 1)].color = colSetFinishedTxtWin[CommonScript.i.activeCourt];
					}
				}
			}
			bgScore["score_1_" + (i + 1)].gameObject.SetActive(actualSet + 1 >= i);
			bgScore["score_2_" + (i + 1)].gameObject.SetActive(actualSet + 1 >= i);
			// After the match the live game column is hidden, so only set scores remain.
			if (matchEnded) {
				bgScore["score_1_" + (actualSet + 2)].gameObject.SetActive(false);
				bgScore["score_2_" + (actualSet + 2)].gameObject.SetActive(false);
			}
		}

		// The live game column always gets the game colours, overriding the loop's colouring of
		// that column.
		bgScore["score_1_" + (actualSet + 2 )].color = colGameBg[CommonScript.i.activeCourt];
		bgScore["score_2_" + (actualSet + 2 )].color = colGameBg[CommonScript.i.activeCourt];
		txtScore["score_1_" + (actualSet + 2)].color = colGameTxt[CommonScript.i.activeCourt];
		txtScore["score_2_" + (actualSet + 2)].color = colGameTxt[CommonScript.i.activeCourt];
		//колхоз: 0,1,2,3,4 - 0, 15, 30, 40, AD
		if (!tieBreak) {
			// strScore has five labels, so score values must stay within 0..4 here, which the
			// deuce reset in AddScore keeps.
			txtScore["score_1_" + (actualSet + 2)].text = strScore[score[0]];
			txtScore["score_2_" + (actualSet + 2)].text = strScore[score[1]];
		} else {
			txtScore["score_1_" + (actualSet + 2)].text = string.Empty + score[0];
			txtScore["score_2_" + (actualSet + 2)].text = string.Empty + score[1];
		}
	}

	/// <summary>
	/// A zero duration jumps at once; a positive one stores the start and goal, and UpdateTimeScale
	/// eases between them.
	/// </summary>
	public void SetTimeScale(float _scale, float _animDuration) {
		if (_animDuration == 0) {
			targetTimeScale = _scale;
			Time.timeScale = _scale;
		} else {
			timeScaleTargetAnimDuration = _animDuration;
			timeScaleAnimDuration = 0;
			targetTimeScale = _scale;
			originalTimeScale = Time.timeScale;
		}
	}

	/// <summary>
	/// Queues a message; it is shown only when the queue was empty, otherwise UpdateGameMessage
	/// shows it after the earlier ones.
	/// </summary>
	public void SetGameMessage(string _msg) {
		listMessageTxt.Add(_msg);
		// Example: a game-winning point queues "POINT" and then "GAME"; the second appears after
		// the first has been shown for 1 s and has hidden.
		if (listMessageTxt.Count == 1) {
			messageTxt.GetComponent<tk2dTextMesh>().text = listMessageTxt[0];
			messageTxt.Show();
			messageBg.Show();
		}
	}

	/// <summary>
	/// Waits delay seconds with gameInterrupted set, then scores and prepares the next serve.
	/// </summary>
	public IEnumerator GameInterruption(float delay, int interruption) {
		if (!CommonScript.i.training) {
			CommonScript.i.playSound(sndCrowd[1], 0.1f);
		}
		gameInterrupted = true;
		yield return new WaitForSeconds(delay);
		// AddScore must run first: it updates faults, which PrepareForNextBall reads to decide the
		// serving side, and it may set matchEnded, which stops PrepareForNextBall.
		AddScore(interruption);
		PrepareForNextBall();
		gameInterrupted = false;
	}

	/// <summary>
	/// Spawns a stand-alone copy of the ball that keeps flying with three times the ball's sinMax
	/// as upward velocity plus its shot direction and speed, then interrupts the real ball.
	/// </summary>
	public void AddTempBall(Ball ballScript) {
		_tmpBall = Instantiate(tempBall, ballScript.transform.position, ballScript.transform.rotation);
		_tmpBall.GetComponent<TempBall>().SetValues(Vector3.up * ballScript.sinMax * 3, ballScript.shotDirection, ballScript.shotSpeed);
		ballScript.Interrupt();
	}

	/// <summary>
	/// The opponent is moved only outside training, where it is hidden.
	/// </summary>
	public void MovePlayersToTargetPositions() {
		player.MoveToTarget(Vector3.up * 1f);
		if (!CommonScript.i.training) {
			playerAI.MoveToTarget(Vector3.up * 180f);
		}
	}

	/// <summary>
	/// Fades to opaque, jumps to the game camera with a zero blend, stops the intro coroutine and
	/// fades back; it does the intro's end-of-intro steps itself, because the stopped coroutine
	/// never reaches them.
	/// </summary>
	IEnumerator SkipIntro() {
		CR_skipIntro = true;
		yield return StartCoroutine(foreground.Fade(0f, 1f, 0.3f));
		MovePlayersToTargetPositions();
		introTable.SetActive(false);
		// CR_introCameras was stored by Start, so this stops that same coroutine.
		StopCoroutine(CR_introCameras);
		vc[VC_1].m_Priority = 1;
		vc[VC_2].m_Priority = 1;
		vc[VC_GAME].m_Priority = 10;
		cmBrain.m_DefaultBlend.m_Time = 0f;
		yield return StartCoroutine(foreground.Fade(1f, 0f, 0.3f));
		if (intro && !CommonScript.i.training) {
			coinToss.SetActive(true);
		}
		if (intro && CommonScript.i.training) {
			trainingInstructions.SetActive(true);
		}
		// CR_skipIntro stays true after this, but the Escape check also needs intro, which is now
		// false.
		intro = false;
	}

	/// <summary>
	/// Slides the score board to local x 0 over one second of scaled time.
	/// </summary>
	public IEnumerator ShowScoreTable() {
		float time = 0;
		float startX = scoreTable.localPosition.x;
		// SmoothStep clamps t at 1, which returns exactly 0, so the exact comparison ends the loop
		// after about one second.
		while (scoreTable.localPosition.x != 0) {
			time += Time.deltaTime;
			scoreTable.localPosition = new Vector3(Mathf.SmoothStep(startX, 0f, time), scoreTable.localPosition.y, scoreTable.localPosition.z);
			yield return null;
		}
	}

	public void Pause() {
		// Pauses only during play: not in the intro, not after the match, and only while the pause
		// button is shown.
		if (!intro && !matchEnded && btnPause.activeInHierarchy) {
			paused = true;
			Time.timeScale = 0f;
			pauseMenu.SetActive(true);
		}
	}

	public void Resume() {
		paused = false;
		Time.timeScale = 1f;
		pauseMenu.SetActive(false);
	}

	/// <summary>
	/// The reload fades in through RetryGame while the time scale is restored so the fade can run.
	/// </summary>
	public void Retry() {
		paused = false;
		Time.timeScale = 1f;
		StartCoroutine(RetryGame());
	}

	/// <summary>
	/// Reports a loss through the result screen with the time scale restored.
	/// </summary>
	public void Forfeit() {
		paused = false;
		Time.timeScale = 1f;
		pauseMenu.SetActive(false);
		result.ShowResult(false);
	}

	/// <summary>
	/// Begins a drill: shows the progress counter, sets the target for the current stage and
	/// launches the first machine ball.
	/// </summary>
	public void StartTraining() {
		btnPause.SetActive(true);
		trainingInstructions.SetActive(false);
		trainingProgress.SetActive(true);
		SetTrainingTarget(CommonScript.i.trainingType, trainingStage);
		txtTrainingProgress.text = "" + trainingStage + "/" + maxTrainingStage;
		// RetryTrainingTarget handles only the machine-fed drills; in the power drill the user
		// serves.
		StartCoroutine(RetryTrainingTarget());
	}

	/// <summary>
	/// Chooses ball.targetRect from the drill type (0 accuracy, 1 power, 2 endurance, 3 speed), the
	/// user's stat level for that drill (0 to 4) and the stage. It then copies the rect to the user
	/// and places and sizes the target sprite on it.
	/// </summary>
	public void SetTrainingTarget(int tType, int tStage) {
		Debug.Log("starting training " + tType);
		// The stat read here uses the current drill type, so tType and CommonScript.i.trainingType
		// are expected to match.
		playerStat = CommonScript.i.player.stats[CommonScript.i.trainingType];
		if (tType == 0) {
			//accuracy
			maxTrainingStage = 5;
			// Accuracy has five stages per stat level; higher stats get smaller rects. Levels 3
			// and 4 use moving targets.
			if (playerStat == 0) {
				animatedTarget = false;
				if (tStage == 0) {
					// Stat 0: broad rects in the half between z 0 and −baseLine1.z, shifting
					// sideways by stage.
					ball.targetRect = new Rect(leftSideLine.x, 0, -leftSideLine.x, -baseLine1.z);
				} else if (tStage == 1) {
					ball.targetRect = new Rect(0, 0, -leftSideLine.x, -baseLine1.z);
				} else if (tStage == 2) {
					ball.targetRect = new Rect(leftSideLine.x * 0.5f, 0, -leftSideLine.x, -baseLine1.z);
				} else if (tStage == 3) {
					ball.targetRect = new Rect(leftSideLine.x, 0, -leftSideLine.x * 0.75f, -baseLine1.z);
				} else if (tStage == 4) {
					ball.targetRect = new Rect(rightSideLine.x * 0.25f, 0, -leftSideLine.x * 0.75f, -baseLine1.z);
				}
			} else if (playerStat == 1) {
				animatedTarget = false;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, -serviceLine1.z, -leftSideLine.x, serviceLine1.z - baseLine1.z);
				} else if (tStage == 1) {
					ball.targetRect = new Rect(0, -serviceLine1.z, -leftSideLine.x, serviceLine1.z - baseLine1.z);
				} else if (tStage == 2) {
					ball.targetRect = new Rect(leftSideLine.x * 0.5f, -serviceLine1.z, -leftSideLine.x, serviceLine1.z - baseLine1.z);
				} else if (tStage == 3) {
					ball.targetRect = new Rect(leftSideLine.x, 0, -leftSideLine.x, -serviceLine1.z);
				} else if (tStage == 4) {
					ball.targetRect = new Rect(0, 0, rightSideLine.x, -serviceLine1.z);
				}
			} else if (playerStat == 2) {
				animatedTarget = false;
				// Square targets 0.7 of the half-width wide, set in the back corners, at the
				// service line centre or at its sides.
				float xWidth = rightSideLine.x * 0.7f;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z -xWidth, xWidth, xWidth);
				} else if (tStage == 1) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z -xWidth, xWidth, xWidth);
				} else if (tStage == 2) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - xWidth * 0.5f, xWidth, xWidth);
				} else if (tStage == 3) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - xWidth * 0.5f, xWidth, xWidth);
				} else if (tStage == 4) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z - xWidth * 0.5f, xWidth, xWidth);
				}
			} else if (playerStat == 3) {
				// Moving targets: each stage sets a start rect and two waypoints, and
				// UpdateTrainingAnim slides between them.
				animatedTarget = true;
				float xWidth = rightSideLine.x;
				float zDist = (baseLine2.z - serviceLine2.z) * 0.5f;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z -zDist, xWidth, zDist);
					targetAnimations = new Vector3[2];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
					// With leftSideLine.x −4, the rect starts at x −4 and its second waypoint is
					// at 0, so a 4-wide target moves across from the left half to the right half.
					targetAnimations[1] = new Vector3(ball.targetRect.x - leftSideLine.x, trainingTarget.transform.position.y, ball.targetRect.y);
				} else if (tStage == 1) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z, xWidth, zDist);
					targetAnimations = new Vector3[2];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
					targetAnimations[1] = new Vector3(ball.targetRect.x - leftSideLine.x, trainingTarget.transform.position.y, ball.targetRect.y);
				} else if (tStage == 2) {
					xWidth = rightSideLine.x * 0.7f;
					zDist = xWidth;
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z -zDist, xWidth, zDist);
					targetAnimations = new Vector3[2];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
					targetAnimations[1] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - serviceLine2.z);
				} else if (tStage == 3) {
					xWidth = rightSideLine.x * 0.7f;
					zDist = xWidth;
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[2];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
					targetAnimations[1] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - serviceLine2.z);
				} else if (tStage == 4) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[2];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
					targetAnimations[1] = new Vector3(ball.targetRect.x - leftSideLine.x, trainingTarget.transform.position.y, ball.targetRect.y);
				}
			} else if (playerStat == 4) {
				animatedTarget = true;
				float xWidth = rightSideLine.x;
				float zDist = (baseLine2.z - serviceLine2.z) * 0.5f;
				float xAn = 0f, zAn = 0f;
				if (tStage == 0) {
					xWidth = rightSideLine.x;
					zDist = (baseLine2.z - serviceLine2.z);
					// xAn is the sideways travel that lets a rect of width xWidth cover twice
					// rightSideLine.x; with rightSideLine.x 4 and width 2.8 it is 5.2.
					xAn = rightSideLine.x * 2f - xWidth;
					zAn = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z -zDist, xWidth, zDist);
					targetAnimations = new Vector3[4];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);//hor 1
					targetAnimations[1] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//vert
					targetAnimations[2] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//hor2
					targetAnimations[3] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y);//vert
				} else if (tStage == 1) {
					xWidth = rightSideLine.x * 0.7f;
					zDist = xWidth;
					xAn = rightSideLine.x * 2f - xWidth;
					zAn = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[4];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);//hor 1
					targetAnimations[1] = new Vector3(ball.targetRect.x - xAn, trainingTarget.transform.position.y, ball.targetRect.y);//vert
					targetAnimations[2] = new Vector3(ball.targetRect.x - xAn, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//hor2
					targetAnimations[3] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//vert
				} else if (tStage == 2) {
					xWidth = rightSideLine.x * 0.7f;
					zDist = xWidth;
					xAn = rightSideLine.x * 2f - xWidth;
					zAn = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[4];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);//hor 1
					targetAnimations[1] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y);//vert
					targetAnimations[2] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//hor2
					targetAnimations[3] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//vert
				} else if (tStage == 3) {
					xWidth = rightSideLine.x * 0.4f;
					zDist = xWidth;
					xAn = rightSideLine.x * 2f - xWidth;
					zAn = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[4];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);//hor 1
					targetAnimations[1] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y);//vert
					targetAnimations[2] = new Vector3(ball.targetRect.x + xAn, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//hor2
					targetAnimations[3] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//vert
				} else if (tStage == 4) {
					xWidth = rightSideLine.x * 0.4f;
					zDist = xWidth;
					xAn = rightSideLine.x * 2f - xWidth;
					zAn = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z - zDist, xWidth, zDist);
					targetAnimations = new Vector3[4];
					targetAnimations[0] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);//hor 1
					targetAnimations[1] = new Vector3(ball.targetRect.x - xAn, trainingTarget.transform.position.y, ball.targetRect.y);//vert
					targetAnimations[2] = new Vector3(ball.targetRect.x - xAn, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//hor2
					targetAnimations[3] = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y - zAn);//vert
				}
			}
			// Moving targets start on waypoint 0 and head toward waypoint 1 with the leg timer at
			// zero.
			if (animatedTarget) {
				animTargetID = 1;
				targetAnimDuration = 0;
				trainingTarget.transform.position = targetAnimations[0];
				trainAnimStartPos = trainingTarget.transform.position;
			}
		} else if (tType == 1) {
			//power
			maxTrainingStage = 4;
			animatedTarget = false;
			if (playerStat == 0) {
				float xWidth = rightSideLine.x;
				float zDist;
				animatedTarget = false;
				if (tStage == 0) {
					// Stat 0 uses the full half-width with depth 0.5 or 0.3 of serviceLine2.z,
					// measured back from the service line.
					zDist = serviceLine2.z * 0.5f;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					// The drill sets the serving side itself, because PrepareForNextBall does not
					// switch sides in training.
					servingSide = LEFT;
				} else if (tStage == 1) {
					zDist = serviceLine2.z * 0.3f;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 2) {
					zDist = serviceLine2.z * 0.5f;
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				} else if (tStage == 3) {
					zDist = serviceLine2.z * 0.3f;
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				}
			} else if (playerStat == 1) {
				// Stat 1 and up split the width into boxes that stages 0 to 3 step across; the
				// depth shrinks from equal to the width (stat 1) to 0.6 and 0.4 of it.
				float xWidth = rightSideLine.x * 0.5f;
				float zDist = xWidth;
				animatedTarget = false;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 1) {
					ball.targetRect = new Rect(leftSideLine.x + xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 2) {
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				} else if (tStage == 3) {
					ball.targetRect = new Rect(xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				}
			} else if (playerStat == 2) {
				float xWidth = rightSideLine.x * 0.5f;
				float zDist = xWidth * 0.6f;
				animatedTarget = false;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 1) {
					ball.targetRect = new Rect(leftSideLine.x + xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 2) {
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				} else if (tStage == 3) {
					ball.targetRect = new Rect(xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				}
			} else if (playerStat == 3) {
				float xWidth = rightSideLine.x * 0.5f;
				float zDist = xWidth * 0.4f;
				animatedTarget = false;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 1) {
					ball.targetRect = new Rect(leftSideLine.x + xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 2) {
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				} else if (tStage == 3) {
					ball.targetRect = new Rect(xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				}
			} else if (playerStat == 4) {
				float xWidth = rightSideLine.x * 0.25f;
				float zDist = xWidth;
				animatedTarget = false;
				if (tStage == 0) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 1) {
					ball.targetRect = new Rect(xWidth * -1f, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = LEFT;
				} else if (tStage == 2) {
					ball.targetRect = new Rect(0, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				} else if (tStage == 3) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z - zDist, xWidth, zDist);
					servingSide = RIGHT;
				}
			}
		} else if (tType == 2) {
			//endurance
			maxTrainingStage = 15;
			// Endurance: fifteen stages in three blocks of five, each block using one rect,
			// narrower at higher stats.
			animatedTarget = false;
			if (playerStat == 0) {
				float xWidth = rightSideLine.x * 2f;
				float zDist;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 5) {
					zDist = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 5 && tStage < 10) {
					zDist = serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, 0f, xWidth, zDist);
				} else if (tStage >= 10) {
					zDist = baseLine2.z - serviceLine2.z;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				}
			} else if (playerStat == 1) {
				float xWidth = rightSideLine.x * 2f;
				float zDist;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 5) {
					zDist = (baseLine2.z - serviceLine2.z) * 0.5f;
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 5 && tStage < 10) {
					zDist = serviceLine2.z * 0.5f;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 10) {
					zDist = (baseLine2.z - serviceLine2.z) * 0.5f;
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				}
			} else if (playerStat == 2) {
				float xWidth = rightSideLine.x;
				float zDist = baseLine2.z - serviceLine2.z;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 5) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 5 && tStage < 10) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 10) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z, xWidth, zDist);
				}
			} else if (playerStat == 3) {
				float xWidth = rightSideLine.x * 0.6f;
				float zDist = baseLine2.z;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 5) {
					ball.targetRect = new Rect(leftSideLine.x, 0f, xWidth, zDist);
				} else if (tStage >= 5 && tStage < 10) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, 0f, xWidth, zDist);
				} else if (tStage >= 10) {
					ball.targetRect = new Rect(xWidth * -0.5f, 0f, xWidth, zDist);
				}
			} else if (playerStat == 4) {
				float xWidth = rightSideLine.x * 0.4f;
				float zDist = baseLine2.z - serviceLine2.z;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 5) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 5 && tStage < 10) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 10) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z, xWidth, zDist);
				}
			}
		} else if (tType == 3) {
			//speed
			maxTrainingStage = 9;
			// Speed: nine stages in three blocks of three, left, right, then centre, each block
			// with one rect, shrinking with the stat.
			animatedTarget = false;
			if (playerStat == 0) {
				float xWidth = rightSideLine.x;
				float zDist = baseLine2.z - serviceLine2.z;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 3) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				} else if (tStage >= 3 && tStage < 6) {
					ball.targetRect = new Rect(0f, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				} else if (tStage >= 6) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				}
			} else if (playerStat == 1) {
				float xWidth = rightSideLine.x * 0.8f;
				float zDist = baseLine2.z - serviceLine2.z;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 3) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 3 && tStage < 6) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z, xWidth, zDist);
				} else if (tStage >= 6) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				}
			} else if (playerStat == 2) {
				float xWidth = rightSideLine.x * 0.6f;
				float zDist = xWidth;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 3) {
					ball.targetRect = new Rect(leftSideLine.x, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				} else if (tStage >= 3 && tStage < 6) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				} else if (tStage >= 6) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - zDist * 0.5f, xWidth, zDist);
				}
			} else if (playerStat == 3) {
				float xWidth = rightSideLine.x * 0.6f;
				float zDist = xWidth;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 3) {
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 3 && tStage < 6) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 6) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - zDist, xWidth, zDist);
				}
			} else if (playerStat == 4) {
				float xWidth = rightSideLine.x * 0.4f;
				float zDist = xWidth;
				animatedTarget = false;
				if (tStage >= 0 && tStage < 3) {
					ball.targetRect = new Rect(leftSideLine.x, baseLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 3 && tStage < 6) {
					ball.targetRect = new Rect(rightSideLine.x - xWidth, baseLine2.z - zDist, xWidth, zDist);
				} else if (tStage >= 6) {
					ball.targetRect = new Rect(xWidth * -0.5f, serviceLine2.z - zDist, xWidth, zDist);
				}
			}
		}
		// The user gets the same rect as the ball, so both judge against the current target.
		player.activeRect = ball.targetRect;
		// The sprite sits at the rect origin (x, z); a 4-unit-wide rect gives scale 4 × 100 / 16 =
		// 25.
		trainingTarget.transform.position = new Vector3(ball.targetRect.x, trainingTarget.transform.position.y, ball.targetRect.y);
		// A stage beyond the drill's last, such as 5 for accuracy, matches no branch, so the
		// previous rect stays; SetNextTrainingTarget hides the target in that case.
		trainingTarget.scale = new Vector3(ball.targetRect.width * 100f / 16f, ball.targetRect.height * 100f / 16f);
	}

	/// <summary>
	/// Moves to the next stage, showing the new count at once, setting the target after 1 s and
	/// continuing after 0.5 s more. On the last stage it records the drill, raises the stat by one
	/// and saves; otherwise it starts the next ball for the drill type.
	/// </summary>
	public IEnumerator SetNextTrainingTarget() {
		trainingStage++;
		txtTrainingProgress.text = "" + trainingStage + "/" + maxTrainingStage;
		yield return new WaitForSeconds(1f);
		SetTrainingTarget(CommonScript.i.trainingType, trainingStage);
		yield return new WaitForSeconds(0.5f);
		// Example: accuracy ends when the fifth success makes the stage 5 of 5.
		if (trainingStage >= maxTrainingStage) {
			CommonScript.i.AddStatistic("TRAININGS_COMPLETED");
			if (CommonScript.i.trainingType == 0) {
				CommonScript.i.AddStatistic("ACCURACY_TRAININGS_COMPLETED");
			}
			if (CommonScript.i.trainingType == 1) {
				CommonScript.i.AddStatistic("POWER_TRAININGS_COMPLETED");
			}
			if (CommonScript.i.trainingType == 2) {
				CommonScript.i.AddStatistic("ENDURANCE_TRAININGS_COMPLETED");
			}
			if (CommonScript.i.trainingType == 3) {
				CommonScript.i.AddStatistic("SPEED_TRAININGS_COMPLETED");
			}
			txtTrainingCompletedStat.text = LocalizationManager.i.GetText(CommonScript.i.TRAINING_PREFIX[CommonScript.i.trainingType]);
			trainingCompleted.SetActive(true);
			// Raising the stat changes which layout SetTrainingTarget uses the next time this
			// drill is played.
			CommonScript.i.player.stats[CommonScript.i.trainingType]++;
			CommonScript.i.SavePlayerProfile();
			trainingTarget.gameObject.SetActive(false);
		} else {
			// Power restarts with the user serving; the other drills launch a machine ball toward
			// the user's baseline.
			if (CommonScript.i.trainingType == 1) {
				//power
				PreparePlayersForServe();
			} else if (CommonScript.i.trainingType == 3) {
				//speed
				speedSide = -speedSide;
				// speedSide was flipped just before this, so consecutive speed balls land on
				// opposite sides.
				ball.PlaceBall(machineBallSpawn);
				// The ball heads for 2 units in front of baseLine1, moved sideways by 0.8 of the
				// left side line's x; with leftSideLine.x −4 this is +3.2 when speedSide is 1 and
				// −3.2 when it is −1.
				ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f + Vector3.left * leftSideLine.x * 0.8f * speedSide, 2f, BallType.FOREHAND, ball.targetRect);
				ball.simulateBall = true;
				player.canPlay = true;
				player.playerState = Player.STATE_RECEIVING_RETURN;
			} else {
				//endurance or accuracy
				ball.PlaceBall(machineBallSpawn);
				ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f, 2f, BallType.FOREHAND, ball.targetRect);
				ball.simulateBall = true;
				player.canPlay = true;
				player.playerState = Player.STATE_RECEIVING_RETURN;
			}
		}
	}

	/// <summary>
	/// Relaunches the machine ball after 0.75 s for the accuracy, endurance and speed drills; other
	/// drill types do nothing here.
	/// </summary>
	public IEnumerator RetryTrainingTarget() {
		if (CommonScript.i.trainingType == 0) {
			//accuracy
			yield return new WaitForSeconds(0.75f);
			Debug.Log("setting ball to machine");
			ball.PlaceBall(machineBallSpawn);
			ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f, 2f, BallType.FOREHAND, ball.targetRect);
			ball.simulateBall = true;
			player.canPlay = true;
			player.playerState = Player.STATE_RECEIVING_RETURN;
		} else if (CommonScript.i.trainingType == 2) {
			//endurance
			yield return new WaitForSeconds(0.75f);
			ball.PlaceBall(machineBallSpawn);
			// Endurance balls land at a random x between 0.8 of each side line's x, 2 units in
			// front of baseLine1.
			ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f + Vector3.left * UnityEngine.Random.Range(leftSideLine.x * 0.8f, rightSideLine.x * 0.8f), 2f, BallType.FOREHAND, ball.targetRect);
			ball.simulateBall = true;
			player.canPlay = true;
			player.playerState = Player.STATE_RECEIVING_RETURN;
		} else if (CommonScript.i.trainingType == 3) {
			//speed
			yield return new WaitForSeconds(0.75f);
			ball.PlaceBall(machineBallSpawn);
			// Speed balls stay on the current speedSide at a random 0 to 0.8 of the side offset.
			ball.SetTarget(machineBallSpawn.position, baseLine1 + Vector3.forward * 2f + Vector3.left * leftSideLine.x * UnityEngine.Random.Range(0f, 0.8f) * speedSide, 2f, BallType.FOREHAND, ball.targetRect);
			ball.simulateBall = true;
			player.canPlay = true;
			player.playerState = Player.STATE_RECEIVING_RETURN;
		}
	}

	/// <summary>
	/// Leaves the drill through the same fade-and-teardown path as LoadMenu.
	/// </summary>
	public void FinishTraining() {
		StartCoroutine(LoadMenu());
	}

	/// <summary>
	/// clip must be one of the SND_ constants.
	/// </summary>
	public void PlayRefereeSounds(int clip) {
		CommonScript.i.playSound(refereeVoice[clip], 1f);
	}
	/// <summary>
	/// Only sets the target volume; Update fades toward it. Training and disabled sounds force it
	/// to 0.
	/// </summary>
	public void SetCrowdVolume(float value) {
		if (CommonScript.i.training) {
			value = 0f;
		}
		crowdVolume = value;
		if (CommonScript.sounds == false) {
			crowdVolume = 0f;
		}
	}
	/// <summary>
	/// Ends the match as a loss and shows the result.
	/// </summary>
	public void TestLost() {
		EndMatch(false);
		result.ShowResult(false);
	}
	public void TestWin() {
		EndMatch(true);
		result.ShowResult(true);
	}
	/// <summary>
	/// Sets the cup's round to 6 before a win, then ends the match.
	/// </summary>
	public void TestWinFull() {
		CommonScript.i.cupData[CommonScript.i.activeCup].PlayStatus = 6;
		EndMatch(true);
		result.ShowResult(true);
	}
	/// <summary>
	/// Silences the crowd at once, with no fade, by setting both the live volume and its target to
	/// 0.
	/// </summary>
	public void StopSounds() {
		ambientCrowd.volume = 0f;
		crowdVolume = 0f;
	}
}
