// What the tests share: a fresh game on its own saved data, the player's finger, and what the screen shows.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		/// <summary>
		/// The file name carries the process id, so test runs in other processes on the same
		/// machine never share saved data.
		/// </summary>
		static readonly string prefs = Path.Combine(Path.GetTempPath(), "career-shootout-tests-" + Environment.ProcessId + ".txt");

		/// <summary>
		/// Order matters: the old file is deleted and the variable set before Boot, so the game
		/// starts with no saved data. The fixed seed keeps random draws the same from run to run.
		/// </summary>
		protected GameTest () {
			File.Delete(prefs);
			Environment.SetEnvironmentVariable("CAREER_SHOOTOUT_PREFS", prefs);
			UnityEngine.Random.InitState(7);
			GameHost.Boot();
		}

		/// <summary>
		/// A test fails if the game logged any error, even when all its asserts passed. The prefs
		/// file is deleted so the next test starts empty.
		/// </summary>
		public void Dispose () {
			Assert.Empty(Host.Errors);
			Host.Clear();
			File.Delete(prefs);
		}

		protected static void Restart () {
			GameHost.Boot();
		}

		protected static void Do (params string[] steps) {
			foreach (string step in steps) GameHost.Do(step);
		}

		protected static string Text (string id) {
			return LocalizationManager.i.GetText(id);
		}

		protected static bool Shows (string text) {
			return GameHost.ScreenText().Contains(text);
		}

		protected static CommonScript Common { get { return CommonScript.i; } }
		protected static MenuController Menu { get { return CommonScript.i.menuController; } }
		protected static GameController Match { get { return CommonScript.i.gameController; } }

		// A player made on the character screen, back in the main menu.
		protected static void NewPlayer () {
			Do("CustomizeCharacter.FirstNameClicked", "type=Rafael", "CustomizeCharacter.LastNameClicked", "type=nad", "CustomizeCharacter.Confirm");
		}

		// The tutorial played out with the test key, so that later matches are real.
		protected static void PastTutorial () {
			NewPlayer();
			Do("MenuController.StartQuickGame", "QuickMatch.Play", "wait=2", "key=E", "Result.Continue", "wait=2");
		}

		// Plays a match from the coin toss: serves when it is the player's turn, until the result shows.
		protected static void PlayOut (float seconds) {
			// Steps of half a second, so `seconds` caps the game time, not the number of steps;
			// the loop stops early once the match has ended.
			for (float t = 0; t < seconds && !Match.matchEnded; t += 0.5f) {
				if (Match.servingPlayer == GameController.PLAYER && Match.player.playerState == Player.STATE_WAIT_FOR_SERVE_INPUT) GameHost.Swipe(0, 400);
				else GameHost.Play(0.5f);
			}
		}
	}
}
