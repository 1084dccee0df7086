/*
 * Keeps the game's lasting state in one object that survives scene loads and is reached through
 * the static field i: sound switches, the player's profile, money, racket parts, cup progress,
 * clothing and the texture painted from it. Awake builds the fixed tables first and then fills
 * them from PlayerPrefs. Start localizes item names and opens the first menu. Each Save method
 * writes its group under the same keys its Load counterpart reads, so a key renamed in one must be
 * renamed in the other. Every scene load refreshes the menu and game controller references.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CommonScript : MonoBehaviour {
	public static CommonScript i;

	/// <summary>
	/// These are static, so other scripts can check them without the instance. Awake overwrites
	/// both with the stored setting, which defaults to on.
	/// </summary>
	public static bool music = true;
	public static bool sounds = true;

	public const int GAME_CAREER = 0;
	public const int GAME_QUICK = 1;
	public const int GAME_TRAINING = 2;

	/// <summary>
	/// START_MONEY is the balance used when no playerMoney key exists. The texture is TEXTURE_SIZE
	/// pixels square, and each cloth part fills a band PART_HEIGHT rows tall.
	/// </summary>
	const int START_MONEY = 1000;
	const int TEXTURE_SIZE = 64;
	const int PART_HEIGHT = 9;

	public GameObject[] courts;
	public AudioClip menuMusic;

	AudioSource musicSource;
	AudioSource soundSource;

	public MenuController menuController;
	public GameController gameController;

	public float width;
	public float aspectDiff;

	public int startMode;
	public int language;
	/// <summary>
	/// Indexed by the language number. LocalizationManager.GetText maps the prefix to a translation
	/// field, so this order fixes what each stored language number means.
	/// </summary>
	public string[] LANG_PREFIX = { "en", "de", "es", "fr", "it", "pt" };

	public PlayerData player;
	public List<PlayerData> uniquePlayers;
	public int playerMoney;

	public int gameType;
	public int difficulty;
	public int games = 1;
	public int sets = 1;
	public int enemyID;

	public bool training;
	public int trainingType;
	public int[] trainingCost = { 500, 1000, 2000, 4000, 8000 };
	public string[] TRAINING_PREFIX = { LString.ACCURACY, LString.POWER, LString.ENDURANCE, LString.SPEED };

	public CupData[] cupData;
	public int activeCup = -1;
	public int activeCourt;
	public string[] surfaceTitle = { LString.SURF_HARD, LString.SURF_GRASS, LString.SURF_CLAY, LString.SURF_HARD };

	/// <summary>
	/// Localization ids for the six item types of each racket part. SetLanguage turns them into the
	/// str arrays below, keeping the same index for each type.
	/// </summary>
	static readonly string[] FRAME_TYPE = { LString.BASIC, LString.LIGHT, LString.HEAVY, LString.PRECISION, LString.CARBON, LString.SMART };
	static readonly string[] GRIP_TYPE = { LString.BASIC, LString.SYNTHETIC, LString.LEATHER, LString.SLICK, LString.RIBBED, LString.WEIGHTED };
	static readonly string[] STRINGS_TYPE = { LString.BASIC, LString.DURABLE, LString.ELASTIC, LString.BRAIDED, LString.CYBER, LString.SONIC };
	static readonly string[] DAMPENER_TYPE = { LString.BASIC, LString.LIGHT, LString.SYNTHETIC, LString.ELASTIC, LString.CYBER, LString.SONIC };

	/// <summary>
	/// Each table gives the bonus of each of six item types (rows) to each of four stats (columns).
	/// GetRacketStat sums one entry from each of the four tables.
	/// </summary>
	static readonly int[,] FRAME_STAT = { { 0, 0, 0, 0 }, { 1, 0, 1, 4 }, { 0, 6, 1, 0 }, { 7, 1, 1, 1 }, { 4, 5, 4, 4 }, { 8, 8, 6, 6 } };
	static readonly int[,] GRIP_STAT = { { 0, 0, 0, 0 }, { 1, 1, 1, 1 }, { 3, 0, 2, 0 }, { 2, 0, 0, 4 }, { 4, 2, 3, 1 }, { 3, 6, 2, 2 } };
	static readonly int[,] STRINGS_STAT = { { 0, 0, 0, 0 }, { 0, 0, 4, 0 }, { 1, 4, 0, 0 }, { 4, 2, 1, 0 }, { 4, 5, 2, 2 }, { 6, 7, 3, 3 } };
	static readonly int[,] DAMPENER_STAT = { { 0, 0, 0, 0 }, { 0, 0, 0, 2 }, { 1, 0, 2, 0 }, { 2, 2, 1, 1 }, { 3, 3, 2, 2 }, { 4, 4, 3, 3 } };

	public string[] strFrameType;
	public string[] strGripType;
	public string[] strStringsType;
	public string[] strDampenerType;

	public int[] framePrice = { 0, 600, 1800, 3500, 7000, 14000 };
	public int[] gripPrice = { 0, 300, 900, 2000, 4000, 8000 };
	public int[] stringsPrice = { 0, 400, 1200, 2500, 5000, 10000 };
	public int[] dampenerPrice = { 0, 200, 700, 1500, 3000, 6000 };

	public int[] playerFrames = new int[6];
	public int[] playerGrips = new int[6];
	public int[] playerStrings = new int[6];
	public int[] playerDampeners = new int[6];

	public int frameSelected;
	public int gripSelected;
	public int stringsSelected;
	public int dampenerSelected;

	public CustomizeItem[] customizeData;
	/// <summary>
	/// One entry per customizeData item (14), because the save and load loops run over
	/// customizeData.Length.
	/// </summary>
	public int[] caps = new int[14];
	public int[] shirts = new int[14];
	public int[] shorts = new int[14];
	public int[] shoes = new int[14];

	public int capSelected;
	public int shirtSelected;
	public int shortsSelected;
	public int shoesSelected;

	public Color[] shirtColors = {
		Color.white,
		new Color(0.15f, 0.15f, 0.15f),
		new Color(0.85f, 0.15f, 0.15f),
		new Color(0.15f, 0.35f, 0.85f),
		new Color(0.2f, 0.7f, 0.3f),
		new Color(0.95f, 0.85f, 0.2f),
		new Color(0.95f, 0.55f, 0.15f),
		new Color(0.95f, 0.5f, 0.7f)
	};
	public Color[] skinColors = {
		new Color(0.98f, 0.84f, 0.74f),
		new Color(0.93f, 0.76f, 0.64f),
		new Color(0.82f, 0.62f, 0.47f),
		new Color(0.74f, 0.54f, 0.39f),
		new Color(0.9f, 0.74f, 0.58f),
		new Color(0.45f, 0.3f, 0.2f)
	};

	public Texture2D texture2d;
	/// <summary>
	/// Seven part colours, each painted into its own band of texture2d. Parts 0, 1, 3 and 4 come
	/// from the selected shirt, cap, shoes and shorts items, while parts 2, 5 and 6 are free
	/// colours stored as RGB.
	/// </summary>
	Color[] clothColor = new Color[7];

	void Awake () {
		i = this;
		// The object persists across scenes, so the sceneLoaded handler is how it finds each new
		// scene's controllers; OnDestroy unsubscribes it.
		DontDestroyOnLoad(gameObject);
		SceneManager.sceneLoaded += OnSceneLoaded;

		// width is the screen width in units of a view 768 units tall, e.g. 1920x1080 gives
		// 1365.3. aspectDiff is the aspect ratio divided by 16:9 and capped at 1, e.g. 0.75 on a
		// 4:3 screen.
		width = 768f * Screen.width / Screen.height;
		aspectDiff = Mathf.Min(1f, (Screen.width / (float)Screen.height) / (16f / 9f));

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();

		// The Init calls must run first, because LoadCupData writes into cupData and
		// LoadCustomizeData reads customizeData colours.
		InitPlayers();
		InitCups();
		InitCustomizeData();

		music = PlayerPrefs.GetInt("music", 1) == 1;
		sounds = PlayerPrefs.GetInt("sounds", 1) == 1;
		language = PlayerPrefs.GetInt("language");
		playerMoney = PlayerPrefs.GetInt("playerMoney", START_MONEY);
		// A missing activeCup key is stored as -1 (no cup) before it is read, so the key exists
		// from the first run on.
		if (!PlayerPrefs.HasKey("activeCup")) {
			PlayerPrefs.SetInt("activeCup", -1);
		}
		activeCup = PlayerPrefs.GetInt("activeCup");

		LoadPlayerProfile();
		LoadRacketData();
		LoadCupData();
		LoadCustomizeData();
	}

	void Start () {
		// SetLanguage reads LocalizationManager.i, which that script's Awake sets. The first
		// screen is profile creation until CharacterCreated has been stored as 1.
		SetLanguage(language);
		LoadMenu(GetBool("CharacterCreated") ? MenuController.MODE_MAIN_MENU : MenuController.MODE_CUSTOMIZE_PROFILE);
	}

	void OnDestroy () {
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	/// <summary>
	/// Both references are looked up anew on every load, so the controller of the scene not loaded
	/// becomes null. The menu receives the start mode that LoadMenu stored before loading.
	/// </summary>
	void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
		menuController = FindObjectOfType<MenuController>();
		gameController = FindObjectOfType<GameController>();
		if (menuController != null) {
			menuController.SetStartMode(startMode);
		}
	}

	void InitPlayers () {
		uniquePlayers = new List<PlayerData> {
			new PlayerData("Milan", "KOV", true, PlayerData.RACE_CAUCASIAN, 4200, new int[] { 5, 4, 5, 4 }),
			new PlayerData("Andre", "BEL", true, PlayerData.RACE_TAN, 3800, new int[] { 4, 5, 4, 4 }),
			new PlayerData("Lucas", "FER", true, PlayerData.RACE_HISPANIC, 3500, new int[] { 4, 4, 4, 4 }),
			new PlayerData("Kenji", "TAN", true, PlayerData.RACE_ASIAN, 3100, new int[] { 5, 2, 4, 5 }),
			new PlayerData("Marcus", "OKO", true, PlayerData.RACE_BLACK, 2800, new int[] { 3, 5, 3, 4 }),
			new PlayerData("Stefan", "HOL", true, PlayerData.RACE_CAUCASIAN2, 2400, new int[] { 3, 4, 3, 3 }),
			new PlayerData("Pablo", "RUI", true, PlayerData.RACE_HISPANIC, 2100, new int[] { 3, 3, 4, 2 }),
			new PlayerData("Ivan", "DRA", true, PlayerData.RACE_CAUCASIAN, 1800, new int[] { 2, 4, 2, 3 }),
			new PlayerData("Thomas", "LAN", true, PlayerData.RACE_CAUCASIAN2, 1500, new int[] { 3, 2, 2, 2 }),
			new PlayerData("Hiro", "SAT", true, PlayerData.RACE_ASIAN, 1200, new int[] { 2, 2, 3, 2 }),
			new PlayerData("Jamal", "ADE", true, PlayerData.RACE_BLACK, 900, new int[] { 1, 3, 2, 1 }),
			new PlayerData("Oliver", "BRO", true, PlayerData.RACE_TAN, 600, new int[] { 1, 1, 1, 2 })
		};
	}

	void InitCups () {
		cupData = new CupData[] {
			new CupData("CAPE TOWN", 0, 0, 200, 2000, 0, true, 0, true, 0, 0),
			new CupData("LISBON", 2, 0, 250, 2500, 0, true, 0, true, 0, 0),
			new CupData("DUBLIN", 1, 0, 300, 3000, 0, true, 0, true, 0, 0),
			new CupData("AUCKLAND", 3, 0, 350, 3500, 0, true, 0, true, 0, 0),
			new CupData("MONTREAL", 3, 1, 800, 6000, 0, true, 0, true, 0, 0),
			new CupData("BARCELONA", 2, 1, 900, 7000, 0, true, 0, true, 0, 0),
			new CupData("EASTBOURNE", 1, 1, 1000, 8000, 0, true, 0, true, 0, 0),
			new CupData("DUBAI", 0, 1, 1200, 9000, 0, true, 0, true, 0, 0),
			new CupData("TOKYO", 0, 2, 2000, 15000, 0, true, 0, true, 0, 0),
			new CupData("ROME", 2, 2, 2500, 18000, 0, true, 0, true, 0, 0),
			new CupData("HALLE", 1, 2, 3000, 21000, 0, true, 0, true, 0, 0),
			new CupData("CINCINNATI", 3, 2, 3500, 25000, 0, true, 0, true, 0, 0),
			new CupData("MELBOURNE", 0, 3, 5000, 50000, 0, true, 0, true, 0, 0),
			new CupData("PARIS", 2, 3, 6000, 60000, 0, true, 0, true, 0, 0),
			new CupData("LONDON", 1, 3, 7000, 70000, 0, true, 0, true, 0, 0),
			new CupData("NEW YORK", 3, 3, 8000, 80000, 0, true, 0, true, 0, 0)
		};
	}

	void InitCustomizeData () {
		customizeData = new CustomizeItem[] {
			new CustomizeItem(Color.white, 0, -1),
			new CustomizeItem(new Color(0.15f, 0.15f, 0.15f), 0, -1),
			new CustomizeItem(new Color(0.85f, 0.15f, 0.15f), 0, -1),
			new CustomizeItem(new Color(0.15f, 0.35f, 0.85f), 0, -1),
			new CustomizeItem(new Color(0.2f, 0.7f, 0.3f), 0, -1),
			new CustomizeItem(new Color(0.95f, 0.85f, 0.2f), 0, -1),
			new CustomizeItem(new Color(0.95f, 0.55f, 0.15f), 0, -1),
			new CustomizeItem(new Color(0.1f, 0.15f, 0.4f), 0, -1),
			new CustomizeItem(new Color(0.55f, 0.25f, 0.7f), 0, -1),
			new CustomizeItem(new Color(0.95f, 0.5f, 0.7f), 0, -1),
			new CustomizeItem(new Color(0.2f, 0.6f, 0.9f), 1, 12),
			new CustomizeItem(new Color(0.8f, 0.4f, 0.2f), 2, 13),
			new CustomizeItem(new Color(0.97f, 0.97f, 0.92f), 3, 14),
			new CustomizeItem(new Color(0.1f, 0.2f, 0.55f), 4, 15)
		};
		texture2d = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE);
	}

	/// <summary>
	/// Starts the menu music unless music is off or the source is already playing, so repeated
	/// calls do not restart it.
	/// </summary>
	public void playMusic () {
		if (!music || musicSource.isPlaying) {
			return;
		}
		musicSource.clip = menuMusic;
		musicSource.Play();
	}

	public void StopMusic () {
		musicSource.Stop();
	}

	public void playSound (AudioClip clip) {
		playSound(clip, 1f, 1f);
	}

	public void playSound (AudioClip clip, float volume) {
		playSound(clip, 1f, volume);
	}

	/// <summary>
	/// All sound overloads end here. The pitch is set on the shared source before the one-shot
	/// plays, and nothing plays while sounds is false.
	/// </summary>
	public void playSound (AudioClip clip, float pitch, float volume) {
		if (!sounds) {
			return;
		}
		soundSource.pitch = pitch;
		soundSource.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// A missing key reads as 0, so GetBool returns false until SaveBool has stored true.
	/// </summary>
	public bool GetBool (string key) {
		return PlayerPrefs.GetInt(key) == 1;
	}

	public void SaveBool (string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	/// <summary>
	/// Stores the DateTime.ToBinary value as text. LoadDateTime parses it back, and returns the
	/// current time when the key is missing.
	/// </summary>
	public void SaveDateTime (string key, DateTime date) {
		PlayerPrefs.SetString(key, date.ToBinary().ToString());
	}

	public DateTime LoadDateTime (string key) {
		if (!PlayerPrefs.HasKey(key)) {
			return DateTime.Now;
		}
		return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key)));
	}

	public void AddStatistic (string key) {
		AddStatistic(key, 1);
	}

	/// <summary>
	/// Adds to a counter kept in PlayerPrefs; a missing key starts from 0.
	/// </summary>
	void AddStatistic (string key, int value) {
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + value);
	}

	/// <summary>
	/// Both methods update the balance, persist it and add the amount to a running total.
	/// </summary>
	public void EarnMoney (int money) {
		playerMoney += money;
		PlayerPrefs.SetInt("playerMoney", playerMoney);
		AddStatistic("TOTAL_MONEY_EARNED", money);
	}

	public void SpentMoney (int money) {
		playerMoney -= money;
		PlayerPrefs.SetInt("playerMoney", playerMoney);
		AddStatistic("TOTAL_MONEY_SPENT", money);
	}

	/// <summary>
	/// The # pattern with commas groups digits by the culture's group sizes and prints nothing for
	/// zero, hence the special case. Both ',' and '.' become spaces, so every culture shows 14000
	/// as "14 000".
	/// </summary>
	public string GetMoneyString (int _value) {
		if (_value == 0) return "0";
		return string.Format("{0:##,#####,####}", _value).Replace(",", " ").Replace(".", " ");
	}

	/// <summary>
	/// Writes one stat key per stats entry; LoadPlayerProfile reads back stat0 to stat3.
	/// </summary>
	public void SavePlayerProfile () {
		PlayerPrefs.SetString("forename", player.forename);
		PlayerPrefs.SetString("surename", player.surename);
		PlayerPrefs.SetInt("race", player.race);
		PlayerPrefs.SetInt("points", player.points);
		for (int n = 0; n < player.stats.Length; n++) {
			PlayerPrefs.SetInt("stat" + n, player.stats[n]);
		}
	}

	void LoadPlayerProfile () {
		int[] stats = new int[4];
		for (int n = 0; n < stats.Length; n++) {
			stats[n] = PlayerPrefs.GetInt("stat" + n);
		}
		// With no saved profile, the name defaults to Player ONE and race, points and stats
		// default to 0. This passes false where the roster players in InitPlayers pass true.
		player = new PlayerData(PlayerPrefs.GetString("forename", "Player"), PlayerPrefs.GetString("surename", "ONE"), false, PlayerPrefs.GetInt("race"), PlayerPrefs.GetInt("points"), stats);
	}

	public void SaveRacketData () {
		for (int n = 0; n < 6; n++) {
			PlayerPrefs.SetInt("frame" + n, playerFrames[n]);
			PlayerPrefs.SetInt("grip" + n, playerGrips[n]);
			PlayerPrefs.SetInt("strings" + n, playerStrings[n]);
			PlayerPrefs.SetInt("dampener" + n, playerDampeners[n]);
		}
		PlayerPrefs.SetInt("frameSelected", frameSelected);
		PlayerPrefs.SetInt("gripSelected", gripSelected);
		PlayerPrefs.SetInt("stringsSelected", stringsSelected);
		PlayerPrefs.SetInt("dampenerSelected", dampenerSelected);
	}

	void LoadRacketData () {
		for (int n = 0; n < 6; n++) {
			// When no key exists, type 0 of each part defaults to 2 and the other types to 0. The
			// selected types default to 0.
			playerFrames[n] = PlayerPrefs.GetInt("frame" + n, n == 0 ? 2 : 0);
			playerGrips[n] = PlayerPrefs.GetInt("grip" + n, n == 0 ? 2 : 0);
			playerStrings[n] = PlayerPrefs.GetInt("strings" + n, n == 0 ? 2 : 0);
			playerDampeners[n] = PlayerPrefs.GetInt("dampener" + n, n == 0 ? 2 : 0);
		}
		frameSelected = PlayerPrefs.GetInt("frameSelected");
		gripSelected = PlayerPrefs.GetInt("gripSelected");
		stringsSelected = PlayerPrefs.GetInt("stringsSelected");
		dampenerSelected = PlayerPrefs.GetInt("dampenerSelected");
	}

	/// <summary>
	/// stat is a column from 0 to 3 and each part a row from 0 to 5. For example, stat 1 with frame
	/// 2, grip 5, strings 4 and dampener 3 gives 6 + 6 + 5 + 2 = 19.
	/// </summary>
	public int GetRacketStat (int stat, int frame, int grip, int strings, int dampener) {
		return FRAME_STAT[frame, stat] + GRIP_STAT[grip, stat] + STRINGS_STAT[strings, stat] + DAMPENER_STAT[dampener, stat];
	}

	public int GetRacketStat (int stat) {
		return GetRacketStat(stat, frameSelected, gripSelected, stringsSelected, dampenerSelected);
	}

	public void SaveCupData () {
		for (int n = 0; n < cupData.Length; n++) {
			PlayerPrefs.SetInt("cup" + n + "_playStatus", cupData[n].PlayStatus);
			SaveBool("cup" + n + "_locked", cupData[n].Locked);
			PlayerPrefs.SetInt("cup" + n + "_completition", cupData[n].Completition);
			SaveBool("cup" + n + "_winStreak", cupData[n].WinStreak);
			PlayerPrefs.SetInt("cup" + n + "_matchWin", cupData[n].MatchWin);
			PlayerPrefs.SetInt("cup" + n + "_matchLost", cupData[n].MatchLost);
		}
	}

	void LoadCupData () {
		for (int n = 0; n < cupData.Length; n++) {
			cupData[n].PlayStatus = PlayerPrefs.GetInt("cup" + n + "_playStatus");
			// Locked and WinStreak default to true when missing, while the status, completion and
			// match counts default to 0. SaveCupData writes the two bools as 1 or 0 through
			// SaveBool.
			cupData[n].Locked = PlayerPrefs.GetInt("cup" + n + "_locked", 1) == 1;
			cupData[n].Completition = PlayerPrefs.GetInt("cup" + n + "_completition");
			cupData[n].WinStreak = PlayerPrefs.GetInt("cup" + n + "_winStreak", 1) == 1;
			cupData[n].MatchWin = PlayerPrefs.GetInt("cup" + n + "_matchWin");
			cupData[n].MatchLost = PlayerPrefs.GetInt("cup" + n + "_matchLost");
		}
	}

	/// <summary>
	/// Checks cups 0, 4 and 8, the first of each group of four, and returns the first group whose
	/// lead cup is locked. Returns -1 when all three are open; cups 12 to 15 are not checked.
	/// </summary>
	public int GetLockedCupTier () {
		for (int tier = 0; tier < 3; tier++) {
			if (cupData[tier * 4].Locked) {
				return tier;
			}
		}
		return -1;
	}

	/// <summary>
	/// Draws 5 distinct opponents for cups 0 to 11 and 6 from cup 12 on, storing them in rosterID0
	/// onward. This needs at least that many uniquePlayers and a valid activeCup.
	/// Result.BookCareerMatch ends the cup after the same number of wins.
	/// </summary>
	public void CreateRandomRoster () {
		int rounds = activeCup < 12 ? 5 : 6;
		List<int> free = new List<int>();
		for (int n = 0; n < uniquePlayers.Count; n++) {
			free.Add(n);
		}
		for (int round = 0; round < rounds; round++) {
			// Random.Range with int bounds excludes the upper bound, so pick is a valid index into
			// free. Removing the pick prevents repeats.
			int pick = UnityEngine.Random.Range(0, free.Count);
			PlayerPrefs.SetInt("rosterID" + round, free[pick]);
			free.RemoveAt(pick);
		}
		cupData[activeCup].PlayStatus = 0;
		cupData[activeCup].WinStreak = true;
		SaveCupData();
	}

	/// <summary>
	/// Item ownership and selections are saved by index. Only parts 2, 5 and 6 need their colour
	/// stored, because the others follow the selected items.
	/// </summary>
	public void SaveCustomizeData () {
		for (int n = 0; n < customizeData.Length; n++) {
			PlayerPrefs.SetInt("cap" + n, caps[n]);
			PlayerPrefs.SetInt("shirt" + n, shirts[n]);
			PlayerPrefs.SetInt("shorts" + n, shorts[n]);
			PlayerPrefs.SetInt("shoes" + n, shoes[n]);
		}
		PlayerPrefs.SetInt("capSelected", capSelected);
		PlayerPrefs.SetInt("shirtSelected", shirtSelected);
		PlayerPrefs.SetInt("shortsSelected", shortsSelected);
		PlayerPrefs.SetInt("shoesSelected", shoesSelected);
		SaveColor(2);
		SaveColor(5);
		SaveColor(6);
	}

	void LoadCustomizeData () {
		for (int n = 0; n < customizeData.Length; n++) {
			// Item 0 of each kind defaults to 1 and the others to 0; selections default to item 0.
			caps[n] = PlayerPrefs.GetInt("cap" + n, n == 0 ? 1 : 0);
			shirts[n] = PlayerPrefs.GetInt("shirt" + n, n == 0 ? 1 : 0);
			shorts[n] = PlayerPrefs.GetInt("shorts" + n, n == 0 ? 1 : 0);
			shoes[n] = PlayerPrefs.GetInt("shoes" + n, n == 0 ? 1 : 0);
		}
		capSelected = PlayerPrefs.GetInt("capSelected");
		shirtSelected = PlayerPrefs.GetInt("shirtSelected");
		shortsSelected = PlayerPrefs.GetInt("shortsSelected");
		shoesSelected = PlayerPrefs.GetInt("shoesSelected");

		// Each selected index must be below 14 to index customizeData. All parts are then painted
		// into the texture in one pass.
		clothColor[0] = customizeData[shirtSelected].color;
		clothColor[1] = customizeData[capSelected].color;
		clothColor[2] = LoadColor(2, shirtColors[0]);
		clothColor[3] = customizeData[shoesSelected].color;
		clothColor[4] = customizeData[shortsSelected].color;
		clothColor[5] = LoadColor(5, shirtColors[0]);
		clothColor[6] = LoadColor(6, skinColors[0]);
		UpdatePlayerTexture();
	}

	void SaveColor (int part) {
		PlayerPrefs.SetFloat("color" + part + "_r", clothColor[part].r);
		PlayerPrefs.SetFloat("color" + part + "_g", clothColor[part].g);
		PlayerPrefs.SetFloat("color" + part + "_b", clothColor[part].b);
	}

	/// <summary>
	/// Only the red key decides whether a colour is stored. Once it exists, missing green or blue
	/// keys read as 0.
	/// </summary>
	Color LoadColor (int part, Color color) {
		if (!PlayerPrefs.HasKey("color" + part + "_r")) {
			return color;
		}
		return new Color(PlayerPrefs.GetFloat("color" + part + "_r"), PlayerPrefs.GetFloat("color" + part + "_g"), PlayerPrefs.GetFloat("color" + part + "_b"));
	}

	/// <summary>
	/// This overload paints an item's colour without SaveColor. The Color overload below also
	/// stores the part's RGB.
	/// </summary>
	public void SetClothColor (int part, CustomizeItem item) {
		clothColor[part] = item.color;
		PaintPart(part);
		texture2d.Apply();
	}

	public void SetClothColor (int part, Color color) {
		clothColor[part] = color;
		PaintPart(part);
		texture2d.Apply();
		SaveColor(part);
	}

	/// <summary>
	/// Part p fills rows 9p to 9p+8 across the full width, so the seven parts cover rows 0 to 62.
	/// Callers run Apply afterwards to upload the pixels.
	/// </summary>
	void PaintPart (int part) {
		for (int y = part * PART_HEIGHT; y < (part + 1) * PART_HEIGHT; y++) {
			for (int x = 0; x < TEXTURE_SIZE; x++) {
				texture2d.SetPixel(x, y, clothColor[part]);
			}
		}
	}

	public void UpdatePlayerTexture () {
		for (int part = 0; part < clothColor.Length; part++) {
			PaintPart(part);
		}
		texture2d.Apply();
	}

	/// <summary>
	/// Rebuilds the localized item-name arrays. Start calls it with the stored language, and it
	/// must be called again after a language change for the names to follow.
	/// </summary>
	public void SetLanguage (int _language) {
		language = _language;
		strFrameType = GetTexts(FRAME_TYPE);
		strGripType = GetTexts(GRIP_TYPE);
		strStringsType = GetTexts(STRINGS_TYPE);
		strDampenerType = GetTexts(DAMPENER_TYPE);
	}

	string[] GetTexts (string[] ids) {
		string[] texts = new string[ids.Length];
		for (int n = 0; n < ids.Length; n++) {
			texts[n] = LocalizationManager.i.GetText(ids[n]);
		}
		return texts;
	}

	/// <summary>
	/// Each call returns a new instance of the court prefab at index id.
	/// </summary>
	public GameObject LoadCourt (int id) {
		return Instantiate(courts[id]);
	}

	/// <summary>
	/// startMode is stored before loading, because OnSceneLoaded passes it to the new menu.
	/// </summary>
	public void LoadMenu (int _startMode) {
		startMode = _startMode;
		SceneManager.LoadScene("Menu");
	}

	public void LoadGame () {
		SceneManager.LoadScene("Game");
	}

	public void RetryGame () {
		SceneManager.LoadScene("Game");
	}
}
