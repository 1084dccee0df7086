/*
 * Plays quick and career matches through GameHost's simulated time, swipes and keys, and checks
 * the result, the tutorial, pausing, the score, faults and strokes. StartMatch and Toss bring a
 * match past the coin toss with a chosen server by seeding Unity's random generator. Point calls
 * GameController.AddScore directly, so the scoring rules are checked without playing rallies. The
 * longer tests step time in small slices until a state is reached and give up after a fixed number
 * of steps.
 */
using com.ootii.Actors.AnimationControllers;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MatchTests : GameTest
	{
		// A quick match past its intro and the coin toss, the server chosen by the coin.
		static void StartMatch (bool playerServes) {
			PastTutorial();
			Do("MenuController.StartQuickGame", "QuickMatch.Play", "wait=10");
			Toss(playerServes);
		}

		static void Toss (bool playerServes) {
			int seed = 0;
			// Tries seeds from 1 upward until the first Range(0, 2) draw agrees with the wanted
			// server, where 0 means the player serves. Reseeding then makes the coin toss's own
			// draw repeat that value.
			do { UnityEngine.Random.InitState(++seed); } while ((UnityEngine.Random.Range(0, 2) == 0) != playerServes);
			UnityEngine.Random.InitState(seed);
			Do("CoinToss.Heads", "wait=4");
		}

		// A point as the game scores it: the other side missed the ball, or it went out.
		static void Point (bool playerWins, int interruption = GameController.INT_MISS) {
			// playerShot tells AddScore who hit last. On a miss the last hitter wins the point,
			// and on an out the other side wins. For example, playerWins false with INT_OUT sets
			// playerShot true, meaning the player hit it out.
			Match.ball.playerShot = playerWins == (interruption == GameController.INT_MISS);
			Match.AddScore(interruption);
		}

		[Fact]
		public void AQuickMatchIsPlayedFromTheCoinTossToTheResult () {
			StartMatch(true);
			Assert.False(Match.coinToss.activeSelf);
			PlayOut(600);
			Assert.True(Shows(Text("MATCH_WON")) || Shows(Text("MATCH_LOST")));
			// One side reached 3 games in the first set.
			Assert.Equal(3, System.Math.Max(Match.setScore[0][0], Match.setScore[1][0]));
			// This count includes the quick match the tutorial played.
			Assert.Equal(2, PlayerPrefs.GetInt("QUICKPLAY_MATCHES_PLAYED"));
			Do("Result.Continue");
			Assert.True(Menu.menuBtns.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ACareerRoundIsPlayedFromTheCoinTossToTheResultAndBooked () {
			PastTutorial();
			Do("MenuController.CareerClicked", "ScriptCup[4].Clicked", "CareerRoster.StartGame", "wait=3");
			Assert.True(Shows(Common.cupData[0].Title) && Shows(Text("ROUND_1")));
			Do("wait=7");
			Toss(true);
			PlayOut(300);
			CupData cup = Common.cupData[0];
			Assert.True(Shows(Text(cup.MatchWin == 1 ? "MATCH_WON" : "MATCH_LOST")));
			// Exactly one of MatchWin and MatchLost is booked. PlayStatus follows MatchWin: 1
			// after a win and 0 after a loss.
			Assert.Equal(1, cup.MatchWin + cup.MatchLost);
			Assert.Equal(cup.MatchWin, cup.PlayStatus);
			Do("Result.Continue", "wait=2");
			Assert.Equal(MenuController.MODE_CAREER_ROSTER, Menu.mode);
		}

		[Fact]
		public void QuickPlayStartsAFriendlyMatchWithTheChosenOpponentDifficultyAndCourt () {
			PastTutorial();
			// One step each moves the difficulty to 1 (medium), the opponent on and the court to
			// 1.
			Do("MenuController.StartQuickGame", "QuickMatch.DifficultyNext", "QuickMatch.OpponentNext", "MenuController.LoadNextCourt");
			Assert.True(Shows(Text("MEDIUM").ToUpper()) && Shows("Andre") && Shows(Text("SURF_GRASS")));
			Do("QuickMatch.Play", "wait=3");
			Assert.Equal(CommonScript.GAME_QUICK, Common.gameType);
			Assert.True(Shows(Text("QUICK_MATCH")) && Shows(Text("FRIENDLY_MATCH")) && Shows("Andre ") && Shows("BEL"));
			Assert.Equal(1, Common.activeCourt);
			Assert.Equal(1, Common.difficulty);
		}

		[Fact]
		public void TheTutorialGuidesTheFirstMatchAndIsNotOfferedAgain () {
			NewPlayer();
			// The coin calls Tails, yet the tutorial still has the player serve.
			Do("MenuController.StartQuickGame", "QuickMatch.Play", "wait=10", "CoinToss.Tails", "wait=4");
			Assert.True(Match.tutorialActive);
			Assert.Equal(GameController.PLAYER, Match.servingPlayer);
			Assert.True(Shows(Text("TUTORIAL_1")));
			Do("swipe=0,400", "wait=1");
			Assert.True(Shows(Text("TUTORIAL_2")));
			// The second tutorial text stops time until the next swipe.
			Assert.Equal(0, Time.timeScale);
			Do("swipe=-600,600");
			Assert.Equal(3, Match.tutorial.step);
			Assert.Equal(BallType.SERVE, Match.ball.ballType);
			// Waits up to 20 s for the serve input, then up to 20 s in 0.2 s steps for tutorial
			// step 6.
			for (int i = 0; i < 40 && Match.player.playerState != Player.STATE_WAIT_FOR_SERVE_INPUT; i++) GameHost.Play(0.5f);
			GameHost.Swipe(0, 400);
			for (int i = 0; i < 100 && Match.tutorial.step != 6; i++) GameHost.Play(0.2f);
			GameHost.Swipe(0, 600);
			GameHost.Play(0.1f);
			// The swipe resumes the game over 0.3 s.
			Assert.InRange(Time.timeScale, 0.1f, 0.99f);
			// The hit of the stroke, at the racket: the tutorial's shot keeps its boost (1.3 for a new player, gravity by 1.1).
			Match.ball.transform.position = Match.player.hitPoint.position;
			Match.player.BallHit(1);
			Assert.Equal(8, Match.tutorial.step);
			Assert.Equal(1.43f, Match.ball.gravityCoef, 3);
			// The E key wins the tutorial match. The next quick match then starts without the
			// tutorial.
			Do("key=E", "Result.Continue", "MenuController.StartQuickGame", "QuickMatch.Play", "wait=3");
			Assert.False(Match.tutorialActive);
			Assert.True(Shows("KOV"));
		}

		[Fact]
		public void TheIntroIsSkippedAndTheMatchPausesResumesRetriesAndIsForfeited () {
			PastTutorial();
			// Escape during the intro skips straight to the coin toss.
			Do("MenuController.StartQuickGame", "QuickMatch.Play", "key=Escape");
			Assert.True(Match.coinToss.activeSelf);
			Toss(false);
			Do("wait=4");
			// Once the intro is skipped, the camera's default blend is instant.
			Assert.Equal(0, Match.cmBrain.m_DefaultBlend.m_Time);
			Do("key=Escape");
			Assert.True(Match.pauseMenu.activeSelf && Match.paused);
			Assert.Equal(0, Time.timeScale);
			Do("GameController.Resume");
			Assert.False(Match.pauseMenu.activeSelf || Match.paused);
			GameController first = Match;
			// Retry replaces the GameController with a new one that starts in its intro again.
			Do("key=Escape", "GameController.Retry");
			Assert.NotSame(first, Match);
			Assert.True(Match.intro && Match.gameObject.activeInHierarchy);
			Do("key=Escape");
			Toss(true);
			Do("key=Escape", "GameController.Forfeit");
			Assert.True(Shows(Text("MATCH_LOST")));
			// The forfeited match is lost, so the only win counted is the tutorial's.
			Assert.Equal(1, PlayerPrefs.GetInt("TOTAL_MATCHES_WON"));
		}

		[Fact]
		public void PointsGamesDeuceAdvantageSetsAndTheMatchAreScored () {
			StartMatch(true);
			// One game takes a set, and two sets win the match.
			Common.games = 1;
			Common.sets = 2;
			Point(true);
			Point(true);
			Assert.Equal("30", Match.strScore[Match.score[0]]);
			Point(true);
			// Three points each make 3–3, which is deuce.
			Point(false);
			Point(false);
			Point(false);
			Assert.Equal("DEUCE", Match.scoreMessageTxt.text);
			Do("wait=1");
			Point(true);
			Assert.Equal("AD", Match.strScore[Match.score[0]]);
			Do("wait=1");
			Assert.False(Shows("DEUCE"));
			Point(false);
			Assert.Equal(new int[] { 3, 3 }, Match.score);
			// The player hits it out, which gives the AI the advantage.
			Point(false, GameController.INT_OUT);
			Assert.Equal("AD", Match.strScore[Match.score[1]]);
			Point(true);
			Point(true);
			Point(true);
			// Deuce, advantage and game for the player. The points reset, the player has set 1,
			// play moves to set index 1 and the AI serves.
			Assert.Equal(new int[] { 0, 0 }, Match.score);
			Assert.Equal(1, Match.setScore[0][0]);
			Assert.Equal(1, Match.actualSet);
			Assert.Equal(GameController.AI, Match.servingPlayer);
			Do("wait=1");
			// After a second the court has turned 180 degrees.
			Assert.Equal(180, Match.activeCourtObj.transform.eulerAngles.y, 1);
			// The AI takes set 2, so the sets stand at one each and the match goes on. The
			// player's next game wins it.
			for (int i = 0; i < 4; i++) Point(false);
			Assert.False(Match.matchEnded);
			Assert.Equal(1, Match.setScore[1][1]);
			for (int i = 0; i < 4; i++) Point(true);
			Assert.True(Match.matchEnded);
			Assert.True(Shows(Text("MATCH_WON")));
			Assert.Equal(2, PlayerPrefs.GetInt("TOTAL_SETS_WON"));
			Assert.Equal(3, PlayerPrefs.GetInt("QUICKPLAY_GAMES_PLAYED"));
		}

		[Fact]
		public void FaultsDoubleFaultsAndAcesAreCounted () {
			StartMatch(true);
			// Typing the ball as a serve makes INT_FAULT count as a serve fault.
			Match.ball.ballType = BallType.SERVE;
			Point(false, GameController.INT_FAULT);
			Assert.Equal(1, Match.faults);
			Assert.Equal(new int[] { 0, 0 }, Match.score);
			Assert.Contains("FAULT", GameHost.ScreenText());
			// The second fault is a double fault. It gives the AI the point and resets the fault
			// count.
			Point(false, GameController.INT_FAULT);
			Assert.Equal(new int[] { 0, 1 }, Match.score);
			Assert.Equal(0, Match.faults);
			// With the ball still typed as a serve, the player's winning point counts as an ace.
			Point(true);
			Assert.Equal(1, PlayerPrefs.GetInt("TOTAL_ACES"));
			Assert.Equal(1, PlayerPrefs.GetInt("QUICKPLAY_ACES"));
		}

		[Fact]
		public void AServeOutsideItsBoxIsAFaultAndOneInsideIsNot () {
			StartMatch(true);
			Do("swipe=0,400");
			PlayOutPoint();
			Assert.Equal(0, Match.faults);
			Assert.Equal(1, Match.score[0] + Match.score[1]);
			int[] score = (int[])Match.score.Clone();
			// The wide swipe serves out. That is one fault and no point, and the marks the ball
			// leaves stay inside the active court's bounds.
			Do("swipe=1500,400", "wait=3");
			Assert.Equal(1, Match.faults);
			Assert.Equal(score, Match.score);
			TempBall[] outBalls = Object.FindObjectsOfType<TempBall>();
			Assert.NotEmpty(outBalls);
			Assert.All(outBalls, b => Assert.True(Match.courtBounds[Common.activeCourt].Contains(new Vector2(b.transform.position.x, b.transform.position.z))));
		}

		[Fact]
		public void TheReceiverReturnsTheServeWithASwipe () {
			StartMatch(false);
			// Waits up to 3 s for the player to be receiving, then up to 2 s for the player's
			// return.
			for (int i = 0; i < 30 && Match.player.playerState != Player.STATE_RECEIVING_SERVE; i++) GameHost.Play(0.1f);
			GameHost.Swipe(0, 200);
			for (int i = 0; i < 40 && !Match.ball.playerShot; i++) GameHost.Play(0.05f);
			Assert.True(Match.ball.playerShot);
			Assert.Equal(Player.STATE_RECEIVING_RETURN, Match.playerAI.playerState);
		}

		// A swipe made late, the ball on the forehand side, is the short forehand on the legs, not the arm's alone.
		[Fact]
		public void ALateForehandReturnTakesTheShortForehandStroke () {
			StartMatch(false);
			Punch stroke = Match.player.mMotionController.GetMotion(0, "Punch", false) as Punch;
			Punch armStroke = Match.player.mMotionController.GetMotion(1, "Punch", false) as Punch;
			// Steps up to 20 s until the player is receiving, the arm layer's Punch is in phase
			// 88500 and the ball is under 0.5 s from the player's target. The swipe then has to
			// choose phase 88501 on layer 0.
			for (int i = 0; i < 400 && !(Match.player.playerState == Player.STATE_RECEIVING_SERVE && armStroke.SELECTED_PHASE == 88500 && Match.ball.TimeToDistance(Match.ball.DistanceToPoint(Match.playerTarget.position)) < 0.5f); i++) GameHost.Play(0.05f);
			GameHost.Swipe(0, 200);
			Assert.Equal(88501, stroke.SELECTED_PHASE);
		}

		// Plays until the score changes.
		static void PlayOutPoint () {
			int points = Match.score[0] + Match.score[1];
			// Waits up to 20 s for the total of points to change, then 3 s more for the next point
			// to set up.
			for (int i = 0; i < 40 && Match.score[0] + Match.score[1] == points; i++) GameHost.Play(0.5f);
			GameHost.Play(3);
		}
	}
}
