/*
 * Drives the quick-match panel. The difficulty and opponent buttons cycle values stored on
 * CommonScript, wrapping at both ends, and each change refreshes the labels and the opponent's
 * sprite. Play fixes a three-game, one-set quick match and starts the menu's game loading.
 */
using UnityEngine;

public class QuickMatch : MonoBehaviour {
	public tk2dTextMesh txtDifficulty;
	public tk2dTextMesh txtForename;
	public tk2dTextMesh txtSurename;
	public tk2dSprite sprOpponent;
	public tk2dTextMesh txtSurface;

	private const int GAMES = 3;
	private const int SETS = 1;

	private string[] difficultyTitle = { LString.EASY, LString.MEDIUM, LString.HARD };

	void OnEnable () {
		UpdateTexts();
	}

	/// <summary>
	/// The surface label is rebuilt every frame from activeCourt, so a court change made elsewhere
	/// shows up without a call here.
	/// </summary>
	void Update () {
		txtSurface.text = LocalizationManager.i.GetText(CommonScript.i.surfaceTitle[CommonScript.i.activeCourt]);
	}

	/// <summary>
	/// Wraps around the three titles: from difficulty 2, Next gives 0, and from 0, Prev gives 2.
	/// </summary>
	public void DifficultyNext () {
		CommonScript.i.difficulty++;
		if (CommonScript.i.difficulty >= difficultyTitle.Length) {
			CommonScript.i.difficulty = 0;
		}
		UpdateTexts();
	}

	public void DifficultyPrev () {
		CommonScript.i.difficulty--;
		if (CommonScript.i.difficulty < 0) {
			CommonScript.i.difficulty = difficultyTitle.Length - 1;
		}
		UpdateTexts();
	}

	/// <summary>
	/// Wraps over the roster: with 12 players, Next from 11 gives 0 and Prev from 0 gives 11.
	/// </summary>
	public void OpponentNext () {
		CommonScript.i.enemyID++;
		if (CommonScript.i.enemyID >= CommonScript.i.uniquePlayers.Count) {
			CommonScript.i.enemyID = 0;
		}
		UpdateTexts();
	}

	public void OpponentPrev () {
		CommonScript.i.enemyID--;
		if (CommonScript.i.enemyID < 0) {
			CommonScript.i.enemyID = CommonScript.i.uniquePlayers.Count - 1;
		}
		UpdateTexts();
	}

	/// <summary>
	/// The coroutine runs on this panel, so it stops if the panel is disabled before it finishes.
	/// </summary>
	public void Play () {
		CommonScript.i.gameType = CommonScript.GAME_QUICK;
		CommonScript.i.games = GAMES;
		CommonScript.i.sets = SETS;
		StartCoroutine(CommonScript.i.menuController.LoadGame());
	}

	void UpdateTexts () {
		txtDifficulty.text = LocalizationManager.i.GetText(difficultyTitle[CommonScript.i.difficulty]).ToUpper();
		txtForename.text = CommonScript.i.uniquePlayers[CommonScript.i.enemyID].forename;
		txtSurename.text = CommonScript.i.uniquePlayers[CommonScript.i.enemyID].surename;
		sprOpponent.SetSprite(CommonScript.i.uniquePlayers[CommonScript.i.enemyID].GetSpriteName());
	}
}
