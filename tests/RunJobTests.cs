/*
 * Plays whole runs through Start.Run, most from Played data with the tutorial done, tapping play
 * after 100 frames. Each run then waits, swipes or taps while printing screens. A --seed fixes the
 * track, and saved LifeCount, HeadStartCount or scores set up each case. States and Number read
 * values back out of the prints.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 7 to 14 of the design, each run through the built start.</summary>
public class RunJobTests
{
	private const string Play = "wait 100\ntap playBtn\n";

	/// <summary>A saved game whose tutorial is done (and the main menu's missions window seen), with more saved values.</summary>
	private static string Played(string more = "")
	{
		return Start.NewData("{\"isHelpFinished\":1,\"isMissionWindowShowed\":1" + more + "}");
	}

	private static string Repeat(string commands, int times)
	{
		return string.Concat(Enumerable.Repeat(commands, times));
	}

	/// <summary>The states of the screen prints, in order, as one string of hexadecimal digits.</summary>
	private static string States(Start s)
	{
		// The leading newline lets a print at the very start match. Each state becomes one hex
		// digit (12 as c, 13 as d), so a regex can read the whole sequence.
		return string.Concat(Regex.Matches("\n" + s.Output, "\nstate (\\d+)").Select(m => int.Parse(m.Groups[1].Value).ToString("x")));
	}

	private static float Number(string screen, string pattern)
	{
		// Invariant culture parses the decimal point the same everywhere; a missing match leaves
		// an empty group and Parse throws.
		return float.Parse(Regex.Match(screen, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void APlayPreviewsThenRunsAndTheFirstRunTeachesEachMove()
	{
		// State 1 is the preview and state 0 the run. Each swipe makes its move and shows the next
		// hint, and a double touch brings the tornado hint before helpGo.
		Start s = Start.Run(Play + "wait 30\nscreen\nwait 320\nscreen\nswipe left\nwait 20\nscreen\nswipe right\nwait 20\nscreen\n"
			+ "swipe up\nwait 40\nscreen\nswipe down\nwait 20\nscreen\ntouch 240 400\ntouch 240 400\nwait 20\nscreen\nwait 180\nscreen\n");
		Assert.StartsWith("state 1", s.Screen(0));
		Assert.StartsWith("state 0", s.Screen(1));
		Assert.Contains("picture helpLeft", s.Screen(1));
		Assert.Contains("runner (-2.0,", s.Screen(2));
		Assert.Contains("picture helpRight", s.Screen(2));
		Assert.Contains("sound toLeft", s.Screen(2));
		Assert.Contains("sound toRight", s.Screen(3));
		Assert.Contains("picture helpUp", s.Screen(3));
		Assert.Contains("sound jump", s.Screen(4));
		Assert.True(Number(s.Screen(4), @"runner \([-\d.]+, ([-\d.]+),") > 1f);
		Assert.Contains("picture helpDown", s.Screen(4));
		Assert.Contains("sound crouch", s.Screen(5));
		Assert.Contains("picture helpTornado", s.Screen(5));
		Assert.Contains("picture helpGo", s.Screen(6));
		Assert.Equal(1, (int)s.Prefs["isHelpFinished"]);
		// Distance stays 0 during the tutorial and passes 20 within 180 more frames, with the
		// chaser behind the runner on z.
		Assert.Equal("text distanceText: 0", Regex.Match(s.Screen(6), "text distanceText: .*").Value);
		Assert.True(Number(s.Screen(7), @"distanceText: (\d+)") > 20f);
		Assert.True(Number(s.Screen(7), @"chaser \([-\d.]+, [-\d.]+, ([-\d.]+)") < Number(s.Screen(7), @"runner \([-\d.]+, [-\d.]+, ([-\d.]+)"));
	}

	[Fact]
	public void TheTrackCyclesGroundPiecesAndLaysRowsCoinArcsAndPowerUpsAhead()
	{
		// Nine lives let each useBtn tap continue after a stop, so 80 rounds of 30 frames cover a
		// long stretch of the seed 5 track.
		Start s = Start.Run(Play + Repeat("wait 30\ntap useBtn\nscreen\n", 80), Played(",\"LifeCount\":9"), "--seed 5");
		string[] grounds = Regex.Matches(s.Output, "ground .*").Select(m => m.Value).Distinct().ToArray();
		Assert.True(grounds.Length >= 3);
		Assert.Contains(grounds, g => g.Contains(" bridge"));
		string ahead = string.Join("\n", Regex.Matches(s.Output, "ahead .*").Select(m => m.Value));
		Assert.Matches(" (barrierRock|kuyu|sheep|capa|istif|highBarrier|cow) ", ahead);
		Assert.Contains(" creditBox5small ", ahead);
		Assert.Matches(" credit -?\\d+ \\d+ \\+\\d", ahead);
		Assert.Matches(" (x2|magnetic|zipzip|health|headStart) ", ahead);
	}

	[Fact]
	public void TheHeadStartButtonCallsTheEagleAndADoubleTapAStormWithTheirBars()
	{
		// The head start button's tap is a single tap; seconds later a double tap starts the storm.
		Start s = Start.Run(Play + "wait 150\nscreen\ntap headStartBtn\nwait 240\nscreen\nwait 600\nscreen\nwait 300\n"
			+ "touch 240 400\ntouch 240 400\nwait 60\nscreen\n", Played(",\"HeadStartCount\":1"));
		Assert.Contains("guitext headStartCount: 1", s.Screen(0));
		Assert.Contains("text stormText: 4", s.Screen(0));
		Assert.Contains("picture headStartProc", s.Screen(1));
		Assert.Contains(" eagle (", s.Screen(1));
		// 600 frames later the runner is above y 5 and has collected coins, and the used head
		// start is saved as 0.
		Assert.True(Number(s.Screen(2), @"runner \([-\d.]+, ([-\d.]+),") > 5f);
		Assert.True(Number(s.Screen(2), @"text creditText: (\d+)") > 0f);
		Assert.Contains("sound collectCoin", s.Screen(2));
		Assert.Equal(0, (int)s.Prefs["HeadStartCount"]);
		Assert.Contains("text stormText: 3", s.Screen(3));
		Assert.Contains("picture stormProc", s.Screen(3));
		Assert.Contains("sound tornado", s.Screen(3));
		Assert.Matches("ahead.* storm ", s.Screen(3));
		// The storm dims the light below 1, and the storm count drops from 4 to 3 on screen and in
		// the prefs.
		Assert.True(Number(s.Screen(3), @"light ([\d.]+)") < 1f);
		Assert.Equal(3, (int)s.Prefs["StormCount"]);
	}

	[Fact]
	public void WaterEndsARunANearMissSendsBackALaneAndACrashEndsTheRun()
	{
		// Seed 1 fixes the track so the waits and swipes meet the water, a near miss and a crash
		// at known frames; the one life is spent at the water.
		Start s = Start.Run(Play + "wait 640\nscreen\nwait 70\ntap useBtn\nwait 520\nswipe up\nwait 73\nswipe right\nwait 72\nswipe right\nwait 30\nscreen\n"
			+ "wait 80\nscreen\nwait 190\nscreen\n", Played(",\"LifeCount\":1"), "--seed 1");
		Assert.StartsWith("state 2", s.Screen(0));
		Assert.Contains(" water (", s.Screen(0));
		Assert.Contains("sound jump", s.Screen(1));
		Assert.Contains("sound moruk", s.Screen(1));
		Assert.Contains("sound fart", s.Screen(1));
		Assert.Contains("runner (0.0,", s.Screen(1));
		Assert.StartsWith("state 0", s.Screen(1));
		Assert.StartsWith("state 2", s.Screen(2));
		Assert.Contains("sound crash", s.Screen(2));
		// The crash leaves the chaser within 1.2 behind the runner on z.
		Assert.True(Number(s.Screen(2), @"runner \([-\d.]+, [-\d.]+, ([-\d.]+)") - Number(s.Screen(2), @"chaser \([-\d.]+, [-\d.]+, ([-\d.]+)") < 1.2f);
		Assert.StartsWith("state 3", s.Screen(3));
	}

	[Fact]
	public void ALifeContinuesTheRunAndWithoutOneTheGameOverMenuFollows()
	{
		// With one life, the stop at 680 frames shows state 12, the continue offer, and using it
		// returns to the run.
		Start s = Start.Run(Play + "wait 680\nscreen\ntap useBtn\nwait 20\nscreen\n" + Repeat("wait 30\nscreen\n", 50), Played(",\"LifeCount\":1"));
		Assert.StartsWith("state 12", s.Screen(0));
		Assert.Contains("text healthText: 1", s.Screen(0));
		Assert.Contains("button useBtn", s.Screen(0));
		Assert.StartsWith("state 0", s.Screen(1));
		// After the continue, the runner's z is more than 25 below where it stopped.
		Assert.True(Number(s.Screen(0), @"runner \([-\d.]+, [-\d.]+, ([-\d.]+)") - Number(s.Screen(1), @"runner \([-\d.]+, [-\d.]+, ([-\d.]+)") > 25f);
		Assert.Equal(0, (int)s.Prefs["LifeCount"]);
		// After skipping the offer and the first run print, the rest must be running, then
		// stopped, then game over, with no second offer since no life is left.
		string later = States(s).Substring(2);
		Assert.Matches("^0+2+3+$", later);
	}

	[Fact]
	public void GameOverCountsUpAddsTheBonusAndCoinsSavesTheBestAndSharesIt()
	{
		// A second run, shorter than the first: its game over offers no share.
		Start s = Start.Run("wait 120\ntap playBtn\nwait 650\nscreen\nwait 170\nscreen\ntap shareBtn\nwait 10\ntap playBtn\n"
			+ Repeat("wait 30\ntap shareBtn\n", 40) + "tap mainBtn\nwait 60\nscreen\n",
			Played(",\"ScoreMultiplier\":1.2,\"BestScore\":10,\"EarnedCredit\":100"), "--seed 3");
		Assert.StartsWith("state 3", s.Screen(0));
		Assert.True(Number(s.Screen(0), @"text scoreText: (\d+)") < 59f);
		// The run's 59 plus the bonus 11 (59 × 0.2 = 11.8, whole part) make 70, above the saved
		// best of 10.
		Assert.Contains("text scoreText: 59", s.Screen(1));
		Assert.Contains("text multiText: 11", s.Screen(1));
		Assert.Contains("text totalScoreText: 70", s.Screen(1));
		Assert.Contains("text earnedText: 5", s.Screen(1));
		// Only this first game over offers sharing. The taps during the shorter second run find no
		// share button, so sharePicture appears once, and the screenshot is saved in the data
		// folder.
		Assert.Contains("button shareBtn", s.Screen(1));
		Assert.Equal(1, s.Output.Split("android: sharePicture(" + s.Data).Length - 1);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(s.Data, "TombikScreenShot.png")));
		Assert.StartsWith("state 4", s.Screen(2));
		Assert.Equal(70, (int)s.Prefs["BestScore"]);
		// 100 saved coins plus the 5 earned.
		Assert.Equal(105, (int)s.Prefs["EarnedCredit"]);
		// The built-in pattern "1,2": the first game over shows the interstitial, the second not; the banner shows on each.
		string[] overs = s.Output.Split("Ad mod:");
		Assert.Contains("android: showAd()", overs[1]);
		Assert.Contains("android: showBannerAd(0)", overs[1]);
		Assert.DoesNotContain("android: showAd()", overs[2]);
		Assert.Contains("android: showBannerAd(1)", overs[2]);
	}

	[Fact]
	public void MissionsProgressCompleteWithABannerAndAllThreeRaiseTheBonus()
	{
		// Mission 0 has two plays saved and missions 1 and 2 are finished, so this run completes
		// all three.
		string missions = ",\"missionLastType\":3,\"mission0_type\":1,\"mission0_val\":2,\"mission1_type\":2,\"mission1_finished\":1,\"mission2_type\":3,\"mission2_finished\":1";
		Start s = Start.Run(Play + "wait 700\nscreen\ntap backBtn\nwait 30\nscreen\ntap mainBtn\nwait 60\ntap missionBtn\nwait 20\nscreen\n", Played(missions));
		Assert.StartsWith("state 13", s.Screen(0));
		Assert.Contains("guitext missionDescription: PLAY 3 TIMES (3/3)", s.Screen(0));
		Assert.Contains("text title1: ALL MISSIONS", s.Screen(0));
		Assert.Contains("text valueText: %10", s.Screen(0));
		Assert.StartsWith("state 3", s.Screen(1));
		Assert.Contains("label: REACH 250M WITHOUT JUMP ", s.Screen(2));
		// Finishing all three raises the score multiplier to 1.1 and the play-count level to 1.
		Assert.Equal(1.1, (double)s.Prefs["ScoreMultiplier"], 3);
		Assert.Equal(1, (int)s.Prefs["PLAYCOUNT_LEVEL"]);
	}

	[Fact]
	public void PauseStopsTheRunResumesAfterACountdownAndLeadsToTheMainMenu()
	{
		Start s = Start.Run(Play + "wait 200\ntap pauseBtn\nwait 30\nscreen\nwait 60\nscreen\ntap resumeBtn\nwait 10\nscreen\nwait 250\nscreen\n"
			+ "wait 60\nkey Escape\nwait 50\ntap SettingsBtn\nwait 10\nscreen\ntap closeBtnStyle\nwait 5\ntap mainBtn\nwait 30\nscreen\n"
			+ "wait 60\ntap playBtn\nwait 100\nscreen\n", Played());
		Assert.StartsWith("state 7", s.Screen(0));
		Assert.Contains("text pausedText: Paused", s.Screen(0));
		string runner = Regex.Match(s.Screen(0), "runner .*").Value;
		// While paused, the runner's line is unchanged 60 frames later.
		Assert.Contains(runner, s.Screen(1));
		Assert.StartsWith("state 9", s.Screen(2));
		Assert.Contains("text countDownText: 3", s.Screen(2));
		Assert.StartsWith("state 0", s.Screen(3));
		// After the countdown in state 9, the run goes on and the runner has moved.
		Assert.DoesNotContain(runner, s.Screen(3));
		Assert.StartsWith("state 7", s.Screen(4));
		Assert.Contains("toggle checkBoxStyle", s.Screen(4));
		Assert.StartsWith("state 4", s.Screen(5));
		// Leaving through the main button puts the runner back at the start point.
		Assert.Contains("runner (0.0, 0.0, 2.0)", s.Screen(5));
		// The next run counts its distance from the start point, where the runner still stands.
		Assert.StartsWith("state 0", s.Screen(6));
		Assert.Contains("runner (0.0, -0.1, 2.0)", s.Screen(6));
		Assert.Equal("text distanceText: 0", Regex.Match(s.Screen(6), "text distanceText: .*").Value);
	}
}
