/*
 * Shows the all-missions-completed screen with its bonus percentage, spins the background and
 * returns to the game-over menu when back is pressed. OnEnable resets playSound, so the surprise
 * sound plays once on the first Update after each enable.
 */
using UnityEngine;

public class MissionMenu : BaseMenuControl {
	
	//buttons
	public GameObject backBtn;
	private ButtonClickEvent backEvent;
	
	//texts
	public EasyFontTextMesh title1;
	public EasyFontTextMesh title2;
	public EasyFontTextMesh title3;
	public EasyFontTextMesh title4;
	public EasyFontTextMesh valueText;
	
	public GameObject bonusBg;
	
	bool playSound = true;
	
	void Start () {
		
		baseStart();
		
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
	}
	
	void OnEnable() {
		playSound = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		title1.Text = "ALL MISSIONS";
		title2.Text = "COMPLETED";
		title3.Text = "EARNED";
		title4.Text = "BONUS SCORE";
		
		// The literal % sits outside the format item. For example, a multiplier of 1.25 gives 125
		// - 100, which displays as "%25".
		valueText.Text = string.Format("%{0:0}", (GameData.ScoreMultiplier * 100F) - 100);
		
		baseUpdate();
		
		bonusBg.transform.RotateAroundLocal(Vector3.forward, -1f * Time.deltaTime);
		
		if(backEvent.getIsClicked()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_GAMEOVER_MENU;
		}
		
		if(playSound) {
			playSound = false;
			GameObject.Find("Main Camera").GetComponent<CameraControl>().playSoundEffect(CameraControl.SOUND_EFFECT_SUPRISE);
		}
		
	}
}
