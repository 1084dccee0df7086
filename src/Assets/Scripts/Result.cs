/*
 * Shows the end-of-match screen once per object. It stops the match, plays the win or loss sound,
 * adds 10, 20 or 40 points on a win by difficulty, books career cup progress outside training,
 * saves, and fills the texts. Continue returns to the career menu or the main menu.
 */
using UnityEngine;
using System;

public class Result : MonoBehaviour {
	public tk2dTextMesh txtResult;
	public tk2dTextMesh txtScore;
	public tk2dTextMesh txtMoney;
	int[] winPoints = new int[] { 10, 20, 40 };
	bool shown;
	bool career;

	/// <summary>
	/// The shown flag makes repeated calls do nothing, so points and cup results are booked only
	/// once.
	/// </summary>
	public void ShowResult (bool win) {
		if (shown) {
			return;
		}
		shown = true;
		GameController gameController = CommonScript.i.gameController;
		gameController.matchEnded = true;
		gameController.btnPause.SetActive(false);
		gameController.StopSounds();
		CommonScript.i.playSound(gameController.sndResult[win ? 0 : 1]);

		int points = win ? winPoints[CommonScript.i.difficulty] : 0;
		int prize = 0;
		CommonScript.i.player.points += points;
		career = CommonScript.i.gameType == CommonScript.GAME_CAREER && !CommonScript.i.training;
		if (career) {
			prize = BookCareerMatch(win);
			CommonScript.i.SaveCupData();
		}
		// The profile is saved even on a loss, because points change only on a win, but tutorial_1
		// is always marked.
		CommonScript.i.SaveBool("tutorial_1", true);
		CommonScript.i.SavePlayerProfile();

		gameObject.SetActive(true);
		txtResult.text = LocalizationManager.i.GetText(win ? "MATCH_WON" : "MATCH_LOST");
		txtScore.text = LocalizationManager.i.GetText("SCORE_GAINED") + ": " + points;
		txtMoney.text = LocalizationManager.i.GetText("MONEY_WON") + ": $ " + CommonScript.i.GetMoneyString(prize);
		txtMoney.gameObject.SetActive(prize > 0);
	}

	/// <summary>
	/// A loss counts against the cup and breaks the streak. A win advances PlayStatus, and the cup
	/// finishes at 5 wins (6 from cup 12 on), paying its prize and clearing activeCup.
	/// </summary>
	int BookCareerMatch (bool win) {
		int cupID = CommonScript.i.activeCup;
		CupData cup = CommonScript.i.cupData[cupID];
		if (!win) {
			cup.MatchLost++;
			cup.WinStreak = false;
			return 0;
		}
		cup.MatchWin++;
		cup.PlayStatus++;
		if (cup.PlayStatus < (cupID < 12 ? 5 : 6)) {
			return 0;
		}
		CommonScript.i.EarnMoney(cup.Prize);
		if (cupID >= 12 && cup.Completition == 0) {
			CommonScript.i.AddStatistic("SLAM_SETS_UNLOCKED");
		}
		// Completion becomes 2 after a run with no loss; otherwise it becomes at least 1 and keeps
		// an earlier 2. For example, a finished run with a loss and completion 0 gives 1.
		cup.Completition = cup.WinStreak ? 2 : Math.Max(cup.Completition, 1);
		cup.PlayStatus = 0;
		CommonScript.i.activeCup = -1;
		PlayerPrefs.SetInt("activeCup", -1);
		return cup.Prize;
	}

	/// <summary>
	/// career was set in ShowResult, so ShowResult must run before Continue for a career match to
	/// return to the career menu.
	/// </summary>
	public void Continue () {
		CommonScript.i.startMode = career ? MenuController.MODE_CAREER : MenuController.MODE_MAIN_MENU;
		CommonScript.i.gameController.StartCoroutine(CommonScript.i.gameController.LoadMenu());
	}
}
