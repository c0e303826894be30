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

	private static float Number(string screen, string pattern)
	{
		return float.Parse(Regex.Match(screen, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void APlayPreviewsThenRunsAndTheFirstRunTeachesEachMove()
	{
		Start s = Start.Run(Play + "wait 30\nscreen\nwait 320\nscreen\nswipe left\nwait 20\nscreen\nswipe right\nwait 20\nscreen\n"
			+ "swipe up\nwait 40\nscreen\nswipe down\nwait 20\nscreen\ntouch 240 400\ntouch 240 400\nwait 20\nscreen\nwait 180\nscreen\n");
		Assert.StartsWith("state 1", s.Screen(0));
		Assert.StartsWith("state 0", s.Screen(1));
		Assert.Contains("picture helpLeft", s.Screen(1));
		Assert.Contains("runner (-2.0,", s.Screen(2));
		Assert.Contains("picture helpRight", s.Screen(2));
		Assert.Contains("picture helpUp", s.Screen(3));
		Assert.Contains("sound jump", s.Screen(4));
		Assert.True(Number(s.Screen(4), @"runner \([-\d.]+, ([-\d.]+),") > 1f);
		Assert.Contains("picture helpDown", s.Screen(4));
		Assert.Contains("sound crouch", s.Screen(5));
		Assert.Contains("picture helpTornado", s.Screen(5));
		Assert.Contains("picture helpGo", s.Screen(6));
		Assert.Equal(1, (int)s.Prefs["isHelpFinished"]);
		Assert.Equal("text distanceText: 0", Regex.Match(s.Screen(6), "text distanceText: .*").Value);
		Assert.True(Number(s.Screen(7), @"distanceText: (\d+)") > 20f);
		Assert.True(Number(s.Screen(7), @"chaser \([-\d.]+, [-\d.]+, ([-\d.]+)") < Number(s.Screen(7), @"runner \([-\d.]+, [-\d.]+, ([-\d.]+)"));
	}
}
