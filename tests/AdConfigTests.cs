/*
 * Checks how the ad configuration reaches the game. A server reply of the form {s, m, d} given to
 * ADListener becomes the current config, is saved under ad_config, and switches AdMob through
 * device calls that print to the console. Output captures those prints by swapping Console.Out.
 * For socket fetches it keeps polling until the expected text or state appears. The socket and
 * main-menu tests serve the config with AdServer on a local TcpListener. The main-menu test passes
 * its port to the started game through AD_SERVER_PORT.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class AdConfigTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a reset Host and its
	/// own empty data folder.
	/// </summary>
	public AdConfigTests()
	{
		Host.Reset();
		Host.DataPath = Start.NewData();
	}

	private static string Config(bool inter, bool interAdMob, bool banner, bool bannerAdMob)
	{
		// Doubled braces are literal braces for string.Format. {0} is the advertise type, {1} its
		// display status and {2} the ADMob advertiser's status, while AppLovin is always off and
		// Other always on.
		string item = "{{\"advertise_type\":\"{0}\",\"display_status\":{1},\"display_pattern\":\"1\",\"advertisers\":[{{\"name\":\"ADMob\",\"display_percentage\":50,\"display_status\":{2}}},{{\"name\":\"AppLovin\",\"display_percentage\":50,\"display_status\":false}},{{\"name\":\"Other\",\"display_percentage\":50,\"display_status\":true}}]}}";
		return "{\"adverts\":[" + string.Format(item, "Interstail", inter ? "true" : "false", interAdMob ? "true" : "false") + "," + string.Format(item, "Banner", banner ? "true" : "false", bannerAdMob ? "true" : "false") + "]}";
	}

	private static string Reply(string config)
	{
		// Wraps the config as a successful reply, with s true and m 0, carrying the config string
		// as d.
		return Newtonsoft.Json.JsonConvert.SerializeObject(new { s = true, m = 0, d = config });
	}

	/// <summary>What the code prints (Debug.Log, the device's calls) while it runs.</summary>
	private static string Output(Action run, Func<string, bool> until = null)
	{
		StringWriter writer = new StringWriter();
		TextWriter old = Console.Out;
		// Synchronized because socket callbacks may print from other threads while the test reads
		// the text.
		Console.SetOut(TextWriter.Synchronized(writer));
		try
		{
			run();
			// With a predicate, waits in 50 ms steps until it holds, for at most 100 steps (about
			// five seconds); without one, it returns at once.
			for (int i = 0; until != null && !until(writer.ToString()) && i < 100; i++) Thread.Sleep(50);
		}
		finally
		{
			Console.SetOut(old);
		}
		return writer.ToString();
	}

	/// <summary>
	/// The AdMob calls pass true (disabled) unless both the type and its ADMob advertiser are on.
	/// In the first row the interstitial is off, so it is disabled. The banner is on but ADMob is
	/// not, so it is disabled too.
	/// </summary>
	[Theory]
	[InlineData(false, true, true, false, "true", "true")]
	[InlineData(true, true, false, true, "false", "true")]
	public void ServerReplyBecomesTheConfigAndSwitchesAdMob(bool inter, bool interAdMob, bool banner, bool bannerAdMob, string interOff, string bannerOff)
	{
		string config = Config(inter, interAdMob, banner, bannerAdMob);
		string output = Output(() => new GameObject("ADListener").AddComponent<ADListener>().updateCurrentAdConfig(Reply(config)));
		Assert.Contains("android: setADMobInterstailDisable(" + interOff + ")", output);
		Assert.Contains("android: setADMobBannerDisable(" + bannerOff + ")", output);
		Assert.Equal(config, PlayerPrefs.GetString("ad_config"));
		Assert.Same(GameData.serverAdConfig, GameData.currentAdConfig);
		// Interstail keeps only the enabled ADMob and Other, while the banner's list is expected
		// to hold all three advertisers even when ADMob is off.
		Assert.Equal(new[] { "ADMob", "Other" }, GameData.currentAdConfig.getAdvertiseItemByType("Interstail").getAdvertiserItems().Select(a => a.getName()));
		Assert.Equal(3, GameData.currentAdConfig.getAdvertiseItemByType("Banner").getAdvertiserItems().Count);
	}

	[Fact]
	public void ErrorOrEmptyReplyLeavesTheConfig()
	{
		AdvertiseConfig kept = new AdvertiseConfig();
		GameData.currentAdConfig = kept;
		PlayerPrefs.SetString("ad_config", "kept");
		ADListener listener = new GameObject("ADListener").AddComponent<ADListener>();
		string output = Output(() =>
		{
			// An error reply (s false) and an empty string must both leave config, prefs and AdMob
			// calls untouched.
			listener.updateCurrentAdConfig("{\"s\":false,\"m\":1}");
			listener.updateCurrentAdConfig(string.Empty);
		});
		Assert.DoesNotContain("setADMob", output);
		Assert.Same(kept, GameData.currentAdConfig);
		Assert.Equal("kept", PlayerPrefs.GetString("ad_config"));
	}

	[Fact]
	public void SocketClientsFetchTheConfigFromTheServer()
	{
		// The client is expected to reach port 5017, where both servers below listen.
		AsynchronousClient.serverAddress = "127.0.0.1";
		ClientRequest request = new ClientRequest(15);
		request.setCommand(RequestCommand.ADVERTISE_CONFIG);
		// A first try while no server listens fails and does not hold up the next.
		Output(() => AsynchronousClient.sendData(request), text => text.Contains("SocketException"));
		TcpListener server = new TcpListener(IPAddress.Loopback, 5017);
		server.Start();
		new Thread(() => AdServer.Serve(server, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ad_config.json")))) { IsBackground = true }.Start();
		TcpListener changed = null;
		try
		{
			// Cleared so the poll can tell when the reply's callback has set a new config.
			GameData.currentAdConfig = null;
			Output(() => AsynchronousClient.sendData(request), text => GameData.currentAdConfig != null);
			AdvertiseItem inter = GameData.currentAdConfig.getAdvertiseItemByType("Interstail");
			Assert.Equal("2,3", inter.getDisplayPattern());
			Assert.Equal(new[] { "AppLovin" }, inter.getAdvertiserItems().Select(a => a.getName()));
			// A later fetch takes the server's new config, not the reply before.
			server.Stop();
			// A new listener on the same port serves a config whose interstitial pattern is 1 and
			// whose advertisers are ADMob and Other.
			changed = new TcpListener(IPAddress.Loopback, 5017);
			changed.Start();
			new Thread(() => AdServer.Serve(changed, Config(true, true, true, true))) { IsBackground = true }.Start();
			GameData.currentAdConfig = null;
			Output(() => AsynchronousClient.sendData(request), text => GameData.currentAdConfig != null);
			inter = GameData.currentAdConfig.getAdvertiseItemByType("Interstail");
			Assert.Equal("1", inter.getDisplayPattern());
			Assert.Equal(new[] { "ADMob", "Other" }, inter.getAdvertiserItems().Select(a => a.getName()));
			// The synchronous client prints the raw reply, whose d field holds the config as an
			// escaped JSON string.
			string output = Output(() => SynchronousSocketClient.sendToServer(request), text => text.Contains("Client received"));
			Assert.Contains("Client received: {\"s\":true,\"m\":0,\"d\":\"{", output);
		}
		finally
		{
			server.Stop();
			if (changed != null) changed.Stop();
		}
	}

	[Fact]
	public void MainMenuRefreshesTheConfigFromTheServerAndSavesIt()
	{
		string config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ad_config.json"));
		// Port 0 lets the system pick a free port, read back from LocalEndpoint.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		string port = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
		new Thread(() => AdServer.Serve(server, config)) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("AD_SERVER_PORT", port);
		try
		{
			// 120 frames give the main menu time to request the config and apply the reply.
			Start first = Start.Run("wait 120\n");
			Assert.Contains("android: sendServer({\"c\":\"ADVERTISE_CONFIG\"", first.Output);
			Assert.Contains("android: setADMobInterstailDisable(true)", first.Output);
			Assert.Contains("android: setADMobBannerDisable(false)", first.Output);
			Assert.Equal(config, (string)first.Prefs["ad_config"]);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("AD_SERVER_PORT", null);
		}
	}

	[Fact]
	public void BoughtPacksAreCredited()
	{
		GameData data = new GameObject("GameData").AddComponent<GameData>();
		GameData.BuyedCredit = 0;
		// The tombik_coin_001 pack credits 5000 and an unknown id adds nothing. The old total of
		// 1200 is then added, 5000 + 1200 = 6200, and saved under BuyedCredit.
		data.setBuyedCredit("tombik_coin_001");
		data.setBuyedCredit("unknown");
		Assert.Equal(5000, GameData.BuyedCredit);
		data.setBuyedOldTotalCredit("1200");
		Assert.Equal(6200, GameData.BuyedCredit);
		Assert.Equal(6200, PlayerPrefs.GetInt("BuyedCredit"));
	}
}
