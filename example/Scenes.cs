// The scenes, built at run time as the objects the game's scripts look up or are wired to: blank art, empty clips.
using System;
using UnityEngine;
using Cinemachine;
using com.ootii.Actors.AnimationControllers;

namespace Example
{
	/// <summary>
	/// Builds each scene at run time as a tree of plain objects. A Build method makes an inactive
	/// root, adds the scripts and fills their public fields with the children created for them,
	/// then switches the root on, so the scripts start only once every reference they hold is set.
	/// Objects under the inactive prefabs holder are handed to scripts as templates; panels made
	/// with Hidden or Panel wait inactive until the game shows them.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Four colours, handed as the same array to every colour field set here, on the cups and
		/// on the game's score and message fields; four matches the four courts and the four court
		/// bounds.
		/// </summary>
		static readonly Color[] courtColors = { new Color(0.2f, 0.4f, 0.8f), new Color(0.3f, 0.6f, 0.3f), new Color(0.8f, 0.4f, 0.2f), new Color(0.4f, 0.3f, 0.7f) };
		/// <summary>
		/// Handed unchanged to DailyReward.rewardValue; how its 21 entries are read, negative ones
		/// included, is up to DailyReward.
		/// </summary>
		static readonly int[] rewardValues = { 100, 150, 200, 250, 300, 400, -1, 500, 550, 600, 650, 700, 800, -2, 900, 1000, 1100, 1200, 1300, 1400, 2000 };
		/// <summary>
		/// Six prizes, so LuckyWheel splits a turn into sixths: prize index 3 lands at 3 * 360 / 6
		/// = 180 degrees past the whole rounds.
		/// </summary>
		static readonly int[] wheelPrizes = { 100, 250, 500, 1000, 2000, 5000 };

		/// <summary>
		/// Builds the boot object, which GameHost.Boot makes right after registering the Menu and
		/// Game builders; those builders read CommonScript.i, so they depend on this object.
		/// </summary>
		public static void BuildBoot () {
			GameObject boot = new GameObject("CommonScript");
			// Kept inactive until the courts and music are assigned at the end.
			boot.SetActive(false);
			CommonScript common = boot.AddComponent<CommonScript>();
			boot.AddComponent<LocalizationManager>();
			Transform prefabs = Holder(boot.transform);
			common.courts = new GameObject[4];
			// The four courts go under the inactive holder, so they stay templates and none of
			// their scripts runs.
			for (int i = 0; i < 4; i++) common.courts[i] = Court(i, prefabs);
			common.menuMusic = Clip("menu_music");
			boot.SetActive(true);
		}

		/// <summary>
		/// One court template: a speed meter of three digits, each with ten sprite children named 0
		/// to 9 in that order, and a CourtController whose speedMeter array holds that single
		/// meter.
		/// </summary>
		static GameObject Court (int id, Transform parent) {
			GameObject court = Make("court_" + id, parent);
			SpeedMeter meter = Add<SpeedMeter>("speedMeter", court.transform);
			for (int d = 0; d < 3; d++) {
				Transform digit = Make("digit" + d, meter.transform).transform;
				for (int n = 0; n < 10; n++) Add<tk2dSprite>("" + n, digit);
			}
			court.AddComponent<CourtController>().speedMeter = new SpeedMeter[] { meter };
			return court;
		}

		/// <summary>
		/// Builds the Menu scene registered by GameHost.Boot. One MenuController sits on the root;
		/// the main buttons and the player info are shown at once. Every other panel (career, quick
		/// play, customizing, training, shop, wheel, settings, statistics, daily reward, rating) is
		/// created hidden for the controller to open.
		/// </summary>
		public static void BuildMenu () {
			GameObject root = Make("Menu", null);
			root.SetActive(false);
			Transform r = root.transform;
			Transform prefabs = Holder(r);
			MenuController menu = root.AddComponent<MenuController>();

			menu.menuBtns = Make("menuBtns", r).transform;
			// Each main button is only a localized label whose object name is its string id.
			foreach (string id in new string[] { "CAREER", "QUICK_PLAY", "TRAINING", "SHOP", "CUSTOMIZE", "LUCKY_WHEEL", "SETTINGS", "STATISTICS" }) Label(id, menu.menuBtns);
			menu.kitt = Add<tk2dSprite>("kitt", r);
			menu.foreground = Alpha("foreground", r);
			menu.objPlayerInfo = Make("playerInfo", r);
			Transform info = menu.objPlayerInfo.transform;
			menu.txtForename = Text("txtForename", info);
			menu.txtSurename = Text("txtSurename", info);
			Label("POINTS", info);
			menu.txtPoints = Text("txtPoints", info);
			Label("RANK", info);
			menu.txtPosition = Text("txtPosition", info);
			menu.txtPlayerMoney = Text("txtPlayerMoney", info);
			menu.sprSeparator1 = Add<tk2dSprite>("separator1", info);
			menu.sprSeparator2 = Add<tk2dSprite>("separator2", info);
			// The back button and the no-money notice start hidden.
			menu.btnBack = Hidden("btnBack", r).transform;
			menu.objNoMoney = Hidden("noMoney", r);
			Label("NO_ENOUGH_MONEY", menu.objNoMoney.transform);

			menu.careerBtns = Hidden("careerBtns", r).transform;
			Transform slams = Make("slam_buttons", menu.careerBtns).transform;
			// The four slam cups are live objects built with slam true; the single non-slam cup is
			// made under the holder and handed over as prefabCup.
			for (int i = 0; i < 4; i++) Cup("slam" + i, slams, true);
			menu.prefabCup = Cup("cup", prefabs, false).gameObject;
			menu.careerLockBanner = Alpha("lockBanner", menu.careerBtns);
			menu.txtCareerLockBanner = Text("txtLockBanner", menu.careerLockBanner.transform);
			menu.careerScroll = Hidden("careerScroll", r).transform;
			Add<tk2dSprite>("1", menu.careerScroll);
			Add<tk2dSprite>("2", menu.careerScroll);
			menu.careerNext = Hidden("careerNext", r).transform;
			menu.careerPrevious = Hidden("careerPrevious", r).transform;
			menu.careerRoster = Roster(r, prefabs);

			menu.QuickPlay = Hidden("quickPlay", r).transform;
			// QuickMatch sits on the quick play panel itself, so it stays off until that panel is
			// shown.
			QuickMatch quick = menu.QuickPlay.gameObject.AddComponent<QuickMatch>();
			Label("DIFFICULTY", menu.QuickPlay);
			quick.txtDifficulty = Text("txtDifficulty", menu.QuickPlay);
			Label("CHOOSE_OPPONENT", menu.QuickPlay);
			quick.sprOpponent = Add<tk2dSprite>("sprOpponent", menu.QuickPlay);
			quick.txtForename = Text("txtForename", menu.QuickPlay);
			quick.txtSurename = Text("txtSurename", menu.QuickPlay);
			Label("SURFACE", menu.QuickPlay);
			quick.txtSurface = Text("txtSurface", menu.QuickPlay);

			// Each of these helpers returns a panel that is already hidden and has its script in
			// place.
			menu.Customization = Customization(r);
			menu.customizeCharacter = Character(r);
			menu.training = TrainingPanel(r);
			menu.shop = ShopPanel(r);

			menu.luckyWheel = Hidden("luckyWheel", r).transform;
			// The wheel script sits on its hidden panel with the six-entry prize table; txtPrize
			// is a plain text the script fills, not a localized label.
			LuckyWheel wheel = menu.luckyWheel.gameObject.AddComponent<LuckyWheel>();
			wheel.wheel = Make("wheel", menu.luckyWheel).transform;
			wheel.txtPrize = Text("txtPrize", menu.luckyWheel);
			wheel.prizes = wheelPrizes;
			Label("SPIN", menu.luckyWheel);
			menu.luckyWheelTitle = Hidden("luckyWheelTitle", r).transform;
			Label("LUCKY_WHEEL", menu.luckyWheelTitle);
			// The wheel's menu button hangs under the main buttons and starts active.
			menu.luckyWheelBtn = Make("luckyWheelBtn", menu.menuBtns).transform;

			menu.settings = Hidden("settings", r).transform;
			foreach (string id in new string[] { "SETTINGS", "MENU_MUSIC_SETTINGS", "SOUNDS_SETTINGS", "LANGUAGE_SETTINGS", "PLAYER_EDIT", "CREDITS", "INSTRUCTIONS" }) Label(id, menu.settings);
			// The music and sound toggles are bare toggle buttons with no children built for them.
			menu.btnMusic = Add<tk2dUIToggleButton>("btnMusic", menu.settings);
			menu.btnSounds = Add<tk2dUIToggleButton>("btnSounds", menu.settings);
			menu.langIcon = Add<tk2dSprite>("langIcon", menu.settings);
			menu.credits = Hidden("credits", r).transform;
			Label("ABOUT_US", menu.credits);
			menu.instructions = Hidden("instructions", r).transform;
			Label("INST_TXT", menu.instructions);

			menu.leaderboards = Hidden("leaderboards", r).transform;
			Label("STATISTICS", menu.leaderboards);
			Statistics statistics = menu.leaderboards.gameObject.AddComponent<Statistics>();
			statistics.content = Make("content", menu.leaderboards).transform;
			// The row template lives under the holder and is handed to Statistics as itemPrefab.
			statistics.itemPrefab = StatisticRow(prefabs);

			menu.dailyReward = Hidden("dailyReward", r).transform;
			DailyReward reward = menu.dailyReward.gameObject.AddComponent<DailyReward>();
			reward.rewardValue = rewardValues;
			// The daily reward day is a template under the holder, with its claimed, unclaimed and
			// day children all active; only unclaimed carries the localized CLAIM label.
			DailyRewardItem item = Add<DailyRewardItem>("rewardDay", prefabs);
			item.txtDay = Text("txtDay", item.transform);
			item.txtValue = Text("txtValue", item.transform);
			item.claimed = Make("claimed", item.transform);
			item.unclaimed = Make("unclaimed", item.transform);
			Label("CLAIM", item.unclaimed.transform);
			item.day = Make("day", item.transform);
			reward.rewardPrefab = item.gameObject;

			menu.rateUs = Hidden("rateUs", r).transform;
			// RateUs gets its store address as a fixed string.
			menu.rateUs.gameObject.AddComponent<RateUs>().storeURL = "market://details?id=com.careershootout";
			Label("RATE_US_TXT", menu.rateUs);
			Label("RATE", menu.rateUs);
			// Switching the root on last lets every script find the whole menu tree already built.
			root.SetActive(true);
		}

		/// <summary>
		/// Builds one career cup; slam and prefab cups differ only in their lock parts. Both kinds
		/// share the one courtColors array for text and corner colours, and each gets an Animation
		/// component with no clips added here. Entry and prize captions are localized labels; their
		/// values are plain texts.
		/// </summary>
		static ScriptCup Cup (string name, Transform parent, bool slam) {
			ScriptCup cup = Add<ScriptCup>(name, parent);
			Transform t = cup.transform;
			cup.slam = slam;
			cup.textColor = courtColors;
			cup.cornerColor = courtColors;
			cup.txtTitle = Text("txtTitle", t);
			cup.txtSurface = Text("txtSurface", t);
			cup.txtEntry = Label("ENTRY", t);
			cup.txtEntryValue = Text("txtEntryValue", t);
			cup.txtPrize = Label("PRIZE", t);
			cup.txtPrizeValue = Text("txtPrizeValue", t);
			cup.sprBg = Add<tk2dSlicedSprite>("bg", t);
			cup.sprCorner = Add<tk2dSprite>("corner", t);
			cup.sprIcon = Add<tk2dSprite>("icon", t);
			cup.clippedBg = Add<tk2dClippedSprite>("clippedBg", t);
			cup.gameObject.AddComponent<Animation>();
			// A slam cup locks behind one alpha-controlled group that holds its icon and its lock
			// text.
			if (slam) {
				tk2dAlphaControl locked = Alpha("locked", t);
				Alpha("locked_icon", locked.transform);
				cup.txtLocked = Text("txtLocked", locked.transform);
			} else {
				// A prefab cup puts each lock sprite on the same object as its alpha control, and
				// keeps its finished icon and gold frame hidden.
				cup.sprLockedFg = Alpha("lockedFg", t).gameObject.AddComponent<tk2dSprite>();
				cup.sprLockedIcon = Alpha("lockedIcon", t).gameObject.AddComponent<tk2dSprite>();
				Panel<tk2dSprite>("cupIconFinished", t);
				Hidden("goldFrame", t);
			}
			return cup;
		}

		/// <summary>
		/// The career roster panel, built hidden, with RosterIntro beside CareerRoster so the intro
		/// steps run each time the panel is shown; the player badge is a template under the holder,
		/// handed over through roster.playerBadgePrefab.
		/// </summary>
		static Transform Roster (Transform r, Transform prefabs) {
			CareerRoster roster = Panel<CareerRoster>("careerRoster", r);
			roster.gameObject.AddComponent<RosterIntro>();
			Transform t = roster.transform;
			Make("scroll", t);
			roster.alphaTitle = Alpha("txtTitle", t);
			// The title's alpha object also carries a text mesh, with the location text as its
			// child.
			roster.alphaTitle.gameObject.AddComponent<tk2dTextMesh>();
			Text("txtLocation", roster.alphaTitle.transform);
			roster.alphaButtons = Alpha("buttons", t);
			Label("PLAY", roster.alphaButtons.transform);
			roster.alphaWhiteBg = Alpha("whiteBg", t);
			roster.alphaBtnNext = Alpha("btnNext", t);
			roster.alphaBtnPrev = Alpha("btnPrev", t);
			roster.txtGoal = Text("txtGoal", t);
			PlayerBadge badge = Add<PlayerBadge>("playerBadge", prefabs);
			badge.sprPlayer = Add<tk2dSprite>("picture", badge.transform);
			badge.txtForename = Text("txtForename", badge.transform);
			badge.txtSurename = Text("txtSurename", badge.transform);
			badge.mask = Hidden("mask", badge.transform).transform;
			roster.playerBadgePrefab = badge.gameObject;
			return t;
		}

		/// <summary>
		/// The customizing panel: a player object with one lod0 renderer child, four buttons each
		/// with a text child, and four slam outfit buttons.
		/// </summary>
		static Transform Customization (Transform r) {
			Customize customize = Panel<Customize>("customization", r);
			Transform t = customize.transform;
			Transform player = Make("player", t).transform;
			Add<MeshRenderer>("lod0", player);
			customize.sprBtn = new tk2dSlicedSprite[4];
			customize.txtBtn = new tk2dTextMesh[4];
			for (int i = 0; i < 4; i++) {
				customize.sprBtn[i] = Add<tk2dSlicedSprite>("btn" + i, t);
				customize.txtBtn[i] = Text("txtBtn" + i, customize.sprBtn[i].transform);
			}
			Label("SLAM_KITS", t);
			customize.slamButton = new SlamOutfitButton[4];
			for (int i = 0; i < 4; i++) {
				SlamOutfitButton button = Add<SlamOutfitButton>("slamButton" + i, t);
				// slamID runs 12, 13, 14, 15 for buttons 0 to 3.
				button.slamID = 12 + i;
				// Each outfit button starts with its locked child active and its unlocked and
				// selected children hidden; the lock text sits under locked.
				button.locked = Make("locked", button.transform);
				button.unlocked = Hidden("unlocked", button.transform);
				button.selected = Hidden("selected", button.transform);
				button.txtLocked = Text("txtLocked", button.locked.transform);
				customize.slamButton[i] = button;
			}
			return t;
		}

		/// <summary>
		/// The character panel is built hidden; names and badge are plain texts filled by the
		/// script, and the captions are localized labels.
		/// </summary>
		static CustomizeCharacter Character (Transform r) {
			CustomizeCharacter character = Panel<CustomizeCharacter>("customizeCharacter", r);
			Transform t = character.transform;
			character.txtTitle = Text("txtTitle", t);
			Label("FIRST_NAME", t);
			character.txtFirstName = Text("txtFirstName", t);
			Label("LAST_NAME", t);
			character.txtLastName = Text("txtLastName", t);
			Label("CHOOSE_AVATAR", t);
			character.sprRace = Add<tk2dSprite>("sprRace", t);
			character.txtFirstNameBadge = Text("txtFirstNameBadge", t);
			character.txtLastNameBadge = Text("txtLastNameBadge", t);
			character.txtCreate = Text("txtCreate", t);
			return character;
		}

		/// <summary>
		/// The training panel: four rows under Table1 and a detail table. Row labels are localized
		/// through CommonScript.i.TRAINING_PREFIX[0] to [3], so that array must hold at least four
		/// ids and the boot object must be in place before this runs.
		/// </summary>
		static Training TrainingPanel (Transform r) {
			Training training = Panel<Training>("training", r);
			Transform t = training.transform;
			Transform table1 = Make("Table1", t).transform;
			training.sprBarValue = new tk2dSlicedSprite[4];
			training.sprBarUpgrade = new tk2dSlicedSprite[4];
			for (int i = 0; i < 4; i++) {
				Transform item = Make("item" + (i + 1), table1).transform;
				Label(CommonScript.i.TRAINING_PREFIX[i], item);
				training.sprBarValue[i] = Add<tk2dSlicedSprite>("barValue", item);
				training.sprBarUpgrade[i] = Add<tk2dSlicedSprite>("barUpgrade", item);
				// The train button nests three deep: BtnTrain, then its ButtonGraphic sprite, then
				// a Text object under that.
				Text("Text", Add<tk2dSlicedSprite>("ButtonGraphic", Make("BtnTrain", item).transform).transform);
			}
			training.table2 = Make("Table2", t).transform;
			training.txtTrainingType = Text("txtTrainingType", training.table2);
			Label("GAIN", training.table2);
			training.txtGain = Text("txtGain", training.table2);
			Label("COST", training.table2);
			training.txtCost = Text("txtCost", training.table2);
			// The back button is handed over as a hidden GameObject, not as a Transform like the
			// menu's.
			training.trainingBtnBack = Hidden("btnBack", t);
			return training;
		}

		/// <summary>
		/// The shop panel: a racket model and, for each of the four racket parts, a localized part
		/// label, an item-type text, a confirm button with its text, and a bar row. Bar rows reuse
		/// the TRAINING_PREFIX ids for their labels, as the training rows do.
		/// </summary>
		static Shop ShopPanel (Transform r) {
			Shop shop = Panel<Shop>("shop", r);
			Transform t = shop.transform;
			shop.racket = RacketModel(t);
			shop.strItemType = new tk2dTextMesh[4];
			shop.confirmBtns = new tk2dSlicedSprite[4];
			shop.strConfirmBtns = new tk2dTextMesh[4];
			Transform table = Make("table_bg", t).transform;
			string[] parts = { "FRAME", "GRIP", "STRINGS", "DAMPENER" };
			for (int i = 0; i < 4; i++) {
				Label(parts[i], t);
				shop.strItemType[i] = Text("txtItemType" + i, t);
				shop.confirmBtns[i] = Add<tk2dSlicedSprite>("btnConfirm" + i, t);
				shop.strConfirmBtns[i] = Text("txtConfirm", shop.confirmBtns[i].transform);
				Transform bar = Make("item" + (i + 1), table).transform;
				Label(CommonScript.i.TRAINING_PREFIX[i], bar);
				// Only the bar background gets a size, 105 by 20; the value and upgrade bars keep
				// the default.
				Add<tk2dSlicedSprite>("barBg", bar).dimensions = new Vector2(105, 20);
				Add<tk2dSlicedSprite>("barValue", bar);
				Add<tk2dSlicedSprite>("barUpgrade", bar);
				// ShopBar is added after the bar's three sprites exist.
				bar.gameObject.AddComponent<ShopBar>();
			}
			return shop;
		}

		/// <summary>
		/// Four part renderers under one racket object, with Racket added after them; the shop and
		/// each player get their own copy.
		/// </summary>
		static Transform RacketModel (Transform parent) {
			Transform racket = Make("racket", parent).transform;
			foreach (string part in new string[] { "frame", "grip", "strings", "dampener" }) Add<MeshRenderer>(part, racket);
			racket.gameObject.AddComponent<Racket>();
			return racket;
		}

		/// <summary>
		/// The statistic row template: its main title, title background and separator start hidden,
		/// while title, value and background are active.
		/// </summary>
		static GameObject StatisticRow (Transform prefabs) {
			StatisticItem row = Add<StatisticItem>("statisticRow", prefabs);
			Transform t = row.transform;
			row.txtTitle = Text("txtTitle", t);
			row.txtMainTitle = Panel<tk2dTextMesh>("txtMainTitle", t);
			row.txtValue = Text("txtValue", t);
			row.sprTitleBg = Panel<tk2dSprite>("titleBg", t);
			row.sprBg = Add<tk2dSprite>("bg", t);
			row.separator = Hidden("separator", t).transform;
			return row.gameObject;
		}

		/// <summary>
		/// Builds the Game scene registered by GameHost.Boot: court reference points, the ball, two
		/// players, cameras, sounds and the in-game UI, all wired into one GameController on the
		/// root.
		/// </summary>
		public static void BuildGame () {
			GameObject root = Make("GameController", null);
			root.SetActive(false);
			Transform r = root.transform;
			Transform prefabs = Holder(r);
			root.AddComponent<AudioSource>();
			GameController game = root.AddComponent<GameController>();

			// Court reference points lie on the x/z plane with y at zero, each pair mirrored
			// across z = 0 or x = 0; the two centre lines, enemyTarget and ballTarget start at the
			// origin.
			Transform court = Make("court", r).transform;
			Point("BaseLine1", court, 0, -11.885f);
			Point("BaseLine2", court, 0, 11.885f);
			Point("ServiceLine1", court, 0, -6.4f);
			Point("ServiceLine2", court, 0, 6.4f);
			Point("LeftSideLine", court, -4.115f, 0);
			Point("RightSideLine", court, 4.115f, 0);
			Point("LeftCenterLine", court, 0, 0);
			Point("RightCenterLine", court, 0, 0);
			// Only the two receive lines carry a renderer.
			Point("BaseReceiveLine1", court, 0, -12.5f).gameObject.AddComponent<MeshRenderer>();
			Point("BaseReceiveLine2", court, 0, 12.5f).gameObject.AddComponent<MeshRenderer>();
			Point("enemyTarget", court, 0, 0);
			Point("ballTarget", court, 0, 0);
			// The net collider is 12 wide, 1.1 high and 0.3 deep, under a colliders child of the
			// court.
			Add<BoxCollider>("net_detection", Make("colliders", court).transform).size = new Vector3(12, 1.1f, 0.3f);

			game.ball = Add<Ball>("ball", r);
			game.ball.gameObject.AddComponent<TrailRenderer>();
			game.ball.gameObject.AddComponent<MeshRenderer>();
			Make("ballShadow", r);
			// The human player stands at z = -12.5 and the AI player at z = 12.5, the same
			// distances as the receive lines.
			PlayerObject("player", r, false, -12.5f);
			PlayerObject("player (1)", r, true, 12.5f);
			game.groundSelector = Make("groundSelector", r).transform;
			game.playerTarget = Make("playerTarget", r).transform;
			game.playerAITarget = Make("playerAITarget", r).transform;
			// Set at (0, 0, 11.5) and then raised one unit, so the ball machine spawns at (0, 1,
			// 11.5).
			game.machineBallSpawn = Point("machineBallSpawn", r, 0, 11.5f);
			game.machineBallSpawn.localPosition += Vector3.up;
			game.trainingTarget = Add<tk2dSprite>("trainingTarget", r);
			// Four identical bounds, one per court index: x from -10 to 10 and y from -18 to 18.
			game.courtBounds = new Rect[] { new Rect(-10, -18, 20, 36), new Rect(-10, -18, 20, 36), new Rect(-10, -18, 20, 36), new Rect(-10, -18, 20, 36) };
			TempBall temp = Add<TempBall>("tempBall", prefabs);
			temp.meshRenderer = temp.gameObject.AddComponent<MeshRenderer>();
			game.tempBall = temp.gameObject;

			// The landscape camera starts as the active one and alone carries the
			// CinemachineBrain; the three virtual cameras sit on their own objects.
			game.landscapeCamera = Add<Camera>("landscapeCamera", r);
			game.portraitCamera = Add<Camera>("portraitCamera", r);
			game.activeCamera = game.landscapeCamera;
			game.vc = new CinemachineVirtualCamera[3];
			for (int i = 0; i < 3; i++) game.vc[i] = Add<CinemachineVirtualCamera>("vc" + i, r);
			game.cmBrain = game.landscapeCamera.gameObject.AddComponent<CinemachineBrain>();

			// Chained assignment: every colour field gets the very same courtColors array, so a
			// change to one entry shows in all of them.
			game.colServe = game.colNameBg = game.colNameTxt = game.colSetFinishedBg = game.colSetFinishedTxtLos = courtColors;
			game.colSetFinishedTxtWin = game.colSetActiveBg = game.colSetActiveTxt = game.colGameBg = game.colGameTxt = courtColors;
			game.colMessageBg = game.colMessageTxt = courtColors;
			game.serveGlow = new Gradient();
			// The serve glow runs from red at 0 to green at 1 and is fully opaque at both ends.
			game.serveGlow.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) }, new GradientAlphaKey[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
			// The clip counts fix each array's length: 25 referee lines, 3 hits, 3 drops, 2
			// results, 2 crowds and 3 steps.
			game.refereeVoice = Clips("referee", 25);
			game.ballHit = Clips("ballHit", 3);
			game.ballDrop = Clips("ballDrop", 3);
			game.sndCoinSpin = Clip("coinSpin");
			game.sndResult = Clips("result", 2);
			game.sndCrowd = Clips("crowd", 2);
			game.sndSteps = Clips("steps", 3);

			Transform ui = Make("ui", r).transform;
			game.foreground = Alpha("foreground", ui);
			game.sprBallGlow = Add<tk2dSprite>("ballGlow", ui);
			game.scoreTable = Make("scoreTable", ui).transform;
			// Score table cells are sprites, each with a TextMesh child: two name cells, then
			// twelve score cells.
			foreach (string cell in new string[] { "name_1", "name_2" }) Text("TextMesh", Add<tk2dSprite>(cell, game.scoreTable).transform);
			Add<tk2dSprite>("serving_1", game.scoreTable);
			Add<tk2dSprite>("serving_2", game.scoreTable);
			// j runs 1 to 2 and i runs 1 to 6, so the names go score_1_1 to score_1_6, then
			// score_2_1 to score_2_6.
			for (int j = 1; j <= 2; j++) for (int i = 1; i <= 6; i++) Text("TextMesh", Add<tk2dSprite>("score_" + j + "_" + i, game.scoreTable).transform);
			game.messageBg = Add<AnimatedUI>("messageBg", ui);
			game.messageBg.gameObject.AddComponent<tk2dSprite>();
			game.messageTxt = Add<AnimatedUI>("messageTxt", ui);
			game.messageTxt.gameObject.AddComponent<tk2dTextMesh>();
			game.scoreMessage = Add<AnimatedUI>("scoreMessage", ui);
			game.scoreMessage.gameObject.AddComponent<tk2dSprite>();
			// Only the score message hides its object after hiding, and only it gets its own text
			// child.
			game.scoreMessage.disableAfterHide = true;
			game.scoreMessageTxt = Text("txtScoreMessage", game.scoreMessage.transform);

			// The coin toss panel starts hidden; its heads and tails buttons are plain objects
			// with localized labels.
			game.coinToss = Hidden("coinToss", ui);
			CoinToss toss = game.coinToss.AddComponent<CoinToss>();
			Label("COIN_TOSS", game.coinToss.transform);
			toss.coin = Make("coin", game.coinToss.transform).transform;
			toss.txt1 = Text("txt1", game.coinToss.transform);
			toss.txt2 = Text("txt2", game.coinToss.transform);
			toss.btn1 = Make("btnHeads", game.coinToss.transform).transform;
			Label("HEADS", toss.btn1);
			toss.btn2 = Make("btnTails", game.coinToss.transform).transform;
			Label("TAILS", toss.btn2);

			// The intro table carries its own alpha control and logo animation, besides the
			// alpha-controlled logo child.
			game.introTable = Hidden("introTable", ui);
			game.introTable.AddComponent<tk2dAlphaControl>();
			game.introTable.AddComponent<GameLogoAnim>();
			Alpha("logo", game.introTable.transform);
			Transform intro = game.introTable.transform;
			game.txtIntroFN1 = Text("txtIntroFN1", intro);
			game.txtIntroSN1 = Text("txtIntroSN1", intro);
			game.txtIntroFN2 = Text("txtIntroFN2", intro);
			game.txtIntroSN2 = Text("txtIntroSN2", intro);
			game.txtIntroLocation1 = Text("txtIntroLocation1", intro);
			game.txtIntroLocation2 = Text("txtIntroLocation2", intro);
			game.txtIntroMatchTier = Text("txtIntroMatchTier", intro);

			game.btnPause = Hidden("btnPause", ui);
			game.pauseMenu = Hidden("pauseMenu", ui);
			foreach (string id in new string[] { "PAUSE", "RESUME", "RETRY", "FORFEIT" }) Label(id, game.pauseMenu.transform);
			// The result panel is built hidden, with CONTINUE as its only localized label.
			Result result = Panel<Result>("result", ui);
			result.txtResult = Text("txtResult", result.transform);
			result.txtScore = Text("txtScore", result.transform);
			result.txtMoney = Text("txtMoney", result.transform);
			Label("CONTINUE", result.transform);
			game.result = result;

			// The three training panels start hidden; the progress and completed values are plain
			// texts.
			game.trainingInstructions = Hidden("trainingInstructions", ui);
			game.txtTrainingType = Text("txtTrainingType", game.trainingInstructions.transform);
			Label("HIT_ALL_GREEN_BOXES", game.trainingInstructions.transform);
			game.trainingProgress = Hidden("trainingProgress", ui);
			game.txtTrainingProgress = Text("txtTrainingProgress", game.trainingProgress.transform);
			game.trainingCompleted = Hidden("trainingCompleted", ui);
			Label("TRAINING_COMPLETED", game.trainingCompleted.transform);
			game.txtTrainingCompletedStat = Text("txtTrainingCompletedStat", game.trainingCompleted.transform);
			game.txtTrainingStatResult = Text("txtTrainingStatResult", game.trainingCompleted.transform);

			// The tutorial panel is hidden, with a hand sprite and two marker points, p1 and p2.
			Tutorial tutorial = Panel<Tutorial>("tutorial", ui);
			tutorial.txt = Text("txt", tutorial.transform);
			tutorial.sprHand = Add<tk2dSprite>("hand", tutorial.transform);
			tutorial.p1 = Make("p1", tutorial.transform).transform;
			tutorial.p2 = Make("p2", tutorial.transform).transform;
			game.tutorial = tutorial;
			// Switched on only once every field above is set.
			root.SetActive(true);
		}

		/// <summary>
		/// Builds one player: an Animator, a MotionController with two layers, the Player script
		/// and its child points. Layer 0 holds walk/run strafe, walk/run pivot and Punch; layer 1
		/// holds a second, separate Punch.
		/// </summary>
		static void PlayerObject (string name, Transform parent, bool ai, float z) {
			GameObject go = Make(name, parent);
			go.transform.localPosition = new Vector3(0, 0, z);
			// The AI player turns 180 degrees about y, so it faces the opposite z direction.
			if (ai) go.transform.localEulerAngles = new Vector3(0, 180, 0);
			go.AddComponent<Animator>();
			MotionController motionController = go.AddComponent<MotionController>();
			motionController.MotionLayers.Add(new MotionControllerLayer(0, motionController));
			motionController.MotionLayers.Add(new MotionControllerLayer(1, motionController));
			motionController.MotionLayers[0].AddMotion(new WalkRunStrafe_v2());
			motionController.MotionLayers[0].AddMotion(new WalkRunPivot_v2());
			motionController.MotionLayers[0].AddMotion(new Punch());
			motionController.MotionLayers[1].AddMotion(new Punch());
			Player player = go.AddComponent<Player>();
			player.AI = ai;
			player.hitPoint = Make("hitPoint", go.transform).transform;
			// The hit point sits 1.4 up and the attach point at (0.3, 1.2, 0.3), both local to the
			// player.
			player.hitPoint.localPosition = Vector3.up * 1.4f;
			player.attachPoint = Make("attachPoint", go.transform).transform;
			player.attachPoint.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
			player.tIK = Make("tIK", go.transform).transform;
			// Each player gets its own racket model, and Player keeps its Racket component.
			player.racket = RacketModel(go.transform).GetComponent<Racket>();
			Make("shadow", go.transform);
			// An Armature child holding a Hips child, then a lod0 renderer and a Clips component
			// on the player.
			Make("Hips", Make("Armature", go.transform).transform);
			Add<MeshRenderer>("lod0", go.transform);
			go.AddComponent<Clips>();
		}

		/// <summary>
		/// A marker at (x, 0, z), local to its parent.
		/// </summary>
		static Transform Point (string name, Transform parent, float x, float z) {
			Transform t = Make(name, parent).transform;
			t.localPosition = new Vector3(x, 0, z);
			return t;
		}

		// A silent clip of one sample: Unity refuses to create one of none.
		static AudioClip Clip (string name) {
			return AudioClip.Create(name, 1, 1, 44100, false);
		}

		/// <summary>
		/// Names get the index appended: Clips("ballHit", 3) gives ballHit0, ballHit1 and ballHit2.
		/// </summary>
		static AudioClip[] Clips (string name, int count) {
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
			return clips;
		}

		/// <summary>
		/// A null parent leaves the object at the scene root; otherwise SetParent with false keeps
		/// its default local position, rotation and scale under the parent.
		/// </summary>
		static GameObject Make (string name, Transform parent) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>
		/// Made and then switched off, so it and everything later added under it start inactive.
		/// </summary>
		static GameObject Hidden (string name, Transform parent) {
			GameObject go = Make(name, parent);
			go.SetActive(false);
			return go;
		}

		// An inactive holder: what is kept under it never runs, as prefabs.
		static Transform Holder (Transform parent) {
			return Hidden("prefabs", parent).transform;
		}

		/// <summary>
		/// A fresh child object carrying one component T.
		/// </summary>
		static T Add<T> (string name, Transform parent) where T : Component {
			return Make(name, parent).AddComponent<T>();
		}

		// A panel or prefab part that the game shows when its time comes.
		static T Panel<T> (string name, Transform parent) where T : Component {
			return Hidden(name, parent).AddComponent<T>();
		}

		/// <summary>
		/// A plain text mesh with no localizer; its text is set by the scripts that hold it.
		/// </summary>
		static tk2dTextMesh Text (string name, Transform parent) {
			return Add<tk2dTextMesh>(name, parent);
		}

		static tk2dAlphaControl Alpha (string name, Transform parent) {
			return Add<tk2dAlphaControl>(name, parent);
		}

		// A text the scene localizes itself (SetLocalizedText), by its string id.
		static tk2dTextMesh Label (string id, Transform parent) {
			tk2dTextMesh text = Text(id, parent);
			text.gameObject.AddComponent<SetLocalizedText>().StringID = id;
			return text;
		}
	}

	// Stands in for the roster's intro clip: its events show the title, the buttons and the rounds.
	public class RosterIntro : MonoBehaviour
	{
		/// <summary>
		/// Runs each time the roster panel turns on: hides the white background, shows the title
		/// and the buttons, each call given 0.3, then shows the scroll.
		/// </summary>
		void OnEnable () {
			CareerRoster roster = GetComponent<CareerRoster>();
			roster.HideWhiteBg(0.3f);
			roster.ShowTitle(0.3f);
			roster.ShowButtons(0.3f);
			roster.ShowScroll();
		}
	}
}
