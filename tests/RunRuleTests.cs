/*
 * Checks the runner's rules and the game-over ad rule by calling the game's private methods
 * through reflection, with no frames running. Runner and the interstitial test both begin with
 * FreshGame, which resets the static state that every assertion reads (GameData, GameLogic, the
 * mission list). Runner then fills the controller's public and private references and calls
 * resetFeatures last. Each test drives handlers such as controlTombik, OnTriggerEnter or OnEnable
 * directly, then asserts on static flags, credit, game state or captured console output.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The run's rules through the game's own methods, on objects under an inactive root (so that no
// frame runs them).
public class RunRuleTests
{
	/// <summary>
	/// Built once for the class; Child parents every test object under it, so each one inherits its
	/// inactive state.
	/// </summary>
	private static readonly GameObject root = Root();

	private static GameObject Root()
	{
		GameObject g = new GameObject("rules");
		g.SetActive(false);
		return g;
	}

	private static GameObject Child(string name)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = root.transform;
		return g;
	}

	private static void Set(object o, string field, object value)
	{
		// Only instance non-public fields are found; a public or misspelled name makes GetField
		// return null, and SetValue then throws.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	private static void Call(object o, string method, params object[] args)
	{
		// GetMethod by name alone throws AmbiguousMatchException if the name is overloaded, so it
		// suits only methods with a single overload.
		o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}

	private static void FreshGame()
	{
		// A new GUID folder per call means LoadGameData starts from a folder that no earlier test
		// has saved into.
		Host.DataPath = Path.Combine(Path.GetTempPath(), "runrules-" + System.Guid.NewGuid());
		GameData.LoadGameData();
		GameData.isSoundEnabled = false;
		MissionControl.missionList.Clear();
		// Replaces whatever missions earlier tests left with three fresh ones, indexed 0 to 2.
		for (int i = 0; i < 3; i++) MissionControl.missionList.Add(new MissionControl.Mission(i));
		GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_RUN;
		GameLogic.currentCredit = 0;
	}

	// A runner as TombikController.Start leaves it.
	private static TombikController Runner()
	{
		FreshGame();
		GameObject go = Child("runner");
		TombikController t = go.AddComponent<TombikController>();
		t.zipzip = Child("zipzip");
		t.zipzip.AddComponent<Renderer>();
		// One ParticleSystem serves as both the magnetic and the collect-credit effect.
		t.magneticParticleSys = t.collectCreditPs = go.AddComponent<ParticleSystem>();
		t.damageObject = Child("damageObject");
		Set(t, "trans", go.transform);
		Set(t, "anim", go.AddComponent<Animator>());
		Set(t, "cCollider", go.AddComponent<CapsuleCollider>());
		Set(t, "damageCollider", t.damageObject.AddComponent<SphereCollider>());
		Set(t, "followTombikScript", Child("Main Camera").AddComponent<CameraControl>());
		Set(t, "morukController", Child("moruk").AddComponent<MorukController>());
		Call(t, "resetFeatures");
		return t;
	}

	[Fact]
	public void PowerUpsLastTwoSecondsMorePerUpgradeLevel()
	{
		TombikController t = Runner();
		Call(t, "setZipzipEnabled", true);
		// An elapsed 20.5 s lies between the level-2 and level-3 durations, so the same count
		// keeps zipzip on at level 3 and ends it at level 2.
		TombikController.zipzipTimeCount = 20.5f;
		GameData.UpdateValZipzip = 3;
		Call(t, "controlTombik");
		Assert.True(TombikController.isZipzip);
		GameData.UpdateValZipzip = 2;
		Call(t, "controlTombik");
		Assert.False(TombikController.isZipzip);
	}

	[Fact]
	public void AStormTakesAStoredCharge()
	{
		TombikController t = Runner();
		// With no stored charge, enabling does nothing. With one, storm starts and the saved count
		// drops to 0; the -1 default would show that nothing was saved.
		GameData.StormCount = 0;
		Call(t, "setStormEnabled", true);
		Assert.False(TombikController.isStorm);
		GameData.StormCount = 1;
		Call(t, "setStormEnabled", true);
		Assert.True(TombikController.isStorm);
		Assert.Equal(0, PlayerPrefs.GetInt("StormCount", -1));
	}

	[Fact]
	public void X2DoublesACoinAndACoinCountsOnce()
	{
		TombikController t = Runner();
		GameObject coin = Child("coin");
		coin.tag = "credit";
		BoxCollider c = coin.AddComponent<BoxCollider>();
		Call(t, "OnTriggerEnter", c);
		// A second trigger from the same coin must add nothing, so credit stays at 1.
		Call(t, "OnTriggerEnter", c);
		Assert.Equal(1, GameLogic.currentCredit);
		// With the coin active again and x2 on, a single pickup raises credit from 1 to 3.
		coin.SetActive(true);
		Call(t, "setX2Enabled", true);
		Call(t, "OnTriggerEnter", c);
		Assert.Equal(3, GameLogic.currentCredit);
	}

	[Fact]
	public void ANearMissSendsBackALaneAndASecondIsACrash()
	{
		TombikController t = Runner();
		GameObject barrier = Child("barrierRock");
		barrier.tag = "barrier";
		// Barrier at x 2, runner at x 1, moving from lane 0 to lane 2. The first hit sends
		// horizontalPosition back to oldHorizontalPosition (0) and keeps the run going.
		barrier.transform.position = new Vector3(2f, 0f, 1f);
		t.transform.position = new Vector3(1f, 0f, 0f);
		TombikController.oldHorizontalPosition = 0f;
		TombikController.horizontalPosition = 2f;
		MorukController moruk = (MorukController)typeof(TombikController).GetField("morukController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(t);
		moruk.closeTrace = false;
		Collider b = barrier.AddComponent<BoxCollider>();
		// The contact's own collider is the damage sphere, which marks the hit as a damage-side
		// collision.
		Collision hit = new Collision { collider = b, contacts = new ContactPoint[] { new ContactPoint { thisCollider = t.damageObject.GetComponent<SphereCollider>() } } };
		Call(t, "OnCollisionEnter", hit);
		Assert.Equal(0f, TombikController.horizontalPosition);
		Assert.Equal(GameLogic.GAME_STATE_RUN, GameLogic.CURRENT_GAME_STATE);
		Assert.True(moruk.closeTrace);
		Call(t, "OnCollisionEnter", hit);
		Assert.Equal(GameLogic.GAME_STATE_GAMEOVER, GameLogic.CURRENT_GAME_STATE);
	}

	[Fact]
	public void TheInterstitialShowsAtEachCountOfItsPatternUnlessCoinsWereBought()
	{
		FreshGame();
		GameData.currentAdConfig = JsonConvert.DeserializeObject<AdvertiseConfig>(GameData.DEFAULT_AD_CONFIG);
		GameOverMenu menu = Child("gameOver").AddComponent<GameOverMenu>();
		TextWriter console = System.Console.Out;
		StringWriter printed = new StringWriter();
		// The menu's ad calls are seen only as console lines such as "android: showAd(", so output
		// is redirected to be read.
		System.Console.SetOut(printed);
		string shown = string.Empty;
		try
		{
			for (int i = 0; i < 8; i++)
			{
				// From the sixth game over on, bought credit is set, so indices 5 to 7 give "."
				// whatever the pattern says.
				if (i == 5) GameData.BuyedCredit = 5000;
				printed.GetStringBuilder().Clear();
				Call(menu, "OnEnable");
				shown += printed.ToString().Contains("android: showAd(") ? "x" : ".";
			}
			// At its count with no advertiser left to pick, no interstitial shows and the banner still does.
			GameData.BuyedCredit = 0;
			GameData.PatternCount = 1;
			GameData.currentAdConfig.getAdvertiseItemByType("Interstail").getAdvertiserItems().Clear();
			printed.GetStringBuilder().Clear();
			Call(menu, "OnEnable");
			Assert.DoesNotContain("android: showAd(", printed.ToString());
			Assert.Contains("android: showBannerAd(1)", printed.ToString());
			Call(menu, "OnDisable");
		}
		finally
		{
			// Restores the console even when an assertion above throws.
			System.Console.SetOut(console);
		}
		// The built-in pattern "1,2": after the first game over, then every second one.
		Assert.Equal("x.x.x...", shown);
	}
}
