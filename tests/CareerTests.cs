/*
 * Drives the career side of the game through GameTest's named steps and then checks both the saved
 * PlayerPrefs and the screen. It covers entering a cup and winning or losing its rounds, cups
 * unlocking tier by tier, a paid training played through its stages, and the roster's opponents.
 * Each test starts from a freshly booted game on an empty prefs file. The private helpers at the
 * end wrap the repeated sequences: waiting for the serve input or the instructions, saving cups as
 * won and rebooting, and playing one roster round.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CareerTests : GameTest
	{
		[Fact]
		public void ACupIsEnteredItsRoundsWonAndLostAndTheCupWon () {
			PastTutorial();
			Do("MenuController.CareerClicked");
			Assert.All(Enumerable.Range(0, 4), c => Assert.Equal(0, PlayerPrefs.GetInt("cup" + c + "_locked")));
			Assert.Equal(1, PlayerPrefs.GetInt("cup4_locked"));
			// The step clicks the button at index 4, and the activeCup check below shows that this
			// button opens cup 0. Button 5 later opens cup 1.
			Do("ScriptCup[4].Clicked");
			Assert.Equal(800, PlayerPrefs.GetInt("playerMoney"));
			Assert.True(Shows("800"));
			Assert.Equal(0, PlayerPrefs.GetInt("activeCup"));
			Assert.NotNull(Object.FindObjectOfType<CareerRoster>());
			// The two-second wait lets the match start before its game type and its opponent,
			// roster slot 0, are checked.
			Do("CareerRoster.StartGame", "wait=2");
			Assert.Equal(CommonScript.GAME_CAREER, Common.gameType);
			Assert.Equal(PlayerPrefs.GetInt("rosterID0"), Common.enemyID);
			Do("key=E", "Result.Continue", "wait=2");
			Assert.True(Shows(" " + Text("ROUND_2")));
			Assert.Equal(1, PlayerPrefs.GetInt("cup0_playStatus"));
			Assert.Equal(1, PlayerPrefs.GetInt("cup0_matchWin"));
			// A lost round keeps the cup in play (playStatus stays 1), counts the loss and resets
			// the win streak. The roster still offers round 2, so a loss does not advance the cup.
			Round("Q");
			Assert.Equal(1, PlayerPrefs.GetInt("cup0_playStatus"));
			Assert.Equal(1, PlayerPrefs.GetInt("cup0_matchLost"));
			Assert.Equal(0, PlayerPrefs.GetInt("cup0_winStreak"));
			Assert.True(Shows(" " + Text("ROUND_2")));
			// Wins in rounds 2 to 5 finish the five-round cup. The cup then clears activeCup to
			// -1, removes the roster and brings back the career buttons.
			for (int r = 1; r < 5; r++) Round("E");
			Assert.True(Shows("2 800"));
			Assert.Equal(1, PlayerPrefs.GetInt("cup0_completition"));
			Assert.Equal(-1, PlayerPrefs.GetInt("activeCup"));
			Assert.Null(Object.FindObjectOfType<CareerRoster>());
			Assert.True(Menu.careerBtns.gameObject.activeInHierarchy);
			Do("ScriptCup[5].Clicked");
			// Cup 1 is won in five straight rounds and saves completition 2. Cup 0 had a lost
			// round and saved 1.
			for (int r = 0; r < 5; r++) Round("E");
			Assert.Equal(2, PlayerPrefs.GetInt("cup1_completition"));
			// The 2 800 held after cup 0, less 250 and plus 2 500 over entering and winning cup 1.
			Assert.Equal(2800 - 250 + 2500, PlayerPrefs.GetInt("playerMoney"));
		}

		[Fact]
		public void TiersAndSlamsUnlockByTheCupsWon () {
			NewPlayer();
			Assert.Equal(0, Common.GetLockedCupTier());
			// The career is paged forward, left and reopened, and the indicator named 1 is still
			// selected.
			Do("MenuController.CareerClicked", "MenuController.CareerNext", "MenuController.BackClicked", "MenuController.CareerClicked");
			Assert.Equal("page_indicator_select", Menu.careerScroll.Find("1").GetComponent<tk2dSprite>().spriteName);
			// Three won cups (0 to 2) open cups 4 to 7 and move the locked tier to 2, while cup 8
			// stays locked. The banner fills [X] with 3 and [Y] with 2.
			Won(0, 1, 2);
			Assert.All(Enumerable.Range(4, 4), c => Assert.Equal(0, PlayerPrefs.GetInt("cup" + c + "_locked")));
			Assert.Equal(1, PlayerPrefs.GetInt("cup8_locked"));
			Assert.Equal(2, Common.GetLockedCupTier());
			Assert.True(Shows(Text("WIN_CUP_UNLOCK").Replace("[X]", "3").Replace("[Y]", "2")));
			// Three more wins leave no locked tier (-1), so the lock banner hides. Cup 12 still
			// needs cups 8 to 10.
			Won(4, 5, 6);
			Assert.Equal(-1, Common.GetLockedCupTier());
			Assert.False(Menu.careerLockBanner.gameObject.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("cup12_locked"));
			Won(8, 9, 10);
			Assert.Equal(0, PlayerPrefs.GetInt("cup12_locked"));
			Assert.Equal(1, PlayerPrefs.GetInt("cup13_locked"));
			// Cup 12 opens cup 13 but not cup 14, so these cups open one after another.
			Won(12);
			Assert.Equal(0, PlayerPrefs.GetInt("cup13_locked"));
			Assert.Equal(1, PlayerPrefs.GetInt("cup14_locked"));
		}

		[Fact]
		public void APowerTrainingIsPaidAndServedThroughItsStages () {
			PastTutorial();
			Do("MenuController.StartTraining", "Training.Practice2");
			Assert.True(Shows("$ 500"));
			// Starting the training charges its $ 500, which leaves 500 of the money.
			Do("Training.StartTraining", "wait=1");
			Assert.Equal(CommonScript.GAME_TRAINING, Common.gameType);
			Assert.True(Common.training);
			Assert.Equal(500, PlayerPrefs.GetInt("playerMoney"));
			Instructions();
			Do("GameController.StartTraining");
			// Each serve moves the stage counter on, from 1/4 up to 4/4.
			for (int stage = 1; stage <= 4; stage++) {
				Serve();
				Assert.True(Shows(stage + "/4"));
			}
			// Two more seconds bring up the completion panel. The power stat is raised to 1 and
			// both training counters are raised.
			GameHost.Play(2);
			Assert.True(Match.trainingCompleted.activeInHierarchy);
			Assert.True(Shows(Text("POWER")));
			Assert.Equal(1, PlayerPrefs.GetInt("stat1"));
			Assert.Equal(1, PlayerPrefs.GetInt("TRAININGS_COMPLETED"));
			Assert.Equal(1, PlayerPrefs.GetInt("POWER_TRAININGS_COMPLETED"));
			Do("GameController.FinishTraining", "wait=1");
			Assert.Equal(MenuController.MODE_TRAINING, Menu.mode);
			// The price of the same training has doubled to $ 1 000 now that the stat is 1.
			Do("Training.Practice2");
			Assert.True(Shows("$ 1 000"));
		}

		[Fact]
		public void EachTrainingHasItsStagesAndTargetsInsideTheHalfThatIsPlayedTo () {
			PastTutorial();
			Do("MenuController.StartTraining", "Training.Practice1", "Training.StartTraining");
			Instructions();
			// The stage count for training types 0 to 3, which each shows as 0/N when it starts.
			int[] stages = { 5, 4, 15, 9 };
			for (int t = 0; t < 4; t++) {
				Common.trainingType = t;
				GameHost.Tap("GameController.StartTraining");
				Assert.True(Shows("0/" + stages[t]));
				// For every stat level from 0 to 4 and every stage, the target box must be
				// non-empty and lie inside the half it is played to. Type 1 uses the left serve
				// box for stages 0 and 1 and the right one after that, and servingSide must agree.
				// The 0.001 margin absorbs float rounding.
				for (int level = 0; level < 5; level++) {
					Common.player.stats[t] = level;
					for (int s = 0; s < stages[t]; s++) {
						Match.SetTrainingTarget(t, s);
						Rect half = Match.courtRect[t != 1 ? GameController.RECT_PLAYER : s < 2 ? GameController.RECT_PLAYER_SERVE_LEFT : GameController.RECT_PLAYER_SERVE_RIGHT];
						Rect box = Match.ball.targetRect;
						string at = t + "/" + level + "/" + s + " " + box;
						Assert.True(box.width > 0 && box.height > 0, at);
						Assert.True(box.xMin >= half.xMin - 0.001f && box.xMax <= half.xMax + 0.001f && box.yMin >= half.yMin - 0.001f && box.yMax <= half.yMax + 0.001f, at);
						if (t == 1) Assert.Equal(s < 2 ? GameController.LEFT : GameController.RIGHT, Match.servingSide);
					}
				}
			}
		}

		[Fact]
		public void TheRosterHasDistinctOpponentsFiveRoundsForACupAndSixForASlam () {
			NewPlayer();
			Do("MenuController.CareerClicked", "ScriptCup[4].Clicked");
			Roster(5, "ROUND_2", "ROUND_QUARTER_FINAL", "ROUND_SEMI_FINAL", "ROUND_FINAL");
			Assert.False(PlayerPrefs.HasKey("rosterID5"));
			// Cup 12 is unlocked, activeCup is cleared and 5 000 money is given before the reboot,
			// so button 0 now opens cup 12 with its six rounds.
			Common.cupData[12].Locked = false;
			Common.SaveCupData();
			PlayerPrefs.SetInt("activeCup", -1);
			PlayerPrefs.SetInt("playerMoney", 5000);
			Restart();
			Do("MenuController.CareerClicked", "ScriptCup[0].Clicked");
			Assert.Equal(12, PlayerPrefs.GetInt("activeCup"));
			Roster(6, "ROUND_2", "ROUND_3", "ROUND_QUARTER_FINAL", "ROUND_SEMI_FINAL", "ROUND_FINAL");
		}

		// The roster shows the first round's opponent, the rounds to come as silhouettes and the goal.
		static void Roster (int rounds, params string[] coming) {
			// Reads the opponent saved for each round; all of them must be distinct.
			int[] ids = Enumerable.Range(0, rounds).Select(r => PlayerPrefs.GetInt("rosterID" + r)).ToArray();
			Assert.Equal(rounds, ids.Distinct().Count());
			Assert.True(Shows(Common.uniquePlayers[ids[0]].forename) && Shows(Common.uniquePlayers[ids[0]].surename));
			// Only the first opponent is named. The badges for the later rounds show silhouettes.
			Assert.False(Shows(Common.uniquePlayers[ids[1]].forename));
			Assert.True(Shows(" " + Text("ROUND_1")));
			foreach (string round in coming) Assert.True(Shows(Text(round)), round);
			PlayerBadge[] badges = Object.FindObjectsOfType<PlayerBadge>();
			Assert.Equal(rounds, badges.Length);
			Assert.Equal(rounds - 1, badges.Count(b => b.sprPlayer.spriteName == "player_silhouette"));
			Assert.True(Shows(Text("WIN_ALL_MATCHES").Replace("[X]", "" + rounds)));
		}

		// A serve as a finger plays it: a swipe up throws the ball, a touch near the top of the throw sets the serve's power.
		static void Serve () {
			// Waits up to 20 half-second steps (10 s) for the serve input.
			for (int t = 0; t < 20 && Match.player.playerState != Player.STATE_WAIT_FOR_SERVE_INPUT; t++) GameHost.Play(0.5f);
			GameHost.Swipe(0, 400);
			GameHost.Play(0.5f);
			GameHost.Swipe(0, 0);
			// Three seconds let the served ball play out.
			GameHost.Play(3);
		}

		// Waits for the training's instructions.
		static void Instructions () {
			// Waits up to 10 s in half-second steps.
			for (int t = 0; t < 20 && !Match.trainingInstructions.activeInHierarchy; t++) GameHost.Play(0.5f);
		}

		// The cups saved as won, then the game restarted and the career opened.
		static void Won (params int[] cups) {
			foreach (int c in cups) {
				Common.cupData[c].Locked = false;
				Common.cupData[c].Completition = 1;
			}
			Common.SaveCupData();
			// Rebooting reads the saved cups back, so the career rebuilds its locks from them.
			Restart();
			Do("MenuController.CareerClicked", "wait=2");
		}

		// A round of the open cup from its roster, won (key E) or lost (key Q), back to the career.
		static void Round (string key) {
			// E wins the round and Q loses it. The waits let the match load and then return to the
			// roster.
			Do("CareerRoster.StartGame", "wait=2", "key=" + key, "Result.Continue", "wait=2");
		}
	}
}
