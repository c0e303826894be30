/*
 * Checks that the weighted pick never returns a zero-weight advertiser and leaves the list
 * unchanged. It also checks that the pick gives null when the list is empty or the exclusion
 * removes the only advertiser.
 */
using System.Collections.Generic;
using Xunit;

public class AdHelperTests
{
	private static AdvertiserItem Ad(string name, int weight)
	{
		return new AdvertiserItem(name, "id", weight, true, false, false);
	}

	[Fact]
	public void WeightedPickOnlyTakesAdvertisersWithWeight()
	{
		List<AdvertiserItem> ads = new List<AdvertiserItem> { Ad("a", 0), Ad("b", 100), Ad("c", 0) };
		for (int i = 0; i < 20; i++) Assert.Equal("b", AdHelper.getWeightedRandomAd(ads).getName());
		Assert.Equal(3, ads.Count);
		// None to pick, or none left after the exclusion: no advertiser.
		Assert.Null(AdHelper.getWeightedRandomAd(new List<AdvertiserItem>()));
		Assert.Null(AdHelper.getWeightedRandomAdWithExclude(new List<AdvertiserItem> { Ad("b", 100) }, "b"));
	}
}
