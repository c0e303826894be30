/*
 * Shows one tutorial prompt at a time while the game is running, picked by the static HelpState,
 * which this component reads but only ever resets to 0. Outside the run state it hides all prompts
 * and clears its timers, so each new run starts the tutorial afresh.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour {
	
	public GameObject left, right, up, down, go, tornado;

	public static int HelpState = 0;

	float finishTimeOut = 0, startTimeout = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN) {
			// Once the tutorial is finished, every prompt is hidden each frame, whatever HelpState
			// holds.
			if(GameData.isHelpFinished) {
				left.SetActive(false);
				right.SetActive(false);
				up.SetActive(false);
				down.SetActive(false);
				go.SetActive(false);
				tornado.SetActive(false);
			} else {
				switch(HelpState) {
				case 0:
					startTimeout += Time.deltaTime;
					// The first prompt appears only after 4 seconds of run time; until then
					// nothing is shown.
					if(startTimeout >= 4 ) {
						left.SetActive(true);
						right.SetActive(false);
						up.SetActive(false);
						down.SetActive(false);
						go.SetActive(false);
						tornado.SetActive(false);
					}
					break;
				case 1:
					left.SetActive(false);
					right.SetActive(true);
					up.SetActive(false);
					down.SetActive(false);
					go.SetActive(false);
					tornado.SetActive(false);
					break;
				case 2:
					left.SetActive(false);
					right.SetActive(false);
					up.SetActive(true);
					down.SetActive(false);
					go.SetActive(false);
					tornado.SetActive(false);
					break;
				case 3:
					left.SetActive(false);
					right.SetActive(false);
					up.SetActive(false);
					down.SetActive(true);
					go.SetActive(false);
					tornado.SetActive(false);
					break;
				case 4:
					left.SetActive(false);
					right.SetActive(false);
					up.SetActive(false);
					down.SetActive(false);
					go.SetActive(false);
					tornado.SetActive(true);
					break;
				case 5:
					left.SetActive(false);
					right.SetActive(false);
					up.SetActive(false);
					down.SetActive(false);
					go.SetActive(true);
					tornado.SetActive(false);
					finishTimeOut += Time.deltaTime;
					// After 1 second on the last prompt the tutorial is marked finished and saved;
					// the next frame takes the finished branch instead.
					if(finishTimeOut >= 1) {
						GameData.isHelpFinished = true;
						GameData.SaveGameData();
					}
					break;
				}
			}
		} else {
			finishTimeOut = 0;
			startTimeout = 0;
			left.SetActive(false);
			right.SetActive(false);
			up.SetActive(false);
			down.SetActive(false);
			go.SetActive(false);
			tornado.SetActive(false);
			HelpState = 0;
		}
	}
}
