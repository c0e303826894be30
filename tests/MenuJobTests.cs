using Newtonsoft.Json;
using Xunit;

/// <summary>Jobs 1 to 6 of the design, each run through the built start.</summary>
public class MenuJobTests
{
	[Fact]
	public void LaunchShowsTheSplashThenTheMainMenuWithSavedDataAndAdConfig()
	{
		string config = GameData.DEFAULT_AD_CONFIG.Replace("\"InterstailHome\",\"display_status\":true", "\"InterstailHome\",\"display_status\":false");
		string data = Start.NewData(JsonConvert.SerializeObject(new { EarnedCredit = 1234, ad_config = config }));
		Start s = Start.Run("screen\nwait 60\nscreen\n", data);
		Assert.StartsWith("state 11", s.Screen(0));
		Assert.Contains("loaded from disk", s.Output);
		Assert.DoesNotContain("android: showAd", s.Output);
		Assert.Contains("text creditText: 1234", s.Screen());
		Assert.Contains("button playBtn", s.Screen());
		Assert.StartsWith("state 4", s.Screen());
	}
}
