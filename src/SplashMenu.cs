/*
 * Switches the game state to the main menu once more than 0.1 s has passed, setting IsNeedPreload
 * on GroundGenerator and BarrierGenerator. After 0.6 s it moves bg down one unit per second and
 * deactivates its object once bg falls below y = -2.
 */
using UnityEngine;

public class SplashMenu:BaseMenuControl {
	private float closeTimeOut;
	private bool isInit;	
	public Transform bg;

	// Use this for initialization
	void Start () {
		baseStart();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isInit && closeTimeOut > 0.1f){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
			isInit = true;

			GroundGenerator.IsNeedPreload = true;
			BarrierGenerator.IsNeedPreload = true;
		}
		
		closeTimeOut+=Time.deltaTime;
		if(closeTimeOut > 0.6f){
			bg.Translate(new Vector3(0,-1*Time.deltaTime, 0));
			if(bg.position.y < -2){
				gameObject.SetActive(false);
			}
		}
	}
}
