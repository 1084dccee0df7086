using UnityEngine;
using Xunit;

namespace Tests
{
	public class MatchTests : GameTest
	{
		[Fact]
		public void AQuickMatchIsPlayedFromTheCoinTossToTheResult () {
			PastTutorial();
			Do("MenuController.StartQuickGame", "QuickMatch.Play", "wait=10", "CoinToss.Heads", "wait=3");
			PlayOut(600);
			Assert.True(Match.matchEnded);
			Assert.True(Shows(LocalizationManager.i.GetText("MATCH_WON")) || Shows(LocalizationManager.i.GetText("MATCH_LOST")));
			Assert.Equal(3, System.Math.Max(Match.setScore[0][0], Match.setScore[1][0]));
			Assert.Equal(2, PlayerPrefs.GetInt("QUICKPLAY_MATCHES_PLAYED"));
		}
	}
}
