using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The shop's and the surprise gift's rules, on the game's own menus built in the test process.</summary>
public class MenuRuleTests
{
	private static void NewScene()
	{
		Host.Reset();
		Host.DataPath = Start.NewData();
		GameData.LoadGameData();
	}

	private static T Menu<T>(int state) where T : BaseMenuControl, new()
	{
		GameLogic.CURRENT_GAME_STATE = state;
		T menu = new GameObject(typeof(T).Name).AddComponent<T>();
		menu.MenuStateId = state;
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle))) f.SetValue(menu, new GUIStyle(f.Name));
		GameObject back = new GameObject("backBtn");
		back.AddComponent<ButtonClickEvent>().button = back.AddComponent<GUITexture>();
		typeof(T).GetField("backBtn").SetValue(menu, back);
		return menu;
	}

	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Frame();
	}

	private static string[] Prices()
	{
		return GUI.Drawn.Where(d => d.Style == "priceLabelStyle").Select(d => d.Text).ToArray();
	}

	[Fact]
	public void ShopPricesGrowWithUpgradeLevelAndBoostCount()
	{
		NewScene();
		Menu<ShopMenu>(GameLogic.GAME_STATE_SHOP_MENU).creditText = new GameObject("creditText").AddComponent<EasyFontTextMesh>();
		Host.Begin();
		Frames(90);
		GameData.UpdateValMagnet = 3;
		GameData.LifeCount = 2;
		Frames(2);
		Assert.Equal(new[] { "4000", "1000" }, Prices().Take(2));
		Input.SetTouch(new Vector2(240f, 300f), TouchPhase.Began);
		Host.Frame();
		Input.SetTouch(new Vector2(240f, 600f), TouchPhase.Ended);
		Frames(60);
		Assert.Equal(new[] { "1500", "2500" }, Prices());
	}

	[Theory]
	[InlineData(0, 500, 0, 0, 0)]
	[InlineData(1, 750, 0, 0, 0)]
	[InlineData(3, 0, 1, 3, 0)]
	[InlineData(4, 0, 0, 0, 1)]
	public void AGiftGrantsCoinsLivesOrHeadStarts(int gift, int coins, int minLives, int maxLives, int minHeadStarts)
	{
		NewScene();
		SuprizeMenu menu = Menu<SuprizeMenu>(GameLogic.GAME_STATE_SUPRIZE_MENU);
		menu.credit = new GameObject("credit");
		menu.health = new GameObject("health");
		menu.headStart = new GameObject("headStart");
		menu.gameObject.SetActive(false);
		Host.Begin();
		SuprizeMenu.MobileGiftNumber = gift;
		menu.gameObject.SetActive(true);
		Assert.Equal(coins, GameData.EarnedCredit);
		Assert.InRange(GameData.LifeCount, minLives, maxLives);
		Assert.InRange(GameData.HeadStartCount, minHeadStarts, minHeadStarts * 2);
		Assert.Equal(coins, PlayerPrefs.GetInt("EarnedCredit"));
	}
}
