/*
 * Runs the built game through Start.Run with a script of one command per line: wait frames, print
 * the screen, tap, touch at x y, swipe, key or gift. It then checks the printed screens, the
 * console output and the saved prefs. Start.NewData seeds a data folder with saved values, and a
 * later run can reuse an earlier run's Data to see what was stored.
 */
using Newtonsoft.Json;
using Xunit;

/// <summary>Jobs 1 to 6 of the design, each run through the built start.</summary>
public class MenuJobTests
{
	[Fact]
	public void LaunchShowsTheSplashThenTheMainMenuWithSavedDataAndAdConfig()
	{
		// Turns the home interstitial off in the saved config, so launch must not call showAd.
		string config = GameData.DEFAULT_AD_CONFIG.Replace("\"InterstailHome\",\"display_status\":true", "\"InterstailHome\",\"display_status\":false");
		string data = Start.NewData(JsonConvert.SerializeObject(new { EarnedCredit = 1234, ad_config = config }));
		Start s = Start.Run("screen\nwait 30\nscreen\nwait 150\nscreen\n", data);
		Assert.StartsWith("state 11", s.Screen(0));
		Assert.Contains("picture splashBg", s.Screen(1));
		Assert.DoesNotContain("picture splashBg", s.Screen());
		Assert.Contains("loaded from disk", s.Output);
		Assert.DoesNotContain("android: showAd", s.Output);
		Assert.StartsWith("state 4", s.Screen());
		Assert.Contains("text creditText: 1234", s.Screen());
		Assert.Contains("button playBtn", s.Screen());
	}

	[Fact]
	public void MainMenuOpensItsMenusAndWindowsAndTheBackKeyAsksToClose()
	{
		// The first Escape, after the jalvizo link, brings the close dialog. The later Escape
		// presses leave each opened menu, so the next button tap finds the main menu.
		Start s = Start.Run("wait 60\ntap missionBtn\nwait 20\nscreen\ntap closeBtnStyle\nwait 20\n"
			+ "tap jalvizoBtn\nwait 20\ntap jalvizoStyle\nwait 20\nkey Escape\n"
			+ "tap meBtn\nwait 20\nscreen\nkey Escape\nwait 60\ntap ShopBtn\nwait 20\nscreen\nkey Escape\nwait 60\n"
			+ "tap friendsBtn\nwait 20\nscreen\nkey Escape\nwait 60\ntap playBtn\nwait 20\nscreen\n");
		Assert.Contains("label: PLAY 3 TIMES (0/3)", s.Screen(0));
		Assert.Contains("android: gotoJalvizoLink()", s.Output);
		Assert.Contains("android: showCloseDialog()", s.Output);
		Assert.StartsWith("state 5", s.Screen(1));
		Assert.StartsWith("state 6", s.Screen(2));
		Assert.StartsWith("state 8", s.Screen(3));
		Assert.Contains("button connFaceBtnStyle", s.Screen(3));
		Assert.StartsWith("state 1", s.Screen(4));
	}

	[Fact]
	public void SettingsAreSavedOnCloseFromTheMainMenuAndThePauseMenu()
	{
		// Three touches on the settings rows switch three options off, and closing saves them:
		// notifications go to the device and music is stored as 0.
		Start first = Start.Run("wait 60\ntap SettingsBtn\nwait 10\ntouch 238 555\ntouch 238 495\ntouch 238 435\ntap closeBtnStyle\nwait 10\n");
		Assert.Contains("android: setNotifEnabled(false)", first.Output);
		Assert.Equal(0, (int)first.Prefs["isMusicEnabled"]);
		Start second = Start.Run("wait 60\ntap SettingsBtn\nwait 10\nscreen\ntap closeBtnStyle\nwait 10\n"
			+ "tap playBtn\nwait 120\ntap pauseBtn\nwait 40\ntap SettingsBtn\nwait 10\ntap checkBoxStyle\ntap closeBtnStyle\nwait 10\n", first.Data);
		// The reopened settings show all three still off; the count is the pieces from Split minus
		// one.
		Assert.Equal(3, second.Screen(0).Split(" off").Length - 1);
		Assert.Equal(1, (int)second.Prefs["isSoundEnabled"]);
		Assert.Equal(0, (int)second.Prefs["isMusicEnabled"]);
	}

	[Fact]
	public void RunnersMenuBuysAndSelectsARunnerAndOffersCoinPacksWhenShort()
	{
		// 6000 coins buy the second runner, leaving 1000. That is too few for the next one, so its
		// buy opens the coin offer, and the pack button asks the device for tombik_coin_001.
		Start s = Start.Run("wait 60\ntap meBtn\nwait 60\ntap rightBtn\nwait 30\ntap buyBtn\nwait 20\ntap selectBtn\nwait 20\nscreen\n"
			+ "swipe left\nwait 30\ntap buyBtn\nwait 20\nscreen\ntap buyBtnStyle\nwait 10\n", Start.NewData("{\"EarnedCredit\": 6000}"));
		Assert.Contains("text selectBtnText: Selected", s.Screen(0));
		Assert.Contains("text creditText: 1000", s.Screen(0));
		Assert.Contains("label: Need More Coin?", s.Screen(1));
		Assert.Contains("android: buyCoin(tombik_coin_001)", s.Output);
		Assert.Equal(1, (int)s.Prefs["SelectedGameCharacter"]);
		Assert.Equal(1, (int)s.Prefs["isCharacterBuyed02"]);
		Assert.Equal(0, (int)s.Prefs["isCharacterBuyed03"]);
		Assert.Equal(5000, (int)s.Prefs["UsedCredit"]);
		// The device call alone credits nothing.
		Assert.Equal(0, (int)s.Prefs["BuyedCredit"]);
	}

	[Fact]
	public void ShopBuysUpgradesAndBoostsAndOffersCoinPacksWhenShort()
	{
		// The first buy button upgrades the magnet from 5.0 to 6.0. After two swipes up, the two
		// touches hit boost buy places: one head start is bought and the life is not. All 6500
		// coins are then spent, so the coin offer appears.
		Start s = Start.Run("wait 60\ntap ShopBtn\nwait 90\ntap buyBtnStyle\nwait 5\nscreen\nswipe up\nwait 60\nswipe up\nwait 60\n"
			+ "touch 410 708\nwait 5\ntouch 410 583\nwait 5\nscreen\ntap buyBtnStyle\nwait 5\n", Start.NewData("{\"EarnedCredit\": 6500, \"UpdateValMagnet\": 5.0}"));
		Assert.DoesNotContain("label: 6000", s.Screen(0));
		Assert.Contains("label: Need More Coin?", s.Screen(1));
		Assert.Contains("text creditText: 0", s.Screen(1));
		Assert.Contains("android: buyCoin(tombik_coin_001)", s.Output);
		Assert.Equal(6.0, (double)s.Prefs["UpdateValMagnet"]);
		Assert.Equal(1, (int)s.Prefs["HeadStartCount"]);
		Assert.Equal(0, (int)s.Prefs["LifeCount"]);
		Assert.Equal(6500, (int)s.Prefs["UsedCredit"]);
	}

	[Fact]
	public void DeviceGiftOpensTheSurpriseMenuAndGrantsCoins()
	{
		// Device gift number 2 opens the surprise menu with 1000 coins, which the main menu shows
		// after back.
		Start s = Start.Run("gift 2\nwait 60\nscreen\ntap backBtn\nwait 60\nscreen\n");
		Assert.StartsWith("state 10", s.Screen(0));
		Assert.Contains("text earnedText: EARNED 1000 COIN", s.Screen(0));
		Assert.Contains("sound suprise", s.Screen(0));
		Assert.Contains("text creditText: 1000", s.Screen(1));
		Assert.Equal(1000, (int)s.Prefs["EarnedCredit"]);
	}
}
