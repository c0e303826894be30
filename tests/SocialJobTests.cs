/*
 * Runs the built start as a separate process through Start.Run, feeding it a script of taps, waits
 * and screen prints. It then checks the printed screens, the Facebook and Google Play lines in the
 * output, and the saved PlayerPrefs. Each job starts with a first run, connects from the menus,
 * and uses HeadStartRun for a second run.
 */
using Xunit;

/// <summary>Jobs 17 and 18 of the design, each run through the built start: a first run, connecting from
/// the game-over menu, then a second, longer run with a head start.</summary>
public class SocialJobTests
{
	private const string FirstRun = "wait 100\ntap playBtn\nwait 800\n";
	/// <summary>
	/// Taps headStartBtn soon after play, which uses the single HeadStartCount that Played seeds,
	/// then prints a screen mid-run.
	/// </summary>
	private const string HeadStartRun = "tap playBtn\nwait 200\ntap headStartBtn\nwait 30\nscreen\nwait 1500\n";

	private static string Played()
	{
		// Marks help and the mission window as already seen and stores one head start.
		return Start.NewData("{\"isHelpFinished\":1,\"isMissionWindowShowed\":1,\"HeadStartCount\":1}");
	}

	[Fact]
	public void FacebookConnectsSharesRecommendsTradesTicketsAndShowsFriendsOnTheTrack()
	{
		// Screens are indexed in print order: 0 after connecting, 1 after recommending, 2 on the
		// character page, 3 during the head-start run, 4 after it ends, 5 after the share tap.
		Start s = Start.Run(FirstRun + "tap connFaceBtnStyle\nwait 10\nscreen\ntap closeBtnStyle\nwait 60\ntap shareBtn\n"
			+ "tap recommendFbBtnStyle\nwait 5\nscreen\ntap closeBtnStyle\ntap mainBtn\nwait 60\n"
			+ "tap mailBtn\nwait 20\ntap acceptBtnStyle\nwait 5\ntap closeBtnStyle\nwait 20\n"
			+ "tap meBtn\nwait 60\ntap rightBtn\nwait 30\nscreen\ntap rightBtn\nwait 30\ntap selectBtn\nwait 5\ntap backBtn\nwait 60\n"
			+ HeadStartRun + "screen\ntap shareBtnStyle\nwait 60\nscreen\ntap shareBtn\nwait 5\n", Played());
		Assert.DoesNotContain("Exception in", s.Output);
		Assert.Contains("label: You joined to Facebook", s.Screen(0));
		Assert.Contains("label: Ada Lane", s.Screen(0));
		Assert.Contains("facebook: POST /me/scores score=", s.Output);
		Assert.Contains("got new high score", s.Output);
		Assert.Contains("label: You recommended", s.Screen(1));
		// Accepting the mail request sends a ticket back to 1003 and deletes request 2001.
		Assert.Contains("facebook: AppRequest(Send Ticket: Here is a new ticket. Have fun!, to 1003,", s.Output);
		Assert.Contains("facebook: DELETE /2001", s.Output);
		Assert.Contains("text selectBtnText: Select", s.Screen(2));
		Assert.Contains("facebook: AppRequest(Request Ticket: Requested a ticket from you!, to friends chosen, {\"requestType\":1,\"characterIndex\":2})", s.Output);
		Assert.Contains("text friendScoreText: 90", s.Screen(3));
		Assert.Contains("label: You passed", s.Screen(4));
		Assert.Contains("Sam Player passed the high score of", s.Output);
		Assert.Contains("\nbutton shareBtn ", s.Screen(5));
		// Splitting on the phrase and subtracting one counts its occurrences: one new high score
		// per run, two in all.
		Assert.Equal(2, s.Output.Split("got new high score").Length - 1);
		Assert.Equal(1, (int)s.Prefs["isCharacterBuyed02"]);
		Assert.Equal(1, (int)s.Prefs["isFacebookRecommend"]);
		// At least 10000 earned over the connect and recommend steps of this script.
		Assert.True((int)s.Prefs["EarnedCredit"] >= 10000);
	}

	[Fact]
	public void FacebookConnectsFromTheFriendsMenuAndListsTheFriendsScores()
	{
		// A best of 300 saved, ahead of the 30 on Facebook: posted on connect, it passes two friends.
		Start s = Start.Run("wait 60\ntap friendsBtn\nwait 30\ntap connFaceBtnStyle\nwait 30\nscreen\n", Start.NewData("{\"BestScore\":300}"));
		Assert.DoesNotContain("Exception in", s.Output);
		Assert.StartsWith("state 8", s.Screen());
		Assert.Contains("label: Ada Lane\nlabel: 5200", s.Screen());
		Assert.Contains("label: Sam Player\nlabel: 300", s.Screen());
		// Friends 1004 and 1005 are reported as passed by the score of 300.
		Assert.Contains("android: sendBeatedsToServer(1004>1005##1001#300#)", s.Output);
		// Only the 5000 login credit is earned, since this script plays no run.
		Assert.Equal(5000, (int)s.Prefs["EarnedCredit"]);
	}

	[Fact]
	public void GooglePlayConnectsShowsTheLeaderboardAndAchievementsAndReportsTheBest()
	{
		Start s = Start.Run(FirstRun + "tap connGoogleBtnStyle\nwait 10\nscreen\ntap closeBtnStyle\ntap leaderboardBtnStyle\ntap achBtnStyle\n"
			+ HeadStartRun + "tap mainBtn\nwait 60\ntap friendsBtn\nwait 10\ntap meBtn\nwait 60\ntap rightBtn\nwait 30\ntap buyBtn\nwait 10\n", Played());
		Assert.Contains("label: and earned 5000", s.Screen(0));
		Assert.Contains("button achBtnStyle", s.Screen(0));
		// Exactly two leaderboard calls are expected, although the script taps leaderboardBtnStyle
		// only once.
		Assert.Equal(2, s.Output.Split("playgames: showLeaderboard(YOUR_LEADERBOARD_ID, AllTime)").Length - 1);
		Assert.Contains("social: ShowAchievementsUI", s.Output);
		Assert.Matches(@"social: ReportScore\(\d{3,}, YOUR_LEADERBOARD_ID\)", s.Output);
		Assert.Contains("playgames: incrementAchievement(YOUR_ACHIEVEMENT_ID_PLAY_COUNT, 1)", s.Output);
		Assert.Contains("playgames: unlockAchievement(ACHIEVEMENT_ID_CHARACTER_02)", s.Output);
		Assert.Equal(1, (int)s.Prefs["socialType"]);
		// Buying the second character spends 5000 and unlocks its achievement.
		Assert.Equal(5000, (int)s.Prefs["UsedCredit"]);
	}
}
