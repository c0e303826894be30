/*
 * Drives the main menu screen: each frame it polls its button components, then either switches the
 * global game state or opens one of four immediate-mode windows (settings, mail, missions,
 * Jalvizo). It also keeps the credit display and the mail button in step with the shared GameData.
 * On enable it loads the ad configuration from PlayerPrefs or a built-in default, asks the native
 * Android side for a fresh one, may open the missions window, and checks for a pending gift. A
 * button opens a window by setting its isShow flag together with isModalWindowVisible; a close
 * button clears only isModalWindowVisible, and Update drops the isShow flags after a short
 * timeout. OnGUI draws whichever windows are flagged, and since they share normalLabelStyle, each
 * window restores its font size and color after changing them.
 */
using UnityEngine;
using System;
using Facebook;
using Newtonsoft.Json;

public class MainMenu : BaseMenuControl {

	/// <summary>
	/// Shows the available credit; Update rewrites its text every frame from
	/// GameData.GetAvailCredit.
	/// </summary>
	public EasyFontTextMesh creditText;
	/// <summary>
	/// Click components fetched from the button objects in Start; Update polls them each frame.
	/// </summary>
	private ButtonClickEvent meEvent;
	private ButtonClickEvent playEvent;
	private ButtonClickEvent shopEvent;
	private ButtonClickEvent settingsEvent;
	private ButtonClickEvent friendsEvent;
	private ButtonClickEvent mailEvent;
	private ButtonClickEvent missionEvent;
	private ButtonClickEvent jalvizoEvent;
	public GameObject meBtn;
	public GameObject playBtn;
	public GameObject ShopBtn;
	public GameObject SettingsBtn;
	public GameObject friendsBtn;
	public GameObject mailBtn;
	public GameObject missionBtn;
	public GameObject jalvizoBtn;
	/// <summary>
	/// One flag per window, and OnGUI draws a window while its flag is set. Update clears all four
	/// together once isModalWindowVisible has been false for disableWindowTimeOut seconds.
	/// </summary>
	private bool isShowSettings = false;
	private bool isShowMails = false;
	private bool isShowMissions = false;
	private bool isShowJalvizo = false;
	/// <summary>
	/// Screen-scaled window rects built in elementOriantation; the Jalvizo window also draws into
	/// settingsWindowRect.
	/// </summary>
	private Rect settingsWindowRect;
	private Rect mailWindowRect;
	private Rect missionWindowRect;
	/// <summary>
	/// Seconds a closed window keeps being drawn before its flag is cleared. With 0.1, a close at
	/// time t hides the window on the first Update at or after t + 0.1, and menu button clicks keep
	/// being drained during that span.
	/// </summary>
	private float disableWindowTimeOut = 0.1f;
	public Texture windowBg;
	public Texture rowBg;
	public Texture checkedTexture;
	public Texture unCheckedTexture;
	public GUIStyle closeBtnStyle;
	public GUIStyle acceptBtnStyle;
	public GUIStyle normalLabelStyle;
	public GUIStyle checkBoxStyle;
	public GUIStyle jalvizoStyle;
	private Vector2 scrollPosition = Vector2.zero;
	public Color rowColor;
	public Color row2Color;
	public Color rowFontColor;
	public Color row2FontColor;
	public Color settingsFontColor;
	/// <summary>
	/// Scale captured in Start; animMailBtn pulses relative to it and restores it when no new
	/// requests are flagged.
	/// </summary>
	private Vector3 mailBtnBaseScale;
	private float mailBtnScaleFactor = 0;
	/// <summary>
	/// Set when a window opens and cleared by a window's close or action button; the isShow flags
	/// follow it only after the timeout.
	/// </summary>
	private bool isModalWindowVisible = false;
	private float disableWindowTimeCount;
	private Vector3 creditTextInitPosition;
	private int normalLabelInitFontSize;
	private bool isNotifEnabled;
	/// <summary>
	/// Static, so it is shared by every MainMenu instance. Start resets it to false when socialType
	/// is 0, and OnEnable fetches the Facebook request list only while it is true.
	/// </summary>
	private static bool isFbInit = false;


	/// <summary>
	/// The credit text position and label font size are captured before elementOriantation, which
	/// scales from these saved values, so a second call would not compound the scaling.
	/// </summary>
	void Start () {
		creditTextInitPosition = creditText.transform.position;
		normalLabelInitFontSize = normalLabelStyle.fontSize;
		elementOriantation ();
		baseStart ();
		meEvent = meBtn.GetComponent<ButtonClickEvent>();
		playEvent = playBtn.GetComponent<ButtonClickEvent>();
		shopEvent = ShopBtn.GetComponent<ButtonClickEvent>();
		settingsEvent = SettingsBtn.GetComponent<ButtonClickEvent>();
		friendsEvent = friendsBtn.GetComponent<ButtonClickEvent>();
		mailEvent = mailBtn.GetComponent<ButtonClickEvent>();
		missionEvent = missionBtn.GetComponent<ButtonClickEvent>();
		jalvizoEvent = jalvizoBtn.GetComponent<ButtonClickEvent>();
		mailBtnBaseScale = mailBtn.transform.localScale;
		// socialType 0 initializes Facebook here; socialType 1 logs in through GooglePlusHelper
		// further down.
		if (GameData.isSocialEnabled && GameData.socialType == 0) {
			isFbInit = false;
			FacebookHelper.getInstance().Init("mainMenuGuiElements");
		}

		// The home interstitial shows at most once per session, because newSession is cleared
		// before the credit check, and "showAd" is called only when BuyedCredit is zero or below.
		// currentAdConfig is already set here because Unity runs OnEnable, and so initAD, before
		// Start.
		AdvertiseItem advertiseItem = GameData.currentAdConfig.getAdvertiseItemByType("InterstailHome");

		if( advertiseItem.getDisplayStatus() && GameData.newSession){
				
			GameData.newSession = false;
			if(GameData.BuyedCredit<=0){
				Debug.Log("hereeeeeeeee");
				GameData.CallAndroidMethodCurrentActivity ("showAd", string.Empty);
		
			}else{
				Debug.Log("buycredit ");
			}

		}else{
			Debug.Log("display status false");
		}

		if (GameData.isSocialEnabled && GameData.socialType == 1) {
			GooglePlusHelper.Login();
		}


		// Passes the persistent data path to the native activity's "checkDirectory" method.
		GameData.CallAndroidMethodCurrentActivity ("checkDirectory", Application.persistentDataPath);
	}

	/// <summary>
	/// A saved "ad_config" JSON string takes precedence; when the stored string is empty, the
	/// built-in default is parsed and also becomes currentAdConfig.
	/// </summary>
	void initAD(){


		
		string adstr = PlayerPrefs.GetString ("ad_config");
		if (!adstr.Equals (string.Empty)) {
			Debug.Log("loaded from disk");
			GameData.currentAdConfig = JsonConvert.DeserializeObject<AdvertiseConfig>(adstr);
		} else {
			Debug.Log("loaded from default");
			GameData.defaultAdConfig = JsonConvert.DeserializeObject<AdvertiseConfig>("{\"adverts\":[{\"advertise_type\":\"Banner\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Interstail\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"InterstailHome\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"Video\",\"display_status\":true,\"advertisers\":[{\"name\":\"Vungle\",\"init_id\":\"XDDGFFDCCDD\",\"display_status\":true,\"display_percentage\":100}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Reward\",\"display_status\":true,\"advertisers\":[{\"name\":\"Kiip\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true,\"soft_mode\":true,\"hard_mode\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"InHouse\",\"display_status\":false,\"inhouse_detail\":[{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.hwracer&hl=tr\",\"inhouse_icon\":\"https://lh6.ggpht.com/4Fy17a7Cw9ftux4sMsBgUM6HoTPhq4Je4fOK-ajuwqCPuLLavUdRZ5sT-6Cu24RUdg=w96\",\"inhouse_icon_hoover\":\"https://lh6.ggpht.com/4Fy17a7Cw9ftux4sMsBgUM6HoTPhq4Je4fOK-ajuwqCPuLLavUdRZ5sT-6Cu24RUdg=w96\"}]},{\"advertise_type\":\"InHouseGameOver\",\"display_status\":true,\"inhouse_detail\":[{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.isflashlight\",\"inhouse_icon\":\"https://lh4.ggpht.com/YlKJjgnltLyErvGv5uVadFiEdr-7l_HMsZc3XMxhvqfhJ5dwwQl76yTtvErZ8YkgbA=w300\",\"inhouse_icon_hoover\":\"https://lh4.ggpht.com/YlKJjgnltLyErvGv5uVadFiEdr-7l_HMsZc3XMxhvqfhJ5dwwQl76yTtvErZ8YkgbA=w300\"},{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.ktm\",\"inhouse_icon\":\"https://lh3.ggpht.com/uqFOLoscXaf-iL4w_bAkseHcbc81Ty21pkIyIM2kp98xLpHs9Z2G5r-Kp4g5jFaOKQ=w300\",\"inhouse_icon_hoover\":\"https://lh3.ggpht.com/uqFOLoscXaf-iL4w_bAkseHcbc81Ty21pkIyIM2kp98xLpHs9Z2G5r-Kp4g5jFaOKQ=w300\"}]}]}");
			GameData.currentAdConfig = GameData.defaultAdConfig;
		}
		// Drops Interstail advertisers whose display status is false, leaving only active ones in
		// that list.
		GameData.currentAdConfig.getAdvertiseItemByType ("Interstail").getAdvertiserItems().RemoveAll(x => x.getDisplayStatus().Equals(false));


		// Requests a fresh ad config from the server; sendToServer returns nothing, so no reply
		// comes back through this method.
		ClientRequest clientReq = new ClientRequest (15);
		clientReq.setPackageName("com.lanlevo.ktm");
		clientReq.setCommand(RequestCommand.ADVERTISE_CONFIG);
		
		sendToServer (clientReq);
	}
	
	/// <summary>
	/// Serializes the request to JSON with Json.NET and hands the string to the native activity's
	/// "sendServer" method.
	/// </summary>
	public void sendToServer(ClientRequest clientReq){
		GameData.CallAndroidMethodCurrentActivityStr ("sendServer", JsonConvert.SerializeObject(clientReq));
	}



	
	/// <summary>
	/// Runs each time the menu object is activated, so the ad config is reloaded and gifts are
	/// rechecked on every return to the menu.
	/// </summary>
	void OnEnable(){
		initAD ();
		if (isFbInit) {
			FacebookHelper.getInstance().getRequestList();
		}
		// The first time help is finished, the missions window opens on its own; the shown flag is
		// saved at once so later enables skip this.
		if (!GameData.isMissionWindowShowed && GameData.isHelpFinished) {
			GameData.isMissionWindowShowed = true;
			GameData.SaveGameData();
			isShowMissions = true;
			isModalWindowVisible = true;
		}
		// A pending gift switches the state to the gift menu, overriding the state the menu was
		// entered with.
		checkForSpurise ();

	}

	void OnDisable(){

	}
		
	void elementOriantation(){
		// Gh.init must run before the Gh.getX and getY calls below. Only the credit text's x is
		// rescaled through getNormX; its y and z keep their scene values.
		Gh.init ();
		settingsWindowRect = new Rect(Gh.getX(35), Gh.getY(175), Gh.getX(445), Gh.getY(300));
		mailWindowRect = new Rect(Gh.getX(35), Gh.getY(35), Gh.getX(445), Gh.getY(600));
		missionWindowRect = new Rect(Gh.getX(20), Gh.getY(160), Gh.getX(460), Gh.getY(400));
		normalLabelStyle.fontSize = (int)Gh.getX (normalLabelInitFontSize);
		creditText.transform.position = new Vector3(Gh.getNormX (creditTextInitPosition.x), creditTextInitPosition.y, creditTextInitPosition.z);

	}


	void Update () {
		baseUpdate ();
		// Consumed here, so checkIsNewRequests runs once per change to the request list.
		if (GameData.isRequestlistModified) {
			GameData.isRequestlistModified = false;
			checkIsNewRequests();
		}
		creditText.Text = GameData.GetAvailCredit().ToString();
		// Buttons act only while no window is shown. The else-if chain handles at most one click
		// per frame, and the first match in the order below wins.
		if (!isShowSettings && !isShowMails && !isShowMissions && !isShowJalvizo) {
			if (meEvent.getIsClicked()) {
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_ME_MENU;
				GameData.trackEvent ("menu", "runners", string.Empty, 1);
			} else if (playEvent.getIsClicked()) {
				// Play acts only while the state is the main menu. The early return skips the rest of
				// this frame's work, because the scene is being left.
				if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_MAIN_MENU) {
					clearStuffs();
					GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_READY_TO_RUN;
					CameraControl.playMusicFromZero = true;
					GameObject.Find("Main Camera").GetComponent<CameraControl>().playSoundEffect(CameraControl.SOUND_EFFECT_MORUK);
					return;
				}
			} else if (shopEvent.getIsClicked()) {
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_SHOP_MENU;
				GameData.trackEvent ("menu", "shop", string.Empty, 1);
			} else if (settingsEvent.getIsClicked()) {
				// Copies the saved notification setting into a field; DoSettingsWindow edits that
				// copy and writes it back only on close.
				isNotifEnabled = GameData.IsNotifEnabled();
				isShowSettings = true;
				isModalWindowVisible = true;
				GameData.trackEvent ("menu", "settings", string.Empty, 1);
			} else if (friendsEvent.getIsClicked()) {
				// With Google Play selected and signed in, the leaderboard opens and the state
				// stays. If not signed in, social features are turned off and saved, and the menu
				// falls back to the friends menu like the other path.
				if (GameData.isSocialEnabled && GameData.socialType == 1) {
					if(PlayGameServices.isSignedIn()){
						PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime);
					}else{
						GameData.isSocialEnabled = false;
						GameData.SaveGameData();
						GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_FRIENDS_MENU;
					}
				} else {
					GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_FRIENDS_MENU;
				}
				GameData.trackEvent ("menu", "top", string.Empty, 1);
			} else if (mailEvent.getIsClicked()) {
				isShowMails = true;
				isModalWindowVisible = true;
			} else if (missionEvent.getIsClicked()) {
				isShowMissions = true;
				isModalWindowVisible = true;
			} else if (jalvizoEvent.getIsClicked() ) {
				isShowJalvizo = true;
				isModalWindowVisible = true;
			}
		} else {
			// Click flags are read and discarded while a window is open, so a tap on a button
			// behind the window does not fire once the window closes.
			meEvent.getIsClicked ();
			playEvent.getIsClicked ();
			shopEvent.getIsClicked ();
			settingsEvent.getIsClicked ();
			friendsEvent.getIsClicked ();
			mailEvent.getIsClicked ();
			missionEvent.getIsClicked ();
			jalvizoEvent.getIsClicked ();
		}

		// While any window is meant to be visible, the counter is held at 0. After a close it
		// counts up, and all four flags drop once it reaches disableWindowTimeOut.
		if (!isModalWindowVisible) {
			disableWindowTimeCount += Time.deltaTime;
			if (disableWindowTimeCount >= disableWindowTimeOut) {
				isShowMails = false;
				isShowSettings = false;
				isShowMissions = false;
				isShowJalvizo = false;
			}
		} else {
			disableWindowTimeCount = 0;
		}
		// Leaving this menu's state hides only the settings window; the other flags are left as
		// they are.
		if (GameLogic.CURRENT_GAME_STATE != this.MenuStateId) {
			isShowSettings = false;
		}

		// On Android, Escape is the back key; it asks the native side for the close dialog instead
		// of quitting directly.
		if (Application.platform == RuntimePlatform.Android) {
				
						        //esc
						if (Input.GetKeyDown (KeyCode.Escape)) {
								quitApplicationAndroid ();
						}
				}
		animMailBtn ();
	}

	/// <summary>
	/// Windows use an empty GUIStyle, so only the textures each window method draws are visible.
	/// The rect GUI.Window returns is stored back into the field.
	/// </summary>
	void OnGUI(){
		if (isShowSettings) {
			settingsWindowRect = GUI.Window (0, settingsWindowRect, DoSettingsWindow, string.Empty, new GUIStyle ()); 
		}


		if (isShowMails) {
			mailWindowRect = GUI.Window (0, mailWindowRect, DoMailWindow, string.Empty, new GUIStyle ()); 
			// Showing the mail window clears the new-requests flag, which stops the mail button
			// pulse in animMailBtn.
			GameData.isNewRequestsAvailable = false;
		}
		if( isShowMissions){
			missionWindowRect = GUI.Window (0, missionWindowRect, DoMissionWindow, string.Empty, new GUIStyle ()); 
		}
		if( isShowJalvizo){
			settingsWindowRect = GUI.Window (0, settingsWindowRect, DoJalvizoWindow, string.Empty, new GUIStyle ()); 
		}
	}

	/// <summary>
	/// The button is active only while requestList has entries. With new requests flagged, the
	/// scale is base × (6 + sin f) × 0.2, which swings between 1.0 and 1.4 times the base. f grows
	/// by 7 per second, giving about one cycle every 0.9 s.
	/// </summary>
	void animMailBtn(){
		if (GameData.requestList.Count > 0) {
			if(!mailBtn.activeSelf){
				mailBtn.SetActive(true);
			}
			if(GameData.isNewRequestsAvailable){
				mailBtnScaleFactor += 7 * Time.deltaTime;
				mailBtn.transform.localScale = mailBtnBaseScale * ((6 + Mathf.Sin (mailBtnScaleFactor)) * 0.2f);
			}else{
				mailBtn.transform.localScale = mailBtnBaseScale;
			}
		} else if (mailBtn.activeSelf) {
			mailBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Both the link button and the close button only clear isModalWindowVisible; the window
	/// disappears after the Update timeout.
	/// </summary>
	void DoJalvizoWindow(int windowID) {
		GUI.DrawTexture (new Rect (Gh.getX (0), Gh.getY (0), Gh.getX (410), Gh.getY (300)), windowBg);
		if (GUI.Button (new Rect (Gh.getX (50), Gh.getY (75), Gh.getX (300), Gh.getY (80)), string.Empty, jalvizoStyle)) {
			
			GameData.CallAndroidMethodCurrentActivity ("gotoJalvizoLink", null);
			isModalWindowVisible = false;
		}
		if (GUI.Button (new Rect (Gh.getX (155), Gh.getY (235), Gh.getX (100), Gh.getY (50)), string.Empty, closeBtnStyle)) {
			isModalWindowVisible = false;
		}
	}

	/// <summary>
	/// normalLabelStyle is shared by every window, so its font size and color are saved first and
	/// restored at the end.
	/// </summary>
	void DoSettingsWindow(int windowID) {
		GUI.DrawTexture (new Rect (Gh.getX (0), Gh.getY (0), Gh.getX (410), Gh.getY (300)), windowBg);

		int normalFontSize = normalLabelStyle.fontSize;
		Color normalColor = normalLabelStyle.normal.textColor;
		normalLabelStyle.fontSize = (int)Gh.getX(25);
		normalLabelStyle.normal.textColor = settingsFontColor;
		// The sound and music toggles write GameData directly every frame, so they take effect at
		// once; notifications are committed only on close.
		GameData.isSoundEnabled = GUI.Toggle (new Rect(Gh.getX(60), Gh.getY(40), Gh.getX(285), Gh.getY(60)), GameData.isSoundEnabled, string.Empty, checkBoxStyle);
		GameData.isMusicEnabled = GUI.Toggle (new Rect(Gh.getX(60), Gh.getY(100), Gh.getX(285), Gh.getY(60)), GameData.isMusicEnabled, string.Empty, checkBoxStyle);
		GUI.Label(new Rect(Gh.getX(80), Gh.getY(55), Gh.getX(100), Gh.getY(50)), "Sound Effects", normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(80), Gh.getY(115), Gh.getX(100), Gh.getY(50)), "Music", normalLabelStyle);
		isNotifEnabled = GUI.Toggle (new Rect(Gh.getX(60), Gh.getY(160), Gh.getX(285), Gh.getY(60)), isNotifEnabled, string.Empty, checkBoxStyle);
		GUI.Label(new Rect(Gh.getX(80), Gh.getY(175), Gh.getX(100), Gh.getY(50)), "Notifications", normalLabelStyle);
		// Close hands the notification choice to setNotifEnabled, then saves all settings through
		// SaveGameData.
		if (GUI.Button (new Rect (Gh.getX (155), Gh.getY (235), Gh.getX (100), Gh.getY (50)), string.Empty, closeBtnStyle)) {
			GameData.setNotifEnabled(isNotifEnabled);
			isModalWindowVisible = false;
			GameData.SaveGameData ();
		}
		normalLabelStyle.normal.textColor = normalColor;
		normalLabelStyle.fontSize = normalFontSize;
	}

	/// <summary>
	/// Reads missionList entries 0, 1 and 2, so the list needs at least three missions.
	/// </summary>
	void DoMissionWindow(int windowID) {
		GUI.DrawTexture (new Rect (Gh.getX (0), Gh.getY (0), Gh.getX (445), Gh.getY (400)), windowBg);
		int normalFontSize = normalLabelStyle.fontSize;
		Color normalColor = normalLabelStyle.normal.textColor;
		normalLabelStyle.fontSize = (int)Gh.getX(30);
		GUI.Label(new Rect(Gh.getX(90), Gh.getY(20), Gh.getX(100), Gh.getY(50)), "COMPLETE MISSIONS", normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(180), Gh.getY(50), Gh.getX(100), Gh.getY(50)), "EARN", normalLabelStyle);
		normalLabelStyle.normal.textColor = new Color (0f, 0.5f, 0.55f);
		normalLabelStyle.fontSize = (int)Gh.getX(35);
		// The bonus is (ScoreMultiplier + 0.1) × 100 − 100, rounded to a whole number. A
		// multiplier of 1.2 gives (1.3 × 100) − 100 = 30, shown as "%30 BONUS SCORE"; the leading
		// % is literal text.
		GUI.Label(new Rect(Gh.getX(55), Gh.getY(90), Gh.getX(100), Gh.getY(50)), string.Format("%{0:0}", ((GameData.ScoreMultiplier + 0.1f) * 100f) - 100f) + " BONUS SCORE", normalLabelStyle);
		normalLabelStyle.normal.textColor = normalColor;
		normalLabelStyle.fontSize = (int)Gh.getX(20);
		GUI.Label(new Rect(Gh.getX(20), Gh.getY(150), Gh.getX(100), Gh.getY(50)), "1)", normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(20), Gh.getY(200), Gh.getX(100), Gh.getY(50)), "2)", normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(20), Gh.getY(250), Gh.getX(100), Gh.getY(50)), "3)", normalLabelStyle);

		// Each check tile sits 10 units above its mission's label row, and the rows are 50 units
		// apart.
		if (MissionControl.missionList [0].isFinished) {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(140), Gh.getX(40), Gh.getY(40)), checkedTexture);
		} else {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(140), Gh.getX(40), Gh.getY(40)), unCheckedTexture);
		}
		if (MissionControl.missionList [1].isFinished) {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(190), Gh.getX(40), Gh.getY(40)), checkedTexture);
		} else {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(190), Gh.getX(40), Gh.getY(40)), unCheckedTexture);
		}
		if (MissionControl.missionList [2].isFinished) {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(240), Gh.getX(40), Gh.getY(40)), checkedTexture);
		} else {
			GUI.DrawTexture(new Rect(Gh.getX(370), Gh.getY(240), Gh.getX(40), Gh.getY(40)), unCheckedTexture);
		}

		GUI.Label(new Rect(Gh.getX(40), Gh.getY(150), Gh.getX(100), Gh.getY(50)), MissionControl.GetMissionText (MissionControl.missionList [0].type, MissionControl.missionList [0].val), normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(40), Gh.getY(200), Gh.getX(100), Gh.getY(50)), MissionControl.GetMissionText (MissionControl.missionList [1].type, MissionControl.missionList [1].val), normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(40), Gh.getY(250), Gh.getX(100), Gh.getY(50)), MissionControl.GetMissionText (MissionControl.missionList [2].type, MissionControl.missionList [2].val), normalLabelStyle);
		normalLabelStyle.fontSize = normalFontSize;
		if (GUI.Button (new Rect (Gh.getX (155), Gh.getY (330), Gh.getX (100), Gh.getY (50)), string.Empty, closeBtnStyle)) {
			isModalWindowVisible = false;
		}

	}

	/// <summary>
	/// Scroll content is 60 units tall per request, matching the row step. With 10 requests, a
	/// 600-unit list sits inside the 500-unit view, so it scrolls.
	/// </summary>
	void DoMailWindow(int windowID) {
		GUI.DrawTexture (new Rect (Gh.getX (0), Gh.getY (0), Gh.getX (410), Gh.getY (600)), windowBg);
		int normalFontSize = normalLabelStyle.fontSize;
		Color normalColor = normalLabelStyle.normal.textColor;

		scrollPosition = GUI.BeginScrollView (new Rect (Gh.getX (0), Gh.getY(10), Gh.getX (410), Gh.getY (500)), scrollPosition, new Rect (Gh.getX (0), Gh.getY (0), Gh.getX (385), Gh.getY (60 * GameData.requestList.Count))); 
		FbRequest request;
		Color prevColor = GUI.color;
		for( int i = 0; i < GameData.requestList.Count; i++){
			request = GameData.requestList[i];

			// Type 0 rows are plain messages drawn in the first colour pair; any other type uses
			// the second pair and gets an accept button.
			if(request.requestType == 0){
				GUI.color = rowColor;
				normalLabelStyle.normal.textColor = rowFontColor;
			}else{
				GUI.color = row2Color;
				normalLabelStyle.normal.textColor = row2FontColor;
			}

			GUI.DrawTexture (new Rect (Gh.getX (0), Gh.getY (10 + (60 * i)), Gh.getX(390), Gh.getY(60)), rowBg);
			// GUI.color is restored right after the row background, so only the background is
			// tinted; text colour comes from normalLabelStyle.
			GUI.color = prevColor;

			normalLabelStyle.fontSize = (int)Gh.getX(25);
			GUI.Label(new Rect(Gh.getX(20), Gh.getY(15 + (60 * i)), Gh.getX(0), Gh.getY(0)), request.fromName, normalLabelStyle);
			normalLabelStyle.fontSize = (int)Gh.getX(20);
			if( request.requestType == 0){
				GUI.Label(new Rect(Gh.getX(20), Gh.getY(40 + (60 * i)),Gh.getX(0), Gh.getY(0)), request.message, normalLabelStyle);
			}else{
				GUI.Label(new Rect(Gh.getX(20), Gh.getY(40 + (60 * i)), Gh.getX(0), Gh.getY(0)), request.message, normalLabelStyle);
				if( GUI.Button(new Rect(Gh.getX(290), Gh.getY(15 + (60 * i)), Gh.getX(90), Gh.getY(50)), string.Empty, acceptBtnStyle)){
					// Accept sends a message through FacebookHelper whose fields are joined by
					// '>': the fixed text, 0, characterIndex, fromId and requestId. For
					// characterIndex 2, fromId "A" and requestId "R", the suffix is ">0>2>A>R".
					FacebookHelper.getInstance().sendRequest("Here is a new ticket. Have fun!>0>"+request.characterIndex+">"+request.fromId+">"+request.requestId);
				}
			}
		}
		GUI.EndScrollView();
		// Close also clears the new-requests flag; the timeout in Update then hides the window.
		if (GUI.Button (new Rect (Gh.getX (155), Gh.getY (520), Gh.getX (100), Gh.getY (50)), string.Empty, closeBtnStyle)) {
			GameData.isNewRequestsAvailable = false;
			isModalWindowVisible = false;
		}
		normalLabelStyle.normal.textColor = normalColor;
		normalLabelStyle.fontSize = normalFontSize;
	}
		
		
	
	



		/// <summary>
		/// The native dialog decides whether to quit; nothing in this class exits the application.
		/// </summary>
		void quitApplicationAndroid(){
		GameData.CallAndroidMethodCurrentActivity ("showCloseDialog", string.Empty);
				
		}
	

	/// <summary>
	/// Builds one string from each request's requestId, requestType and fromId in list order. Its
	/// hash is compared with the one stored under "requestListHashCode", which reads as 0 when
	/// absent. A different hash flags new requests, and the current hash is always saved, so the
	/// same list flags only once. Reordering the list also counts as a change.
	/// </summary>
	void checkIsNewRequests(){
		string requestConcat = string.Empty;
		for (int i = 0; i < GameData.requestList.Count; i++) {
			requestConcat = string.Concat(requestConcat, GameData.requestList[i].requestId, GameData.requestList[i].requestType, GameData.requestList[i].fromId);
		}
		int hashCode = requestConcat.GetHashCode ();
		int prevRequestHashCode = PlayerPrefs.GetInt ("requestListHashCode", 0);
		if (hashCode != prevRequestHashCode) {
			GameData.isNewRequestsAvailable = true;
		}
		PlayerPrefs.SetInt ("requestListHashCode", hashCode);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Asks the native activity through "isNewGift"; any result above -1 is taken as the gift
	/// number, handed to SuprizeMenu, and the state switches to the gift menu.
	/// </summary>
	private void checkForSpurise(){
		int giftNumber = GameData.CallAndroidMethodCurrentActivity ("isNewGift", null);
		if (giftNumber > -1) {
			SuprizeMenu.MobileGiftNumber = giftNumber;
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_SUPRIZE_MENU;
		}
	}

	/// <summary>
	/// Destroys every object tagged "stuffs" before a run starts. Unity completes Destroy after the
	/// current Update, so the objects still exist for the rest of this frame.
	/// </summary>
	private void clearStuffs(){
		GameObject[] stuffObjects = GameObject.FindGameObjectsWithTag ("stuffs");
		foreach (GameObject stuffObject in stuffObjects) {
			Destroy (stuffObject);
		}
	}
}
