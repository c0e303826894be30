/*
 * Static game state shared across the program, together with the bridge to the host Android
 * activity. Scores, credits, power-up counts and upgrade values, owned characters and settings
 * live in public static fields that other classes read and write directly. SaveGameData and
 * LoadGameData move a fixed subset of these fields to and from PlayerPrefs under matching keys, so
 * a field added to one method needs the same key in the other. The instance methods receive
 * purchase and recommend results as strings, change the credit fields and save at once. The
 * remaining static helpers call Java methods on the current Android activity and fall back to
 * fixed values on other platforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {

	/// <summary>
	/// Built-in ad setup as JSON text. Each entry covers one ad slot type and has an on/off
	/// display_status, its providers with a display_percentage, and a display_pattern string. The
	/// in-house entries list a store link and icon instead.
	/// </summary>
	public const string DEFAULT_AD_CONFIG = "{\"adverts\":[{\"advertise_type\":\"Banner\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Interstail\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"InterstailHome\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"Video\",\"display_status\":true,\"advertisers\":[{\"name\":\"Vungle\",\"init_id\":\"XDDGFFDCCDD\",\"display_status\":true,\"display_percentage\":100}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Reward\",\"display_status\":true,\"advertisers\":[{\"name\":\"Kiip\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true,\"soft_mode\":true,\"hard_mode\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"InHouse\",\"display_status\":false,\"inhouse_detail\":[{\"inhouse_url\":\"https://store.example/apps/details?id=com.example.racer&hl=tr\",\"inhouse_icon\":\"https://images.example/racer_icon_w96.png\",\"inhouse_icon_hoover\":\"https://images.example/racer_icon_w96.png\"}]},{\"advertise_type\":\"InHouseGameOver\",\"display_status\":true,\"inhouse_detail\":[{\"inhouse_url\":\"https://store.example/apps/details?id=com.example.flashlight\",\"inhouse_icon\":\"https://images.example/flashlight_icon_w300.png\",\"inhouse_icon_hoover\":\"https://images.example/flashlight_icon_w300.png\"},{\"inhouse_url\":\"https://store.example/apps/details?id=com.example.moto\",\"inhouse_icon\":\"https://images.example/moto_icon_w300.png\",\"inhouse_icon_hoover\":\"https://images.example/moto_icon_w300.png\"}]}]}";  
	public static AdvertiseConfig defaultAdConfig = null;		

	public const string SERVER_AD_CONFIG = null;
	public static AdvertiseConfig serverAdConfig = null;
	
	public static AdvertiseConfig currentAdConfig = null;

	public const string GoogleScoreBoardId = "YOUR_LEADERBOARD_ID";

	public static bool isHelpFinished;
	
	/// <summary>
	/// Persisted under the key "isFacebookEnabled". Score reporting and achievements in GameLogic
	/// only run when this is true and socialType is 1.
	/// </summary>
	public static bool isSocialEnabled;
	public static bool isFacebookRecommend;
	public static int socialType; // 0 - FB, 1 - GPGS
	public static bool isFacebookLoginCreditEarned;
	public static string meId = string.Empty;
	public static string meName = string.Empty;
	public static string beatedFriendName = string.Empty;
	
	public static int BestScore = 0;
	/// <summary>
	/// The three credit counters are stored separately and only combined in GetAvailCredit, so
	/// spending adds to UsedCredit instead of lowering the other two.
	/// </summary>
	public static int BuyedCredit = 0;
	public static int UsedCredit = 0;
	public static int EarnedCredit = 0;
	public static int LifeCount = 0;
	public static int HeadStartCount = 0;
	public static int StormCount = 0;
	public static float UpdateValHeadStart = 0.0f;
	public static float UpdateValZipzip = 0.0f;
	public static float UpdateValX2 = 0.0f;
	public static float UpdateValMagnet = 0.0f;
	public static float UpdateValStorm = 0.0f;

	public static int SelectedGameCharacter = 0;
	public static bool isCharacterBuyed01 = true;
	public static bool isCharacterBuyed02 = false;//TombikKitty
	public static bool isCharacterBuyed03 = false;//GangnamDolphin
	public static bool isCharacterBuyed04 = false;//FlyingYonex

	public static int PatternCount = 0;
	public static int HomePatternCount = 0;
	public static int HomePatternIndex = 0;
	public static int PatternIndex = 0;

	/// <summary>
	/// The final score is currentDistance times this value, cut to an int. GameLogic raises it by
	/// 0.1 each time a block of missions is completed.
	/// </summary>
	public static float ScoreMultiplier = 1.0f;
	
	public static bool newSession = true;
	
	public static bool isSoundEnabled = true;
	public static bool isMusicEnabled = true;
	
	public static int FbScore = 0;
	
	public static List<FbFriend> friendList = new List<FbFriend>();
	public static List<FbRequest> requestList = new List<FbRequest>();

	public static List<FbFriend> newBeatedList = new List<FbFriend>();
	public static List<FbFriend> oldBeatedList = new List<FbFriend>();
	
	public static bool isNewRequestsAvailable = false;
	public static bool isRequestlistModified = false;

	public static bool isMissionWindowShowed = false;

	public static int RunCount = 0;

	/// <summary>
	/// Example: bought 5000, earned 1200, used 3000 gives 3200 available.
	/// </summary>
	public static int GetAvailCredit(){
		return BuyedCredit + EarnedCredit - UsedCredit;
	}
	
	public static void AddEarnedCredit(int c){
		EarnedCredit += c;
	}

	/// <summary>
	/// Booleans are stored as 1 or 0 ints. Friend and request lists, FbScore, pattern counters and
	/// session flags are not written here, so they only live for the current run. PlayerPrefs.Save
	/// at the end flushes everything to disk in one step.
	/// </summary>
	public static void SaveGameData()
	{
		PlayerPrefs.SetInt("isFacebookEnabled", isSocialEnabled == true ? 1 : 0);
		PlayerPrefs.SetInt("isFacebookRecommend", isFacebookRecommend == true ? 1 : 0);
		PlayerPrefs.SetInt("isFacebookLoginCreditEarned", isFacebookLoginCreditEarned == true ? 1 : 0);
		PlayerPrefs.SetInt("isHelpFinished", isHelpFinished == true ? 1 : 0);
		PlayerPrefs.SetInt("isMissionWindowShowed", isMissionWindowShowed == true ? 1 : 0);
		
		PlayerPrefs.SetString("meId", meId);
		PlayerPrefs.SetString("meName", meName);
		PlayerPrefs.SetInt("BestScore", BestScore);
		
		PlayerPrefs.SetInt("socialType", socialType);
		
		PlayerPrefs.SetInt("BuyedCredit", BuyedCredit);
		PlayerPrefs.SetInt("EarnedCredit", EarnedCredit);
		PlayerPrefs.SetInt("UsedCredit", UsedCredit);
		PlayerPrefs.SetInt("LifeCount", LifeCount);
		PlayerPrefs.SetInt("HeadStartCount", HeadStartCount);
		PlayerPrefs.SetInt("StormCount", StormCount);
		PlayerPrefs.SetFloat("UpdateValHeadStart",UpdateValHeadStart);
		PlayerPrefs.SetFloat("UpdateValZipzip", UpdateValZipzip);
		PlayerPrefs.SetFloat("UpdateValX2", UpdateValX2);
		PlayerPrefs.SetFloat("UpdateValMagnet", UpdateValMagnet);
		PlayerPrefs.SetFloat("UpdateValStorm", UpdateValStorm);
		
		PlayerPrefs.SetFloat("ScoreMultiplier", ScoreMultiplier);

		PlayerPrefs.SetInt("isCharacterBuyed01",isCharacterBuyed01==true?1:0);
		PlayerPrefs.SetInt("isCharacterBuyed02",isCharacterBuyed02==true?1:0);
		PlayerPrefs.SetInt("isCharacterBuyed03",isCharacterBuyed03==true?1:0);
		PlayerPrefs.SetInt("isCharacterBuyed04", isCharacterBuyed04 == true ? 1 : 0);
		PlayerPrefs.SetInt("SelectedGameCharacter", SelectedGameCharacter);

		PlayerPrefs.SetInt("isSoundEnabled", isSoundEnabled == true ? 1 : 0);
		PlayerPrefs.SetInt("isMusicEnabled", isMusicEnabled == true ? 1 : 0);

		PlayerPrefs.SetInt("RunCount", RunCount);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// The fallbacks apply on first launch or when a key is missing. The first character starts as
	/// owned, sound and music start on, ScoreMultiplier starts at 1, and StormCount starts at 4,
	/// unlike its field initializer of 0. Any stored int other than 1 reads as false for the
	/// boolean flags.
	/// </summary>
	public static void LoadGameData()
	{
		isSocialEnabled = PlayerPrefs.GetInt("isFacebookEnabled", 0) == 1 ? true : false;
		isFacebookRecommend = PlayerPrefs.GetInt("isFacebookRecommend", 0) == 1 ? true : false;
		isFacebookLoginCreditEarned = PlayerPrefs.GetInt("isFacebookLoginCreditEarned", 0) == 1 ? true : false;
		isHelpFinished = PlayerPrefs.GetInt("isHelpFinished", 0) == 1 ? true : false;
		isMissionWindowShowed = PlayerPrefs.GetInt("isMissionWindowShowed", 0) == 1 ? true : false;

		meId = PlayerPrefs.GetString("meId", string.Empty);
		meName = PlayerPrefs.GetString("meName", string.Empty);
		BestScore = PlayerPrefs.GetInt("BestScore",0);
		
		socialType = PlayerPrefs.GetInt("socialType", 0);
		
		BuyedCredit = PlayerPrefs.GetInt("BuyedCredit",0);
		EarnedCredit = PlayerPrefs.GetInt("EarnedCredit",0);
		UsedCredit = PlayerPrefs.GetInt("UsedCredit",0);

		LifeCount = PlayerPrefs.GetInt("LifeCount",0);
		HeadStartCount = PlayerPrefs.GetInt("HeadStartCount",0);
		StormCount = PlayerPrefs.GetInt("StormCount",4);
		
		UpdateValHeadStart = PlayerPrefs.GetFloat("UpdateValHeadStart", 0.0f);
		UpdateValZipzip = PlayerPrefs.GetFloat("UpdateValZipzip", 0.0f);
		UpdateValX2 = PlayerPrefs.GetFloat("UpdateValX2", 0.0f);
		UpdateValMagnet = PlayerPrefs.GetFloat("UpdateValMagnet", 0.0f);
		UpdateValStorm = PlayerPrefs.GetFloat("UpdateValStorm", 0.0f);
		ScoreMultiplier = PlayerPrefs.GetFloat("ScoreMultiplier", 1.0f);

		isCharacterBuyed01 = PlayerPrefs.GetInt("isCharacterBuyed01",1)==1?true:false;
		isCharacterBuyed02 = PlayerPrefs.GetInt("isCharacterBuyed02",0)==1?true:false;
		isCharacterBuyed03 = PlayerPrefs.GetInt("isCharacterBuyed03",0)==1?true:false;
		isCharacterBuyed04 = PlayerPrefs.GetInt("isCharacterBuyed04", 0) == 1 ? true : false;
		SelectedGameCharacter = PlayerPrefs.GetInt("SelectedGameCharacter",0);

		isSoundEnabled = PlayerPrefs.GetInt("isSoundEnabled", 1) == 1 ? true : false;
		isMusicEnabled = PlayerPrefs.GetInt("isMusicEnabled", 1) == 1 ? true : false;

		RunCount = PlayerPrefs.GetInt("RunCount",0);
	}

	/// <summary>
	/// On Android this gets the static currentActivity from UnityPlayer and calls the Java method
	/// named methodName with one string argument, returning its string result. The using blocks
	/// release both Java references after the call. On any other platform it returns string.Empty
	/// without calling anything.
	/// </summary>
	public static string CallAndroidMethodCurrentActivityStr(string methodName,string param){
		if (Application.platform == RuntimePlatform.Android)
		{
			using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(var activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity")){
					return activity.Call<string>(methodName,param);
				}
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Same bridge as the string version, but it expects an int result. Off Android it returns -1,
	/// which callers such as IsNotifEnabled treat as "not 1".
	/// </summary>
	public static int CallAndroidMethodCurrentActivity(string methodName,string param){
		if (Application.platform == RuntimePlatform.Android)
		{
			using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(var activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity")){
					return activity.Call<int>(methodName,param);
				}
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Every call adds 5000 earned credit and saves at once. It then sets GameOverMenu's flag so
	/// that menu shows its recommend window.
	/// </summary>
	public void catchRecommendFromAndroid(string val)
	{
		isFacebookRecommend = true;
		EarnedCredit += 5000;
		
		SaveGameData();
		GameOverMenu.isShowRecommendFacebookWindow = true;
	}
	
	/// <summary>
	/// The string must be a whole number. Otherwise int.Parse throws, and nothing is added or
	/// saved.
	/// </summary>
	public void setBuyedOldTotalCredit(string credit)
	{
		BuyedCredit += int.Parse(credit);
		SaveGameData();
	}
	
	/// <summary>
	/// Each known product id adds a fixed amount to BuyedCredit and saves right away. The ids are
	/// all different, so at most one branch runs. An unknown id changes nothing and saves nothing,
	/// and a null id throws on the first Equals call.
	/// </summary>
	public void setBuyedCredit(string creditType)
	{
		if(creditType.Equals("tombik_coin_001"))
		{
			Debug.Log("5.000 COIN ADDED");
			BuyedCredit += 5000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_002"))
		{
			Debug.Log("12.000 COIN ADDED");
			BuyedCredit += 12000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_003"))
		{
			Debug.Log("20.000 COIN ADDED");
			BuyedCredit += 20000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_004"))
		{
			Debug.Log("50.000 COIN ADDED");
			BuyedCredit += 50000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_005"))
		{
			Debug.Log("120.000 COIN ADDED");
			BuyedCredit += 120000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_006"))
		{
			Debug.Log("200.000 COIN ADDED");
			BuyedCredit += 200000;
			SaveGameData();
		}
		
		if(creditType.Equals("tombik_coin_007"))
		{
			Debug.Log("500.000 COIN ADDED");
			BuyedCredit += 500000;
			SaveGameData();
		}		
	}

	/// <summary>
	/// Passes null as the Java argument.
	/// </summary>
	public static void sendPlayCount(){
		CallAndroidMethodCurrentActivity("sendPlayCount",null);
	}
	
	/// <summary>
	/// Only an exact 1 from the activity counts as enabled. Off Android the bridge returns -1, so
	/// this returns false.
	/// </summary>
	public static bool IsNotifEnabled(){
		int isEnabled = CallAndroidMethodCurrentActivity("isNotifEnabled",null);

		if(isEnabled == 1){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The flag is sent as the text "true" or "false", because the bridge only carries a string
	/// argument.
	/// </summary>
	public static void setNotifEnabled(bool isEnabled){
		string enabledText = "false";
		
		if(isEnabled){
			enabledText = "true";
		}
		
		CallAndroidMethodCurrentActivity("setNotifEnabled",enabledText);
	}
	
	/// <summary>
	/// The four parts are joined with '&gt;' into one string. For example, ("missions", "done",
	/// "3.Level", 1) is sent as "missions&gt;done&gt;3.Level&gt;1".
	/// </summary>
	public static void trackEvent(string category, string action, string label, long value){
		CallAndroidMethodCurrentActivity("trackEvent",category+">"+action+">"+label+">"+value);
	}
}
