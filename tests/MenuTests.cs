/*
 * Checks the menu screens after a fresh boot: character creation, the daily reward, the shop,
 * outfits, settings, the lucky wheel, the statistics, the rate-us prompt, saved data and the
 * racket stat ranges. Many tests reboot with Restart to show that what a screen saved comes back
 * from the prefs file. Pixel samples the player's texture to compare the outfit and skin colours.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : GameTest
	{
		static Color Pixel (int part) {
			// Samples column 0 at row part × 9; for example, part 6 reads row 54.
			return Common.texture2d.GetPixel(0, part * 9);
		}

		[Fact]
		public void TheFirstRunCreatesTheCharacterAndLaterRunsOpenTheMainMenu () {
			Assert.True(Shows("Create character"));
			Assert.True(Menu.customizeCharacter.gameObject.activeInHierarchy);
			string race = Menu.customizeCharacter.sprRace.spriteName;
			Do("CustomizeCharacter.FirstNameClicked", "type=Maximilian", "CustomizeCharacter.LastNameClicked", "type=nadal", "CustomizeCharacter.NextRace");
			// The shown forename is cut to seven letters and the surname to its first three
			// letters in capitals.
			Assert.True(Shows("Maximil") && Shows("NAD"));
			Assert.NotEqual(race, Menu.customizeCharacter.sprRace.spriteName);
			Do("CustomizeCharacter.Confirm");
			Assert.False(Menu.customizeCharacter.gameObject.activeInHierarchy);
			Assert.True(Menu.menuBtns.gameObject.activeInHierarchy);
			Restart();
			Assert.False(Menu.customizeCharacter.gameObject.activeInHierarchy);
			// A new player starts with 1 000 money, 0 points and position 13.
			Assert.Equal(new[] { "Maximil", "NAD", "1 000", "0", "13" }, new[] { Menu.txtForename.text, Menu.txtSurename.text, Menu.txtPlayerMoney.text, Menu.txtPoints.text, Menu.txtPosition.text });
			Assert.Equal(1, Common.player.race);
		}

		[Fact]
		public void TheDailyRewardIsClaimedOnceADayAndMovesOnTheNextDay () {
			NewPlayer();
			Restart();
			Assert.True(Menu.dailyReward.gameObject.activeSelf);
			Do("DailyRewardItem[0].Claim");
			// The first day's claim adds 100 to the 1 000.
			Assert.Equal("1 100", Menu.txtPlayerMoney.text);
			Assert.Equal(1, PlayerPrefs.GetInt("DAILY_REWARDS_RECEIVED"));
			Restart();
			Assert.False(Menu.dailyReward.gameObject.activeSelf);
			// A last claim a day ago brings the reward back with day 0 claimed and day 1 open. Day
			// 2 is not open yet.
			Common.SaveDateTime("lastReward", DateTime.Now.AddDays(-1));
			Restart();
			Assert.True(Menu.dailyReward.gameObject.activeSelf);
			DailyRewardItem[] days = Menu.dailyReward.GetComponentsInChildren<DailyRewardItem>();
			Assert.True(days[0].claimed.activeSelf && !days[0].unclaimed.activeSelf);
			Assert.True(days[1].unclaimed.activeSelf && !days[2].unclaimed.activeSelf);
			// A year-old claim still offers the reward.
			Common.SaveDateTime("lastReward", DateTime.Now.AddYears(-1));
			Restart();
			Assert.True(Menu.dailyReward.gameObject.activeSelf);
		}

		[Fact]
		public void TheSeventhDaysFrameIsGivenOnceAndPaidForWhenOwned () {
			NewPlayer();
			for (int n = 0; n < 2; n++) {
				PlayerPrefs.SetInt("reward", 6);
				Common.SaveDateTime("lastReward", DateTime.Now.AddDays(-1));
				Restart();
				Assert.True(Menu.dailyReward.GetComponentsInChildren<DailyRewardItem>()[6].unclaimed.activeSelf);
				Do("DailyRewardItem[6].Claim");
			}
			// The seventh day's frame is given on the first claim only. The second claim pays 3
			// 500 instead.
			Assert.Equal(1, PlayerPrefs.GetInt("frame3"));
			Assert.Equal(1000 + 3500, Common.playerMoney);
		}

		[Fact]
		public void TheShopBuysUsesAndRefusesRacketItemsAndItsBarsShowTheChange () {
			NewPlayer();
			Shop shop = Menu.shop;
			Do("MenuController.ShopClicked", "Shop.FrameNext");
			Assert.True(Shows("LIGHT") && Shows("$ 600"));
			ShopBar speed = shop.transform.Find("table_bg/item4").GetComponent<ShopBar>();
			tk2dSlicedSprite value = speed.transform.Find("barValue").GetComponent<tk2dSlicedSprite>();
			tk2dSlicedSprite upgrade = speed.transform.Find("barUpgrade").GetComponent<tk2dSlicedSprite>();
			Assert.True(upgrade.gameObject.activeSelf);
			// The speed bar shows the current value at 4 and the light frame's upgrade at 8.
			Assert.Equal(4f, value.dimensions.x, 3);
			Assert.Equal(8f, upgrade.dimensions.x, 3);
			Do("Shop.ConfirmFrame");
			// 1 000 less the frame's 600. Once bought, the upgrade preview hides and the value bar
			// grows to 8.
			Assert.Equal("400", Menu.txtPlayerMoney.text);
			Assert.Equal(Text("USING"), shop.strConfirmBtns[0].text);
			Assert.False(upgrade.gameObject.activeSelf);
			Assert.Equal(8f, value.dimensions.x, 3);
			Do("Shop.FrameNext", "Shop.ConfirmFrame");
			// The next frame costs more than 400, so the no-money panel shows and no money is
			// taken.
			Assert.True(Menu.objNoMoney.activeSelf);
			Assert.Equal(400, Common.playerMoney);
			Do("MenuController.CloseNoMoney", "Shop.FramePrev", "Shop.FramePrev");
			Assert.Equal("BASIC", shop.strItemType[0].text);
			Assert.Equal(Text("USE"), shop.strConfirmBtns[0].text);
			Do("Shop.ConfirmFrame");
			Assert.Equal(Text("USING"), shop.strConfirmBtns[0].text);
			Restart();
			Do("MenuController.ShopClicked", "Shop.FrameNext");
			// After the reboot the basic frame is still the one in use, so the light frame offers
			// USE.
			Assert.Equal(Text("USE"), Menu.shop.strConfirmBtns[0].text);
			Assert.Equal("400", Menu.txtPlayerMoney.text);
		}

		[Fact]
		public void OutfitsAreBoughtAndUsedAndSlamOutfitsWaitForTheirSlam () {
			NewPlayer();
			Customize customize = Menu.Customization.GetComponent<Customize>();
			Do("MenuController.ShowCustomization", "Customize.CapNext");
			Assert.Equal("$ 1 000", customize.txtBtn[0].text);
			// Part 1 of the texture takes cap 1's colour while it is only previewed.
			Assert.Equal(Common.customizeData[1].color, Pixel(1));
			Do("Customize.ConfirmCap");
			// The cap costs all 1 000.
			Assert.Equal("0", Menu.txtPlayerMoney.text);
			Assert.Equal(Text("USING"), customize.txtBtn[0].text);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("cap1"), PlayerPrefs.GetInt("capSelected"), PlayerPrefs.GetInt("CAPS_BOUGHT") });
			Do("Customize.CapPrev");
			Assert.Equal(Text("USE"), customize.txtBtn[0].text);
			// The cap before cap 0 shows item 9. The slam outfit is refused while its cup is
			// incomplete, so cap and shirt stay at 0.
			Do("Customize.ConfirmCap", "Customize.CapPrev", "Customize.SetSlamOutfit1");
			Assert.Equal(0, Common.capSelected);
			Assert.Equal(Common.customizeData[9].color, Pixel(1));
			Assert.Equal(0, Common.shirtSelected);
			// Completing cup 12 lets the slam outfit set cap, shirt, shorts and shoes to item 10
			// together.
			Common.cupData[12].Completition = 1;
			Do("Customize.CapNext");
			Assert.Equal(Common.customizeData[10].color, Pixel(1));
			Do("Customize.SetSlamOutfit1");
			Assert.Equal(new[] { 10, 10, 10, 10 }, new[] { PlayerPrefs.GetInt("capSelected"), PlayerPrefs.GetInt("shirtSelected"), PlayerPrefs.GetInt("shortsSelected"), PlayerPrefs.GetInt("shoesSelected") });
			Assert.Equal(Common.customizeData[10].color, Pixel(0));
			Do("Customize.WristbandNext", "Customize.SkinNext");
			// Part 2 shows the wristband colour and part 6 the skin colour.
			Assert.Equal(Common.shirtColors[1], Pixel(2));
			Assert.Equal(Common.skinColors[1], Pixel(6));
			float x = customize.transform.localPosition.x;
			customize.DeactivateScroll();
			// After DeactivateScroll a sideways swipe leaves the screen where it was.
			GameHost.Swipe(-600, 0);
			Assert.Equal(x, customize.transform.localPosition.x);
		}

		[Fact]
		public void SettingsTurnMusicAndSoundsOffAndChangeTheLanguage () {
			NewPlayer();
			AudioSource music = Common.GetComponents<AudioSource>()[0];
			Assert.True(music.isPlaying);
			Do("MenuController.ShowSettings", "MenuController.CustomizeCharacter");
			Assert.True(Shows("Edit character"));
			Do("MenuController.BackClicked", "MenuController.ChangeMusic", "MenuController.ChangeSounds");
			Assert.False(CommonScript.music || CommonScript.sounds || music.isPlaying);
			// A default of 1 makes the 0 sum prove that both settings were saved as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("music", 1) + PlayerPrefs.GetInt("sounds", 1));
			Assert.True(Shows("Settings"));
			Do("MenuController.NextLanguage");
			// The next language, index 1, replaces the English labels and is saved.
			Assert.True(Shows("Einstellungen") && !Shows("Settings"));
			Assert.Equal(1, PlayerPrefs.GetInt("language"));
			Do("MenuController.ShowCredits");
			Assert.True(Shows("Über Uns"));
			Do("MenuController.BackClicked");
			Assert.False(Menu.credits.gameObject.activeSelf);
			Restart();
			// The music setting and the language both survive the reboot.
			Assert.False(CommonScript.music || Common.GetComponents<AudioSource>()[0].isPlaying);
			Do("MenuController.ShowSettings");
			Assert.True(Shows("Einstellungen"));
			Assert.False(Menu.btnMusic.IsOn);
		}

		[Fact]
		public void TheLuckyWheelPaysAPrizeAndWaitsSixHours () {
			NewPlayer();
			Do("MenuController.ShowLuckyWheel", "LuckyWheel.Spin", "wait=4");
			LuckyWheel wheel = Menu.luckyWheel.GetComponent<LuckyWheel>();
			// The prize is whatever the spin added to the starting 1 000.
			int prize = Common.playerMoney - 1000;
			Assert.Contains(prize, wheel.prizes);
			Assert.Equal(Common.GetMoneyString(Common.playerMoney), Menu.txtPlayerMoney.text);
			Assert.Equal("$ " + Common.GetMoneyString(prize), wheel.txtPrize.text);
			Assert.Equal(1, PlayerPrefs.GetInt("LUCKY_WHEEL_PRICES_WON"));
			Do("LuckyWheel.Spin", "wait=4", "MenuController.BackClicked", "MenuController.ShowLuckyWheel");
			Assert.Equal(1000 + prize, Common.playerMoney);
			// A second spin pays nothing and shows the time left, just under six hours.
			Assert.Matches("^05:59:[0-5][0-9]$", wheel.txtPrize.text);
			// A spin seven hours ago makes the wheel available again.
			Common.SaveDateTime("lastSpin", DateTime.Now.AddHours(-7));
			Assert.True(Menu.SpinAvailable());
			Do("LuckyWheel.Spin", "wait=4");
			Assert.Equal(2, PlayerPrefs.GetInt("LUCKY_WHEEL_PRICES_WON"));
		}

		[Fact]
		public void TheStatisticsListEveryCountedStatisticByGroup () {
			NewPlayer();
			Restart();
			// A daily reward is claimed and a dampener is bought first, so some rows hold non-zero
			// values.
			Do("DailyRewardItem[0].Claim", "MenuController.BackClicked", "MenuController.ShopClicked", "Shop.DampenerNext", "Shop.ConfirmDampener", "MenuController.BackClicked", "MenuController.ShowLeaderboards");
			StatisticItem[] rows = Menu.leaderboards.GetComponentsInChildren<StatisticItem>();
			Assert.Equal(46, rows.Length);
			string[] groups = { "OVERALL_STATS", "CAREER_STATS", "QUICKPLAY_STATS", "TRAINING_STATS", "GAMES_STATS" };
			// The row index where each of the five groups starts with its title.
			int[] titles = { 0, 10, 20, 30, 36 };
			for (int g = 0; g < 5; g++) Assert.Equal(Text(groups[g]), rows[titles[g]].txtMainTitle.text);
			Assert.Equal(5, rows.Count(r => r.txtMainTitle.gameObject.activeSelf));
			Assert.True(Shows(Text("OVERALL_STATS")) && Shows(Text("DAILY_REWARDS_RECEIVED")));
			// Rows 37 and 38 hold 100 and 200. Row 43, the slam sets, shows 0/4 and row 45 shows
			// 1.
			Assert.Equal(new[] { "100", "200", "0/4", "1" }, new[] { rows[37].txtValue.text, rows[38].txtValue.text, rows[43].txtValue.text, rows[45].txtValue.text });
			Assert.Equal(Text("SLAM_SETS_UNLOCKED"), rows[43].txtTitle.text);
		}

		[Fact]
		public void RateUsComesAfterTheSecondCupAndEitherButtonPutsItAwayForGood () {
			NewPlayer();
			Common.cupData[0].Completition = 1;
			Common.SaveCupData();
			Restart();
			// The prompt needs two completed cups, and one is not enough.
			Assert.False(Menu.rateUs.gameObject.activeSelf);
			Common.cupData[1].Completition = 1;
			Common.SaveCupData();
			Restart();
			Assert.True(Menu.rateUs.gameObject.activeSelf);
			Do("RateUs.Close");
			Assert.False(Menu.rateUs.gameObject.activeSelf);
			Restart();
			Assert.False(Menu.rateUs.gameObject.activeSelf);
			// Closing is remembered under RateShown. Deleting that key brings the prompt back for
			// the Rate test.
			PlayerPrefs.DeleteKey("RateShown");
			Restart();
			Assert.True(Menu.rateUs.gameObject.activeSelf);
			Do("RateUs.Rate");
			Assert.Equal("market://details?id=com.careershootout", Application.lastOpenedURL);
			Assert.False(Menu.rateUs.gameObject.activeSelf);
			Restart();
			Assert.False(Menu.rateUs.gameObject.activeSelf);
		}

		[Fact]
		public void WhatCommonScriptSavesComesBackAfterARestart () {
			NewPlayer();
			Assert.Equal(-1, Common.activeCup);
			Common.EarnMoney(500);
			Common.SpentMoney(200);
			Common.playerGrips[0] = 1;
			Common.playerGrips[2] = 2;
			Common.gripSelected = 2;
			Common.SaveRacketData();
			Common.shirts[3] = 1;
			Common.shirtSelected = 3;
			Common.SaveCustomizeData();
			Common.cupData[5].Locked = false;
			Common.cupData[5].Completition = 2;
			Common.cupData[5].PlayStatus = 3;
			Common.cupData[5].WinStreak = false;
			Common.SaveCupData();
			PlayerPrefs.SetInt("activeCup", 5);
			Restart();
			// 1 000 plus 500 earned less 200 spent.
			Assert.Equal("1 300", Menu.txtPlayerMoney.text);
			Assert.Equal(new[] { 500, 200 }, new[] { PlayerPrefs.GetInt("TOTAL_MONEY_EARNED"), PlayerPrefs.GetInt("TOTAL_MONEY_SPENT") });
			// Grip 1 is left at 0.
			Assert.Equal(new[] { 1, 0, 2 }, Common.playerGrips.Take(3));
			Assert.Equal(2, Common.gripSelected);
			Assert.Equal(new[] { 3, 1 }, new[] { Common.shirtSelected, Common.shirts[3] });
			Assert.Equal(Common.customizeData[3].color, Pixel(0));
			CupData cup = Common.cupData[5];
			Assert.True(!cup.Locked && cup.Completition == 2 && cup.PlayStatus == 3 && !cup.WinStreak);
			Assert.Equal(5, Common.activeCup);
		}

		[Fact]
		public void RacketStatsStartAtNothingAndTheBestSetFitsTheShopBar () {
			int[] bases = { 3, 5, 2, 4 };
			for (int s = 0; s < 4; s++) {
				Assert.Equal(0, Common.GetRacketStat(s, 0, 0, 0, 0));
				// Walks all 1 296 choices of four items from 0 to 5, decoding n in base 6 (n =
				// 1295 gives 5, 5, 5, 5). Each stat plus its base and 5 × 6 must stay within 0 to
				// 105.
				for (int n = 0; n < 6 * 6 * 6 * 6; n++) Assert.InRange(bases[s] + 5 * 6 + Common.GetRacketStat(s, n % 6, n / 6 % 6, n / 36 % 6, n / 216), 0, 105);
			}
			// Item 3 in the first slot alone gives 7, 1, 1, 1 across the four stats.
			Assert.Equal(new[] { 7, 1, 1, 1 }, Enumerable.Range(0, 4).Select(s => Common.GetRacketStat(s, 3, 0, 0, 0)));
		}
	}
}
