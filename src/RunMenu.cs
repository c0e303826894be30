/*
 * Runs the in-game HUD. Each frame it shows credit, distance, life and storm counts from static
 * game data. It shows the head-start button only when a head start is owned, help is finished, and
 * no head start, storm or zipzip is active. The pause button, the Android back key and the app
 * being paused each set the global game state to the pause menu. Start caches the button click
 * components that Update polls, so it must run first.
 */
using UnityEngine;

public class RunMenu : BaseMenuControl {
	public GameObject pauseBtn;
	public GameObject headStartBtn;
	public GameObject headStartContainer;
	ButtonClickEvent pauseEvent;
	ButtonClickEvent headStartEvent;
	public EasyFontTextMesh creditText;
	public EasyFontTextMesh distanceText;
	public EasyFontTextMesh healthText;
	public EasyFontTextMesh stormText;
	public GameObject eaglePrefab;

	float headStartShowingDelay = 0.0f;
	bool disableHeadStartBtn = false;
	public static bool isFromPause = false;

	// Use this for initialization
	void Start () {
		Gh.init ();
		// Gh.init runs before these lines because their x positions go through Gh.getNormX; y and
		// z are kept.
		distanceText.transform.position = new Vector3 (Gh.getNormX(distanceText.transform.position.x), distanceText.transform.position.y, distanceText.transform.position.z);
		creditText.transform.position = new Vector3 (Gh.getNormX(creditText.transform.position.x), creditText.transform.position.y, creditText.transform.position.z);
		stormText.transform.position = new Vector3 (Gh.getNormX(stormText.transform.position.x), stormText.transform.position.y, stormText.transform.position.z);

		baseStart ();
		pauseEvent = pauseBtn.GetComponent<ButtonClickEvent> ();
		headStartEvent = headStartBtn.GetComponent<ButtonClickEvent> ();
	}

	void OnEnable() {
		if (!isFromPause) {
		} else {
			// The flag is cleared on the next enable, so it affects only one return from the pause
			// menu.
			isFromPause = false;
		}
	}

	// Update is called once per frame
	void Update () {
		baseUpdate ();		

		if (GameData.HeadStartCount > 0 && !TombikController.isHeadStart && GameData.isHelpFinished && !TombikController.isStorm && !TombikController.isZipzip) {
			headStartContainer.SetActive(true);
		} else {
			headStartContainer.SetActive(false);
		}

		creditText.Text = GameLogic.currentCredit.ToString ();
		distanceText.Text = GameLogic.currentDistance.ToString ();
		healthText.Text = GameData.LifeCount.ToString ();
		stormText.Text = GameData.StormCount.ToString ();

		if (pauseEvent.getIsClicked ()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_PAUSE_MENU;
		}

		if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_PAUSE_MENU;
		}


		//### Head start stuff

		if (headStartEvent.getIsClicked ()) {
			// send tomkazi to head start
			if(!GameObject.FindGameObjectWithTag("eagle")) {
				// update data
				GameData.HeadStartCount -= 1;
				// The decrement is saved at once, so the spent head start persists even if the run
				// ends.
				GameData.SaveGameData();

				EagleController.EAGLE_CURRENT_STATE = EagleController.EAGLE_STATE_DESCENT;
				Instantiate (eaglePrefab, new Vector3 (0.0f, 10.0f, 0.0f), Quaternion.identity);
			}
			// The container is hidden even when an eagle already exists and nothing was spent; the
			// next Update re-evaluates it.
			headStartShowingDelay = 0.0f;
			headStartContainer.SetActive(false);
		}
	}//update

	public void OnApplicationPause(bool paused)
	{
		if (paused) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_PAUSE_MENU;
		} else {
		}
	}
}
