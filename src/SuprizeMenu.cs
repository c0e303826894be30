/*
 * Shows a gift screen. Each time it is enabled it reads the static MobileGiftNumber, adds the
 * matching reward to GameData, saves it and activates only that reward's model. Update then plays
 * the surprise sound once per enable, refreshes the texts, spins the background and the visible
 * reward, and sets the game state to the main menu when back is clicked. OnEnable and OnDisable
 * both hide all three models, so at most one is ever shown.
 */
using System;
using UnityEngine;

public class SuprizeMenu : BaseMenuControl
{
	/// <summary>
	/// -1 matches no case in OnEnable, so nothing is granted and no model is shown.
	/// </summary>
	public static int MobileGiftNumber=-1;
	public GameObject backBtn;
	private ButtonClickEvent backEvent;
	public EasyFontTextMesh earnedText;
	public EasyFontTextMesh supriseText;
	public EasyFontTextMesh foryouText;
	public GameObject bonusBg;
	public GameObject credit;
	public GameObject health;
	public GameObject headStart;

	private string earnedStr=string.Empty;
	private bool playSound = true;

	void Start ()
	{
		baseStart();
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
	}

	void  OnEnable()
	{
		credit.SetActive(false);
		health.SetActive(false);
		headStart.SetActive(false);
		
		// A value outside 0 to 4 grants nothing and leaves earnedStr as it was before.
		switch(MobileGiftNumber){
			case 0:
				credit.SetActive(true);
				GameData.EarnedCredit+=500;
				GameData.SaveGameData();
				earnedStr="EARNED 500 COIN";
				break;
			case 1:
				credit.SetActive(true);
				GameData.EarnedCredit+=750;
				GameData.SaveGameData();
				earnedStr="EARNED 750 COIN";
				break;
			case 2:
				credit.SetActive(true);
				GameData.EarnedCredit+=1000;
				GameData.SaveGameData();
				earnedStr="EARNED 1000 COIN";
				break;
			case 3:
				health.SetActive(true);
				// The integer Range excludes its upper bound, so this gives 1, 2 or 3 lives.
				int randomLife=UnityEngine.Random.Range(1,4);
				GameData.LifeCount+=randomLife;
				GameData.SaveGameData();
				earnedStr="EARNED "+randomLife+" HEALTH";
				break;
			case 4:
				headStart.SetActive(true);
				// Upper bound excluded, so 1 or 2 head starts.
				int randomHeadStart=UnityEngine.Random.Range(1,3);
				GameData.HeadStartCount+=randomHeadStart;
				GameData.SaveGameData();
				earnedStr="EARNED "+randomHeadStart+" HEADSTART";
				break;
		}
		 // Re-armed on every enable, so the sound plays on the first Update after each opening.
		 playSound = true;
	}

	void OnDisable ()
	{
		credit.SetActive(false);
		health.SetActive(false);
		headStart.SetActive(false);
	}


	void Update ()
	{
		if (playSound) {
			playSound = false;
			GameObject.Find ("Main Camera").GetComponent<CameraControl> ().playSoundEffect (CameraControl.SOUND_EFFECT_SUPRISE);
		}

		baseUpdate();

		earnedText.Text=earnedStr;
		supriseText.Text="A SUPRISE GIFT";
		foryouText.Text="FOR YOU";


		// Scaling by deltaTime keeps the spin speed the same at any frame rate.
		bonusBg.transform.RotateAroundLocal(Vector3.forward,-1*Time.deltaTime);
		if(credit.activeSelf){
			credit.transform.RotateAroundLocal(Vector3.up,-2*Time.deltaTime);
		}
		if(health.activeSelf){
			health.transform.RotateAroundLocal(Vector3.up,-2*Time.deltaTime);
		}
		if(headStart.activeSelf){
			headStart.transform.RotateAroundLocal(Vector3.up,-2*Time.deltaTime);
		}

		// This only sets the global state, and the component does not disable itself here.
		if (backEvent.getIsClicked()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
		}
	}
}
