/*
 * Drives the pause screen: it shows the current distance as the score and offers main menu, resume
 * and settings. Main menu clears game data and flags the ground for reset at once, then waits just
 * over 0.1 s before switching state and resetting the player character. Resume goes to the pause
 * countdown and tells RunMenu it came from pause. Settings opens an immediate-mode window whose
 * toggles write the sound and music flags directly.
 */
using UnityEngine;

public class PauseMenu : BaseMenuControl {
	
	//buttons
	private ButtonClickEvent mainEvent;
	private ButtonClickEvent resumeEvent;
	private ButtonClickEvent settingsEvent;
	public GameObject mainBtn;
	public GameObject resumeBtn;
	public GameObject SettingsBtn;
	
	//texts
	public EasyFontTextMesh scoreText;
	public EasyFontTextMesh pausedText;
	public EasyFontTextMesh scoreTitleText;
	int scoreVal = 0;
	float scoreDelay = 0;
	
	//settings
	Rect settingsWindowRect;
	bool isShowSettings;
	public GUIStyle closeBtnStyle;
	public GUIStyle normalLabelStyle;
	public GUIStyle checkBoxStyle;
	public Texture windowBg;
	
	// Use this for initialization
	void Start () {
		
		settingsWindowRect = new Rect(Gh.getX(35), Gh.getY(275), Gh.getX(445), Gh.getY(300));
		
		normalLabelStyle.fontSize = (int)Gh.getX(normalLabelStyle.fontSize);
		
		baseStart();
		
		mainEvent = mainBtn.GetComponent<ButtonClickEvent>();
		resumeEvent = resumeBtn.GetComponent<ButtonClickEvent>();
		settingsEvent = SettingsBtn.GetComponent<ButtonClickEvent>();
	}
	
	void OnEnable() {
		
	}
	
	private bool isGotoMainMenu = false;
	private float mainMenuDelay = 0;
	
	// Update is called once per frame
	void Update () {
		
		baseUpdate();
		
		scoreText.Text = GameLogic.currentDistance.ToString();
		scoreTitleText.Text = "Score";
		pausedText.Text = "Paused";
		
		// The countdown started by the main-menu click runs here. The !isGotoMainMenu check on the
		// click keeps a second press from restarting it.
		if(isGotoMainMenu) {
			mainMenuDelay += Time.deltaTime;
			if(mainMenuDelay > 0.1f) {
				isGotoMainMenu = false;
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
				resetCharacter();
			}
		}
		
		// At most one of the three buttons acts per frame, checked in this order; once a button
		// matches, the later ones are not read that frame.
		if(mainEvent.getIsClicked() && !isGotoMainMenu) {
			mainMenuDelay = 0;
			isGotoMainMenu = true;
			GameLogic.ClearAll();
			GroundGenerator.resetGround = true;
		} else if(resumeEvent.getIsClicked()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_PAUSE_COUNTDOWN_MENU;
			RunMenu.isFromPause = true;
		} else if(settingsEvent.getIsClicked()) {
			isShowSettings = true;
		}
		
	}
	
	public void resetCharacter() {
		// Looks up the object tagged Player and, if it has a TombikController, resets it and sends
		// it to its death animation.
		TombikController controller = GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>();
		if(controller) {
			controller.resetCharacter();
			controller.resetFeatures();
			controller.jumpToDeathAnim();
		}
	}
	
	
	//settings window
	void OnGUI() {
		if(isShowSettings) {
			settingsWindowRect = GUI.Window(0, settingsWindowRect, DoSettingsWindow, string.Empty, new GUIStyle());
		}
	}
	
	void DoSettingsWindow(int windowID) {
		GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(410), Gh.getY(300)), windowBg);
			
		// The label font size is set from 25 on every draw, replacing the value computed in Start.
		normalLabelStyle.fontSize = (int)Gh.getX(25);
		
		// The toggles write straight into GameData; the values are saved only when the close
		// button is pressed.
		GameData.isSoundEnabled = GUI.Toggle(new Rect(Gh.getX(60), Gh.getY(40), Gh.getX(285), Gh.getY(60)), GameData.isSoundEnabled, string.Empty, checkBoxStyle);
		GameData.isMusicEnabled = GUI.Toggle(new Rect(Gh.getX(60), Gh.getY(100), Gh.getX(285), Gh.getY(60)), GameData.isMusicEnabled, string.Empty, checkBoxStyle);
		
		GUI.Label(new Rect(Gh.getX(80), Gh.getY(55), Gh.getX(100), Gh.getY(50)), "Sound Effects", normalLabelStyle);
		GUI.Label(new Rect(Gh.getX(80), Gh.getY(115), Gh.getX(100), Gh.getY(50)), "Music", normalLabelStyle);
		
		//close btn
		if(GUI.Button(new Rect(Gh.getX(155), Gh.getY(220), Gh.getX(100), Gh.getY(50)), string.Empty, closeBtnStyle)) {
			isShowSettings = false;
			GameData.SaveGameData();
		}
		
	}
	
}
