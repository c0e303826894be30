/*
 * Builds single menus by hand in the test process. NewScene gives a reset Host, a fresh data
 * folder and loaded game data. Menu creates the menu for a game state and fills its style and
 * back-button fields, and Host.Begin followed by Host.Frame drives frames. Checks read GUI.Drawn,
 * object positions and the static game data.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The shop's, the runners menu's and the surprise gift's rules, on the game's own menus built in the test process.</summary>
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
		// Each public GUIStyle field gets a style named after the field, so drawn items carry that
		// name; Prices relies on this for priceLabelStyle.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle))) f.SetValue(menu, new GUIStyle(f.Name));
		typeof(T).GetField("backBtn").SetValue(menu, Button("backBtn"));
		return menu;
	}

	private static GameObject Button(string name)
	{
		GameObject button = new GameObject(name);
		// The click handler watches a GUITexture on the same object.
		button.AddComponent<ButtonClickEvent>().button = button.AddComponent<GUITexture>();
		return button;
	}

	private static EasyFontTextMesh Text(string name)
	{
		return new GameObject(name).AddComponent<EasyFontTextMesh>();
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
		// Set after 90 frames, then two frames redraw, so the first two prices become 4000 and
		// 1000.
		GameData.UpdateValMagnet = 3;
		GameData.LifeCount = 2;
		Frames(2);
		Assert.Equal(new[] { "4000", "1000" }, Prices().Take(2));
		// A drag from y 300 to y 600, with the origin at the bottom, moves the finger upward and
		// scrolls to later items priced 1500 and 2500.
		Input.SetTouch(new Vector2(240f, 300f), TouchPhase.Began);
		Host.Frame();
		Input.SetTouch(new Vector2(240f, 600f), TouchPhase.Ended);
		Frames(60);
		Assert.Equal(new[] { "1500", "2500" }, Prices());
	}

	[Fact]
	public void TheRunnersMenuShowsEachRunnerAtTheSameDepth()
	{
		NewScene();
		GameLogic.CURRENT_CHARACTER = 0;
		MeMenu menu = Menu<MeMenu>(GameLogic.GAME_STATE_ME_MENU);
		menu.leftBtn = Button("leftBtn");
		menu.rightBtn = Button("rightBtn");
		menu.selectBtn = Button("selectBtn");
		menu.buyBtn = Button("buyBtn");
		menu.selectBtnTextObj = new GameObject("selectBtnTextObj");
		menu.buyBtnContainer = new GameObject("buyBtnContainer");
		menu.creditText = Text("creditText");
		menu.selectBtnText = Text("selectBtnText");
		menu.ticketText = Text("ticketText");
		menu.buyPriceText = Text("buyPriceText");
		menu.orText = Text("orText");
		menu.buyText = Text("buyText");
		menu.guiSkin = new GUISkin();
		menu.guiMainCharacterPrefab = Host.MakeTemplate(new GameObject("guiMain"));
		menu.guiGirlCharacterPrefab = Host.MakeTemplate(new GameObject("guiGirl"));
		menu.guiFoxCharacterPrefab = Host.MakeTemplate(new GameObject("guiFox"));
		menu.guiZenciCharacterPrefab = Host.MakeTemplate(new GameObject("guiZenci"));
		Host.Begin();
		Frames(30);
		// Each runner preview clone must stand at z 2.459175 to four decimals.
		foreach (string runner in new[] { "guiMain", "guiGirl", "guiFox", "guiZenci" })
			Assert.Equal(2.459175f, GameObject.Find(runner + "(Clone)").transform.position.z, 4);
	}

	/// <summary>
	/// Gift 0 gives 500 coins and gift 1 gives 750. Gift 3 gives one to three lives, and gift 4
	/// gives one or two head starts (minHeadStarts up to twice it).
	/// </summary>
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
		// Kept inactive through Host.Begin and activated once the gift number is set, so the grant
		// runs on enable with the chosen gift.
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
