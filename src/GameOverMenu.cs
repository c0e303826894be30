/*
 * Shows the end-of-run results screen. It counts up the run distance, pauses, then counts up the
 * multiplier bonus in stepped increments with a coin sound each step, and keeps the total, best
 * score and earned credit on screen. Each enable moves a shared ad-pattern counter forward, may
 * trigger the native interstitial call, and shows the banner; each disable hides the banner and
 * removes the login handlers. Update polls the menu, play and share buttons, spawns a preview of
 * the chosen character while this menu's state is active, and drives touch-scroll velocity. OnGUI
 * then draws either the friend list, the leaderboard buttons or the login buttons, plus any reward
 * dialog.
 */
using UnityEngine;
using System;

public class GameOverMenu : BaseMenuControl {

	/// <summary>
	/// Fetched from the button objects in Start; Update polls getIsClicked on each of them every
	/// frame.
	/// </summary>
	private ButtonClickEvent mainEvent;
	private ButtonClickEvent playEvent;
	private ButtonClickEvent shareEvent;
    public GameObject mainBtn;
    public GameObject playBtn;
    public GameObject shareBtn;
	public GameObject guiMainCharacter;
	public GameObject guiGirlCharacter;
	public GameObject guiFoxCharacter;
	public GameObject guiZenciCharacter;
	/// <summary>
	/// Preview model created by showCharacter while this menu's state is current, and destroyed as
	/// soon as the game state moves elsewhere.
	/// </summary>
	private GameObject currentCharacter;
    
    public EasyFontTextMesh scoreText;
    public EasyFontTextMesh scoreTitleText;
    public EasyFontTextMesh earnedText;
    public EasyFontTextMesh bestTitleText;
    public EasyFontTextMesh bestText;
    public EasyFontTextMesh multiTitleText;
    public EasyFontTextMesh multiText;
    public EasyFontTextMesh totalScoreTitleText;
    public EasyFontTextMesh totalScoreText;
    private int scoreVal;
    /// <summary>
    /// Frame-time accumulator with two uses: the 0.05 s tick between count-up steps and the 0.5 s
    /// pause between the distance and bonus phases, so both places reset it.
    /// </summary>
    private float scoreDelay;
    private CameraControl cameraScript;
    public GUIStyle rowLabelStyle;
	public GUIStyle connFaceBtnStyle;
	public GUIStyle connGoogleBtnStyle;
	public GUIStyle closeBtnStyle;
	public GUIStyle recommendFbBtnStyle;
	public GUIStyle dialogLabelStyle;
	public GUIStyle shareBtnStyle;
	public GUIStyle leaderboardBtnStyle;
	public GUIStyle achBtnStyle;
	/// <summary>
	/// Touch drags set velocity, Update decays it toward zero and adds it to scrollPosition.y each
	/// frame; showFriendList also reads velocity to decide whether scroll bars are drawn.
	/// </summary>
	private Vector2 scrollPosition = Vector2.zero;
	private float velocity = 0;
	public Texture rowBg;
	public Texture windowBg;
	public Texture creditLogo;
	public Texture picBg;
	/// <summary>
	/// Set in OnEnable and used up by the first Update after it, so the score post happens at most
	/// once per showing.
	/// </summary>
	private bool isNeedFacebookUpdate;
	private Rect dialogWindowRect;
	private bool isShowJoinFacebookWindow;
	/// <summary>
	/// Public static so other code can raise these dialogs; within this class they are only ever
	/// cleared.
	/// </summary>
	public static bool isShowRecommendFacebookWindow;
	public static bool isBeatFriendFacebookWindow;
	/// <summary>
	/// Set when a login button is pressed, swapping both buttons for a "Please Wait" label until
	/// firstLoginCallback clears it.
	/// </summary>
	private bool showPleaseWait;
	private static int adCnt = 0;

	void Start () {
        elementOriantation();
		baseStart ();
        mainEvent = mainBtn.GetComponent<ButtonClickEvent>();
        playEvent = playBtn.GetComponent<ButtonClickEvent>();
        shareEvent = shareBtn.GetComponent<ButtonClickEvent>();
        scoreVal = 0;
        cameraScript = GameObject.Find("Main Camera").GetComponent<CameraControl>();
	}

    /// <summary>
    /// Gh.init must run first so the scale factors match the current screen. Each score text's x is
    /// multiplied by getNormX in place, and the row font size is scaled in place, so running this
    /// twice would scale them twice. The dialog rect (35, 275, 445, 300) on a 960x1600 screen
    /// becomes (70, 550, 890, 600).
    /// </summary>
    private void elementOriantation() {
        Gh.init();
        dialogWindowRect = new Rect (Gh.getX (35), Gh.getY (275), Gh.getX (445), Gh.getY (300));
        scoreTitleText.gameObject.transform.position = new Vector3(Gh.getNormX(scoreTitleText.gameObject.transform.position.x),scoreTitleText.gameObject.transform.position.y,scoreTitleText.gameObject.transform.position.z);
        scoreText.gameObject.transform.position = new Vector3(Gh.getNormX(scoreText.gameObject.transform.position.x),scoreText.gameObject.transform.position.y,scoreText.gameObject.transform.position.z);
        earnedText.gameObject.transform.position = new Vector3(Gh.getNormX(earnedText.gameObject.transform.position.x),earnedText.gameObject.transform.position.y,earnedText.gameObject.transform.position.z);
        bestTitleText.gameObject.transform.position = new Vector3(Gh.getNormX(bestTitleText.gameObject.transform.position.x),bestTitleText.gameObject.transform.position.y,bestTitleText.gameObject.transform.position.z);
        bestText.gameObject.transform.position = new Vector3(Gh.getNormX(bestText.gameObject.transform.position.x),bestText.gameObject.transform.position.y,bestText.gameObject.transform.position.z);
        multiTitleText.gameObject.transform.position = new Vector3(Gh.getNormX(multiTitleText.gameObject.transform.position.x),multiTitleText.gameObject.transform.position.y,multiTitleText.gameObject.transform.position.z);
        multiText.gameObject.transform.position = new Vector3(Gh.getNormX(multiText.gameObject.transform.position.x),multiText.gameObject.transform.position.y,multiText.gameObject.transform.position.z);
        totalScoreTitleText.gameObject.transform.position = new Vector3(Gh.getNormX(totalScoreTitleText.gameObject.transform.position.x),totalScoreTitleText.gameObject.transform.position.y,totalScoreTitleText.gameObject.transform.position.z);
        totalScoreText.gameObject.transform.position = new Vector3(Gh.getNormX(totalScoreText.gameObject.transform.position.x),totalScoreText.gameObject.transform.position.y,totalScoreText.gameObject.transform.position.z);
        rowLabelStyle.fontSize = (int)Gh.getX(rowLabelStyle.fontSize);
    }
    private int countMod = 0;
    private int distanceVal = 0;
    private int bonusVal = 0;
	/// <summary>
	/// Resets the count-up state so the distance and bonus animation replays from zero each time
	/// the menu is shown.
	/// </summary>
	void OnEnable() {
		countMod = 0;
		distanceVal = 0;
		bonusVal = 0;
		
		AdvertiseItem interstitialItem = GameData.currentAdConfig.getAdvertiseItemByType("Interstail");
        AdvertiseItem bannerItem = GameData.currentAdConfig.getAdvertiseItemByType("Banner");
		
        // Paired with the removals in OnDisable, so showing the menu again does not stack
        // duplicate handlers.
        FacebookHelper.OnFirstLogin += firstLoginCallback;
		GooglePlusHelper.OnFirstLogin += firstLoginCallback;
        // The pattern is a comma list of integers, and PatternIndex picks the current threshold.
        // With "3,2", the third game over since the last ad matches 3, resets the count and moves
        // the index to 1. After that, every second game over matches, because the index stops at
        // the last element. int.Parse throws on a non-numeric entry.
        string[] displayPattern = interstitialItem.getDisplayPattern().Split(',');
        int showingMode = int.Parse(displayPattern[GameData.PatternIndex]);
            GameData.PatternCount++;
		Debug.Log("Ad mod:" + showingMode);
		Debug.Log("pattern count:" + GameData.PatternCount);
		Debug.Log("pattern index:" + GameData.PatternIndex);
        
        // means if user buyed credit, don't show ad
		if(GameData.PatternCount == showingMode && GameData.BuyedCredit <= 0) {
            GameData.PatternCount = 0;
            if(GameData.PatternIndex < displayPattern.Length - 1)
                GameData.PatternIndex++;
            // The pattern counters have already moved on at this point, even if the interstitial
            // is switched off.
            if (interstitialItem.getDisplayStatus()) {
                AdvertiserItem advertiserItem = AdHelper.getWeightedRandomAd (interstitialItem.getAdvertiserItems ());
                // Only an advertiser named exactly "ADMob" leads to the native showAd call; any
                // other pick, or none, shows nothing.
                if (advertiserItem != null && advertiserItem.getName ().Equals ("ADMob")){
                    GameData.CallAndroidMethodCurrentActivity ("showAd", string.Empty);
				}
            }
        }
		
		// Either condition sets the flag, but Update only posts when social is enabled and the
		// score is a best, both together.
		if(GameLogic.isBestScore || GameData.isSocialEnabled) {
            isNeedFacebookUpdate = true;
        }
		
		// "1" shows the banner; OnDisable sends "0" to hide it.
		if (bannerItem.getDisplayStatus()) {
			GameData.CallAndroidMethodCurrentActivity("showBannerAd", "1");
		}
	}

	void OnDisable() {
        
		FacebookHelper.OnFirstLogin -= firstLoginCallback;
		GooglePlusHelper.OnFirstLogin -= firstLoginCallback;
        isShowJoinFacebookWindow = false;
		isShowRecommendFacebookWindow = false;
		isBeatFriendFacebookWindow = false;
		
		GameData.CallAndroidMethodCurrentActivity("showBannerAd", "0");
	}
	
	/// <summary>
	/// Raised by either login helper. It always clears the wait label, and on success it opens the
	/// dialog announcing the join reward.
	/// </summary>
	public void firstLoginCallback(bool success) {
		showPleaseWait = false;
		if(success) {
			isShowJoinFacebookWindow = true;
		}
	}
	
	void Update () {
		baseUpdate();
        if(GameLogic.isBestScore && countMod >= 3) {
			shareBtn.SetActive(true);
        }  else {
			shareBtn.SetActive(false);
        }
        scoreTitleText.Text = "Distance";
        bestTitleText.Text = "best";
        bestText.Text = GameData.BestScore.ToString();
        // Shows the multiplier as a whole-number percentage: 1.25 gives 125 - 100, which prints as
        // "Bonus %25".
        multiTitleText.Text = string.Format("Bonus %{0:0}", GameData.ScoreMultiplier * 100 - 100);
        totalScoreTitleText.Text = "Score";
		
		if(GameLogic.CURRENT_GAME_STATE != GameLogic.GAME_STATE_GAMEOVER_MENU)
			shareBtn.SetActive(false);
		
		// This runs once per enable: isNeedFacebookUpdate is cleared first, so the score is not
		// posted again on later frames, and isBestScore stays set for the share button.
		if(isNeedFacebookUpdate) {
			isNeedFacebookUpdate = false;
			if(GameData.isSocialEnabled && GameLogic.isBestScore)	{
				FacebookHelper.getInstance().postScoreToFacebook(GameData.BestScore);
			}
		}
		
        // Count-up state machine: 0 counts the distance, 1 waits 0.5 s, 2 counts the bonus, 3 is
        // finished. A zero distance passes through state 0 on its first frame.
        scoreDelay += Time.deltaTime;
        if (countMod == 0) {
			if (distanceVal < GameLogic.currentDistance)  {			
				distanceVal += incScoreValue(distanceVal, GameLogic.currentDistance);
            }  else {
				// scoreDelay is zeroed here so the 0.5 s pause in state 1 is timed from the moment
				// the distance count ends.
				cameraScript.resetPitch();
				countMod = 1;
                scoreDelay = 0f;
            }
        }  else if (countMod == 1) {
            if(scoreDelay > 0.5f) {
                countMod = 2;
            }
        }  else if (countMod == 2) {
            
            // The bonus is the truncated scaled distance minus the distance. Distance 1234 at 1.25
            // gives (int)1542.5 = 1542, so the bonus is 308.
            int bonusCount = ((int) (GameLogic.currentDistance * GameData.ScoreMultiplier)) - GameLogic.currentDistance;
            if (bonusVal < bonusCount)  {
                bonusVal += incScoreValue(bonusVal, bonusCount);
            }  else {
                countMod = 3;
            }
        }
        scoreVal = distanceVal + bonusVal;
        scoreText.Text = distanceVal.ToString();
        multiText.Text = bonusVal.ToString();
        totalScoreText.Text = scoreVal.ToString();
        earnedText.Text = GameLogic.currentCredit.ToString();
		// else-if order means only one button is handled per frame, with main menu first, then
		// play, then share.
		if(mainEvent.getIsClicked()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
            resetCharacter();
        }  else if(playEvent.getIsClicked()) {
            GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_RUN;
            resetCharacter();
        }  else if(shareEvent.getIsClicked()) {
			if(GameData.isSocialEnabled && GameData.socialType == 0) {
				FacebookHelper.getInstance().shareScoreOnFacebook();
			} else {
				// Without the Facebook share, a screenshot is captured and its path under
				// persistentDataPath is handed to the native sharePicture call.
				string filename = "TombikScreenShot.png";
				Application.CaptureScreenshot(filename);
				GameData.CallAndroidMethodCurrentActivity("sharePicture", Application.persistentDataPath + "/" + filename);
			}
        }
		
		// Keeps exactly one preview alive while this menu's state is current; if showCharacter
		// makes none, it is retried every frame.
		if(MenuStateId != GameLogic.CURRENT_GAME_STATE) {
			if(currentCharacter)
				UnityEngine.Object.DestroyObject(currentCharacter);
		} else if(!currentCharacter) {
			showCharacter();
		}
		
		// The drag speed scales with screen height. The Lerp removes about 5*dt of the velocity
		// each frame, so at 60 fps it loses roughly 8% per frame and a fling glides to a stop.
		float speed = Gh.getY(2f);
		velocity = Mathf.Lerp(velocity, 0, 5 * Time.deltaTime);
		
		if(Input.touchCount > 0) {
			if(Input.GetTouch(0).deltaPosition.y != 0) {
				velocity = Input.GetTouch(0).deltaPosition.y * speed;
			}
		}
		scrollPosition.y += velocity;
		
		// On Android, the back key leaves for the main menu the same way the main button does.
		if(Application.platform == RuntimePlatform.Android) 
        if (Input.GetKey(KeyCode.Escape)){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
            resetCharacter();
        }
	}

	/// <summary>
	/// Returns the step to add, or 0 until 0.05 s has passed since the last step. The step size
	/// follows the remaining gap: over 1000 gives 250, over 100 gives 50, over 10 gives 5,
	/// otherwise 1. Each step is smaller than the gap, so the count never overshoots. From 0 to
	/// 1234 that is one 250 step, eighteen 50s to 1150, fifteen 5s to 1225, then nine 1s.
	/// </summary>
	private int incScoreValue(int val, int target) {
        if (scoreDelay > 0.05f)  {
            scoreDelay = 0f;
            cameraScript.playSoundEffect(CameraControl.SOUND_EFFECT_COLLECTCOIN);
            if ((target - val) > 1000)  {
                return 250;
            }
            
            if ((target - val) > 100)  {
                return 50;
            }
            
            if ((target - val) > 10)  {
                return 5;
            }
            return 1;
        }
        return 0;
    }

	/// <summary>
	/// Zeroes the run's credit and distance before play restarts or the main menu opens. The
	/// player's controller is found by the "Player" tag.
	/// </summary>
	public void resetCharacter() {
		TombikController tombikController = GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>();
		GameLogic.currentCredit = 0;
		GameLogic.currentDistance = 0;
        if (tombikController) {
            tombikController.resetCharacter();
        }
	}

	/// <summary>
	/// Instantiates the prefab that matches CURRENT_CHARACTER at a fixed spot, scaled to 0.75 and
	/// turned 180 degrees about y. Any other value leaves currentCharacter null.
	/// </summary>
	private void showCharacter() {
		switch (GameLogic.CURRENT_CHARACTER) {
		case GameLogic.CHARACTER_MAIN:
			currentCharacter = UnityEngine.Object.Instantiate(guiMainCharacter, new Vector3(-0.369000599933993f, 0.05000000074505806f, 2.459175157546997f), Quaternion.identity) as GameObject;
			currentCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
            currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
            break;    
            
		case GameLogic.CHARACTER_GIRL:
			currentCharacter = UnityEngine.Object.Instantiate(guiGirlCharacter, new Vector3(-0.369000599933993f, 0.05000000074505806f, 2.459175157546997f), Quaternion.identity) as GameObject;
			currentCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
            currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
            break;
            
		case GameLogic.CHARACTER_FOX:
			currentCharacter = UnityEngine.Object.Instantiate(guiFoxCharacter, new Vector3(-0.369000599933993f, 0.05000000074505806f, 2.459175157546997f), Quaternion.identity) as GameObject;
			currentCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
            currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
            break;    
            
		case GameLogic.CHARACTER_ZENCI:
			currentCharacter = UnityEngine.Object.Instantiate(guiZenciCharacter, new Vector3(-0.369000599933993f, 0.05000000074505806f, 2.459175157546997f), Quaternion.identity) as GameObject;
			currentCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
            currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
            break;
		}
	}
	
	/// <summary>
	/// Draws only in the game-over state. With social enabled, type 0 gets the friend list and type
	/// 1 gets the leaderboard buttons; anything else gets the login buttons.
	/// </summary>
	void OnGUI() {
        if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER_MENU) {
			if(GameData.isSocialEnabled && GameData.socialType == 0) {
				showFriendList();
			} else if(GameData.isSocialEnabled && GameData.socialType == 1){
				showLeaderboardBtn();
			} else {
				showConnFacebookBtn();
			}
			
			if(isShowJoinFacebookWindow) {
				// All three dialogs use window id 0 and share dialogWindowRect; the rect
				// GUI.Window returns is stored back into it.
				dialogWindowRect = GUI.Window(0, dialogWindowRect, DoJoinFacebookWindow, string.Empty, new GUIStyle());
			}
			
			if(isShowRecommendFacebookWindow) {
				dialogWindowRect = GUI.Window(0, dialogWindowRect, DoRecommendFacebookWindow, string.Empty, new GUIStyle());
			}
			
			if(isBeatFriendFacebookWindow) {
				dialogWindowRect = GUI.Window(0, dialogWindowRect, DoBeatFriendFacebookWindow, string.Empty, new GUIStyle());
			}
		}
	}
	
	private void showLeaderboardBtn() {
		if(GUI.Button(new Rect(Gh.getX(130), Gh.getY(420), Gh.getX(230), Gh.getY(105)), "", leaderboardBtnStyle)) {
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
		}
		if(GUI.Button(new Rect(Gh.getX(130), Gh.getY(550), Gh.getX(230), Gh.getY(105)), "", achBtnStyle)) {
			Social.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// Either login button hides both buttons behind the wait label until the shared login callback
	/// runs.
	/// </summary>
	private void showConnFacebookBtn() {
		if(!showPleaseWait) {
			if(GUI.Button(new Rect(Gh.getX(30), Gh.getY(400), Gh.getX(430), Gh.getY(120)), "", connFaceBtnStyle)) {
				FacebookHelper.getInstance().Init("gameOverMenuGuiElements");
				showPleaseWait = true;
			}
			if(GUI.Button(new Rect(Gh.getX(30), Gh.getY(530), Gh.getX(430), Gh.getY(120)), "", connGoogleBtnStyle)) {
				GooglePlusHelper.Login();
				showPleaseWait = true;
			}
		} else {
			GUI.Label(new Rect(Gh.getX(180), Gh.getY(400), Gh.getX(0), Gh.getY(0)), "Please Wait", rowLabelStyle);
		}
	}
	
	/// <summary>
	/// If the game has not been recommended yet, a 60-unit recommend button sits at y 400, and the
	/// list starts at 460 with height 200. Otherwise the list starts at 400 with height 260.
	/// </summary>
	private void showFriendList() {

		float offsetY = 0;
		float heightRecommendArea = 60;
		if(GameData.isFacebookRecommend == false) {
			offsetY = 60;
			heightRecommendArea = 0;
			if(GUI.Button(new Rect(Gh.getX(10), Gh.getY(400), Gh.getX(450), Gh.getY(60)), "", recommendFbBtnStyle)) {
				FacebookHelper.getInstance().recommendFacebook();
			}
		}
		
		bool othersDragging = false;
		int totalFriends = GameData.friendList.Count;
		float rowHeight = 50;
		float rowFontDifferBy = rowHeight / 2;
		// While the list is moving faster than 0.1, the default scroll bars are drawn. At rest,
		// the empty GUIStyles hide them.
		if(Mathf.Abs(velocity) > 0.1f || othersDragging == true) {
			scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10), Gh.getY(400 + offsetY), Gh.getX(470), Gh.getY(200 + heightRecommendArea)), scrollPosition, 
				new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(440), Gh.getY(totalFriends * rowHeight)));
		} else {
			scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10), Gh.getY(400 + offsetY), Gh.getX(470), Gh.getY(200 + heightRecommendArea)), scrollPosition,
				new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(440), Gh.getY(totalFriends * rowHeight)), new GUIStyle(), new GUIStyle());			
		}

		// Rows are 50 units tall in content space, and only even rows get the background texture,
		// which gives the list alternating stripes.
		for (int i = 0; i < totalFriends; i++) {
			if(i % 2 == 0)
				GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(i * rowHeight), Gh.getX(450), Gh.getY(rowHeight)), rowBg);
			
			// Loads each picture once: when the download has finished and no texture is stored
			// yet, it takes the texture and saves it to disk under the friend's id. Later frames
			// skip this.
			if(GameData.friendList[i].picWWW != null && GameData.friendList[i].picWWW.isDone && GameData.friendList[i].picTexture == null) {
				GameData.friendList[i].picTexture = GameData.friendList[i].picWWW.texture;
				FbFriend.saveTextureToDisk((Texture2D)GameData.friendList[i].picTexture, GameData.friendList[i].id);
			}
			
			if(GameData.friendList[i].picTexture != null) {
				GUI.DrawTexture(new Rect(Gh.getX(30), Gh.getY(i * rowHeight + 3), Gh.getX(44), Gh.getY(44)), picBg);
				GUI.DrawTexture(new Rect(Gh.getX(34), Gh.getY(i * rowHeight + 7), Gh.getX(36), Gh.getY(36)), GameData.friendList[i].picTexture);
			}
			
			// rowLabelStyle is shared, so the text colour is saved and restored around each row,
			// and the player's own row is tinted.
			rowLabelStyle.alignment = TextAnchor.MiddleLeft;
			Color lastTextColor = rowLabelStyle.normal.textColor;
			if(GameData.friendList[i].id.Equals(GameData.meId)) {
				rowLabelStyle.normal.textColor = new Color(0, 0.49f, 0.58f, 1);
			}
			// The labels use zero-size rects, so each text is placed by its alignment around a
			// point.
			GUI.Label(new Rect(Gh.getX(10), Gh.getY(i * rowHeight + rowFontDifferBy), Gh.getX(0), Gh.getY(0)), string.Empty + (i + 1), rowLabelStyle);
			GUI.Label(new Rect(Gh.getX(90), Gh.getY(i * rowHeight + rowFontDifferBy), Gh.getX(0), Gh.getY(0)), GameData.friendList[i].name, rowLabelStyle);
			rowLabelStyle.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(Gh.getX(440), Gh.getY(i * rowHeight + rowFontDifferBy), Gh.getX(0), Gh.getY(0)), GameData.friendList[i].score, rowLabelStyle);

			rowLabelStyle.normal.textColor = lastTextColor;
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Coordinates here are relative to the window. The font sizes are set on every call because
	/// the other dialogs change the same dialogLabelStyle.
	/// </summary>
	private void DoJoinFacebookWindow (int windowID) {
			
		GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(410), Gh.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)Gh.getX(50);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(50), Gh.getX(100), Gh.getY(50)), "Congratulations!", dialogLabelStyle);
		dialogLabelStyle.fontSize = (int)Gh.getX(30);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(110), Gh.getX(100), Gh.getY(50)), "You joined to Facebook", dialogLabelStyle);
		
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(150), Gh.getX(100), Gh.getY(50)), "and earned 5000", dialogLabelStyle);
		GUI.DrawTexture(new Rect(Gh.getX(310), Gh.getY(162), Gh.getX(22), Gh.getY(22)), creditLogo);
		
		if(GUI.Button(new Rect(Gh.getX(155), Gh.getY(220), Gh.getX(100), Gh.getY(50)), "", closeBtnStyle)) {
			isShowJoinFacebookWindow = false;
		}
	}
	
	private void DoRecommendFacebookWindow (int windowID) {
		
		GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(410), Gh.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)Gh.getX(50);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(50), Gh.getX(100), Gh.getY(50)), "Congratulations!", dialogLabelStyle);
		dialogLabelStyle.fontSize = (int)Gh.getX(30);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(110), Gh.getX(100), Gh.getY(50)), "You recommended Tombik", dialogLabelStyle);
		
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(150), Gh.getX(100), Gh.getY(50)), "and earned 5000", dialogLabelStyle);
		GUI.DrawTexture(new Rect(Gh.getX(310), Gh.getY(162), Gh.getX(22), Gh.getY(22)), creditLogo);
		
		if(GUI.Button(new Rect(Gh.getX(155), Gh.getY(220), Gh.getX(100), Gh.getY(50)), "", closeBtnStyle)) {
			isShowRecommendFacebookWindow = false;
		}
	}
	
	private void DoBeatFriendFacebookWindow (int windowID) {
		
		GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(410), Gh.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)Gh.getX(50);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(20), Gh.getX(100), Gh.getY(50)), "Congratulations!", dialogLabelStyle);
		dialogLabelStyle.fontSize = (int)Gh.getX(30);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(80), Gh.getX(100), Gh.getY(50)), "You passed", dialogLabelStyle);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(110), Gh.getX(100), Gh.getY(50)), GameData.beatedFriendName + "'s", dialogLabelStyle);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(140), Gh.getX(100), Gh.getY(50)), "score", dialogLabelStyle);

		
		dialogLabelStyle.fontSize = (int)Gh.getX(20);
		GUI.Label(new Rect(Gh.getX(150), Gh.getY(170), Gh.getX(100), Gh.getY(50)), "Would you like to share on Facebook?", dialogLabelStyle);
		
		// The flag is cleared before the share call, so the dialog closes whether or not the share
		// succeeds.
		if(GUI.Button(new Rect(Gh.getX(90), Gh.getY(220), Gh.getX(100), Gh.getY(50)), "", shareBtnStyle)) {
			isBeatFriendFacebookWindow = false;
			FacebookHelper.getInstance().shareBeatedScoreOnFacebook();
		}
		
		if(GUI.Button(new Rect(Gh.getX(210), Gh.getY(220), Gh.getX(100), Gh.getY(50)), "", closeBtnStyle)) {
			isBeatFriendFacebookWindow = false;
		}
	}
}
