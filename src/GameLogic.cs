/*
 * Drives the game's screen flow as a state machine keyed on the static CURRENT_GAME_STATE, which
 * other classes also set. Awake loads the saved data before the first frame. Each Update then
 * switches on the GUI object group for the current state and shows or hides the shared background.
 * When a run ends, the game-over state waits two seconds. It then either offers the use-health
 * menu, if lives remain, or calls gameOverOperations. That method settles missions, credits, best
 * score and achievements, saves, and moves to the mission or game-over menu. Once the game-over
 * menu is showing, a short delay later the ground reset is flagged and spawned scene objects are
 * cleared.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

	/// <summary>
	/// Character ids are stored in GameData.SelectedGameCharacter and copied into CURRENT_CHARACTER
	/// on Awake.
	/// </summary>
	public const int CHARACTER_MAIN = 0;
	public const int CHARACTER_GIRL = 1;
	public const int CHARACTER_FOX = 2;
	public const int CHARACTER_ZENCI = 3;
	
	public const int CHARACTER_COUNT = 4;

	public const int GAME_STATE_RUN = 0;
	public const int GAME_STATE_READY_TO_RUN = 1;
	public const int GAME_STATE_GAMEOVER = 2;
	public const int GAME_STATE_GAMEOVER_MENU = 3;
	public const int GAME_STATE_MAIN_MENU = 4;
	public const int GAME_STATE_ME_MENU = 5;
	public const int GAME_STATE_SHOP_MENU = 6;
	public const int GAME_STATE_PAUSE_MENU = 7;
	public const int GAME_STATE_FRIENDS_MENU = 8;
	public const int GAME_STATE_PAUSE_COUNTDOWN_MENU = 9;	
	public const int GAME_STATE_SUPRIZE_MENU = 10;
	public const int GAME_STATE_SPLASH_MENU = 11;
	public const int GAME_STATE_USEHEALTH_MENU = 12;
	public const int GAME_STATE_MISSION_MENU = 13;

	/// <summary>
	/// Seconds spent in GAME_STATE_GAMEOVER. It grows before the switch in Update and is cleared
	/// when the two-second wait ends or a run starts.
	/// </summary>
	private float gameOverMenuDelay;

	public static int CURRENT_CHARACTER = GameLogic.CHARACTER_GIRL;
	public static int CURRENT_GAME_STATE = GameLogic.GAME_STATE_SPLASH_MENU;

	public GameObject guiBg;
	public GameObject runGuiElements;
	public GameObject mainMenuGuiElements;
	public GameObject gameoverGuiElements;
	public GameObject meGuiElements;
	public GameObject shopGuiElements;
	public GameObject pauseGuiElements;
	public GameObject friendsGuiElements;
	public GameObject pauseCountDownGuiElements;
	public GameObject suprizeGuiElements;
	public GameObject splashGuiElements;
	public GameObject useHealthGuiElements;
	public GameObject missionGuiElements;

	public static int currentDistance = 0;
	public static int currentCredit = 0;

	public GameObject friendBoardPrefab;

	/// <summary>
	/// Makes friend boards spawn once per run. It is set on the first RUN frame and cleared in the
	/// game-over, main-menu, ready and default cases.
	/// </summary>
	bool isHeadStartChecked = false;

	void Awake()
	{
		// GameData.LoadGameData must run here, before any Update reads credits, lives or the
		// selected character.
		Gh.init();
		GameData.LoadGameData();
		CURRENT_CHARACTER = GameData.SelectedGameCharacter;
	}	
		
	/// <summary>
	/// Update only turns GUI groups on and toggles guiBg; nothing here turns a group off again.
	/// </summary>
	void Update () {
		if(CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER){
			gameOverMenuDelay += Time.deltaTime;
		}
		
		switch(CURRENT_GAME_STATE){
		case GameLogic.GAME_STATE_RUN:
			if(!isHeadStartChecked){
				generateFriendBoards();
				isHeadStartChecked = true;
			}
			
			if(!runGuiElements.activeSelf){
				runGuiElements.SetActive(true);
			}
			
			// The background being visible marks the first RUN frame after a menu, so the
			// game-over delay is reset only then.
			if(guiBg.activeSelf){
				gameOverMenuDelay = 0;
				guiBg.SetActive(false);
			}
			
			break;
		case GameLogic.GAME_STATE_GAMEOVER:
			isHeadStartChecked = false;
			
			// Example: at 60 frames per second, about 120 frames pass before this branch runs.
			// With lives left, the run is not settled here; the use-health menu takes over
			// instead.
			if(gameOverMenuDelay >= 2f){
				gameOverMenuDelay = 0f;
				
				if(GameData.LifeCount <= 0){
					gameOverOperations();
				}else{
					CURRENT_GAME_STATE = GAME_STATE_USEHEALTH_MENU;
				}
				
			}
			
			break;
		case GameLogic.GAME_STATE_GAMEOVER_MENU:
			if(!gameoverGuiElements.activeSelf){
				gameoverGuiElements.SetActive(true);
			}
			
			if(!guiBg.activeSelf){
				guiBg.SetActive(true);
			}
			
			// isNeedReset is set at the end of gameOverOperations. The reset only starts once the
			// state is GAMEOVER_MENU, so after a mission menu it waits until that menu leads here.
			// It then needs more than 0.1 seconds of frames before the ground reset is flagged and
			// objects are cleared.
			if(isNeedReset){
				resetDelay += Time.deltaTime;
				if(resetDelay > 0.1f){
					resetDelay = 0f;
					isNeedReset = false;
					GroundGenerator.resetGround = true;
					ClearAll();
				}
			}
			
			break;
		case GameLogic.GAME_STATE_MAIN_MENU:
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			
			if(!mainMenuGuiElements.activeSelf){
				mainMenuGuiElements.SetActive(true);
			}
			
			isHeadStartChecked = false;
			
			break;	
		case GameLogic.GAME_STATE_ME_MENU:
			if(!guiBg.activeSelf){
				guiBg.SetActive(true);
			}
			if(!meGuiElements.activeSelf){
				meGuiElements.SetActive(true);
			}
			break;	
		case GameLogic.GAME_STATE_SHOP_MENU:
			if(!guiBg.activeSelf){
				guiBg.SetActive(true);
			}
			if(!shopGuiElements.activeSelf){
				shopGuiElements.SetActive(true);
			}
			break;
		case GameLogic.GAME_STATE_READY_TO_RUN:
			isHeadStartChecked = false;
			break;
		case GAME_STATE_PAUSE_MENU:
			if(!guiBg.activeSelf){
				guiBg.SetActive(true);
			}
			if(!pauseGuiElements.activeSelf){
				pauseGuiElements.SetActive(true);
			}
			break;	
		case GAME_STATE_PAUSE_COUNTDOWN_MENU:
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			if(!pauseCountDownGuiElements.activeSelf){
				pauseCountDownGuiElements.SetActive(true);
			}
			break;
		case GAME_STATE_FRIENDS_MENU:
			if(!guiBg.activeSelf){
				guiBg.SetActive(true);
			}
			if(!friendsGuiElements.activeSelf){
				friendsGuiElements.SetActive(true);
			}
			break;
		case GAME_STATE_SUPRIZE_MENU:	
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			if(!suprizeGuiElements.activeSelf){
				suprizeGuiElements.SetActive(true);
			}
			break;
		case GAME_STATE_SPLASH_MENU:	
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			if(!splashGuiElements.activeSelf){
				splashGuiElements.SetActive(true);
			}
			break;
		case GAME_STATE_USEHEALTH_MENU:	
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			if(!useHealthGuiElements.activeSelf){
				useHealthGuiElements.SetActive(true);
			}
			break;
		case GAME_STATE_MISSION_MENU:	
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			if(!missionGuiElements.activeSelf){
				missionGuiElements.SetActive(true);
			}
			break;
		default:
			isHeadStartChecked = false;
			gameOverMenuDelay = 0f;
			if(guiBg.activeSelf){
				guiBg.SetActive(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Barriers go back to the object pool, while "stuffs" and friend boards are destroyed. Objects
	/// without these tags stay in the scene.
	/// </summary>
	public static void ClearAll(){
		GameObject[] clones = GameObject.FindGameObjectsWithTag("barrierPrefab");
		foreach (GameObject clone in clones) {
			ObjectPooling.Despawn(clone);
		}

		clones = GameObject.FindGameObjectsWithTag("stuffs");
		foreach (GameObject clone in clones) {
			DestroyObject(clone);
		}

		clones = GameObject.FindGameObjectsWithTag("friendBoard");
		foreach (GameObject clone in clones) {
			DestroyObject(clone);
		}
	}
	
	private bool isFirstGameOver = true;

	/// <summary>
	/// Finds the last list entry whose id equals meId, then places a board for every friend listed
	/// before it. Each board sits at x 3.3, with its z set to that friend's score. Example: [A, B,
	/// me, C] gives meIndex 2 and boards for A and B. If the player is first or not found, no board
	/// is made. A score that is not a whole number makes int.Parse throw.
	/// </summary>
	void generateFriendBoards(){
		int meIndex = -1;
		
		for(int i=0; i < GameData.friendList.Count; i++){
			if(GameData.friendList[i].id.Equals(GameData.meId)){
				meIndex = i;
			}
		}
		
		if(meIndex > 0){
			for(int i=0; i < meIndex; i++){
				GameObject friendBoard = (GameObject)Instantiate(friendBoardPrefab,new Vector3(3.3f,0.0f,int.Parse(GameData.friendList[i].score)),Quaternion.identity);
				FriendBoard fbScript = friendBoard.GetComponent<FriendBoard>();
				fbScript.friendIndex = i;
			}
		}
	}

	public static bool isBestScore = false;
	
	private float resetDelay = 0f;
	private bool isNeedReset = false;
	
	/// <summary>
	/// Settles a finished run. The play-count mission comes first, so it can count toward the block
	/// of three checked just below.
	/// </summary>
	public void gameOverOperations(){

		MissionControl.CheckMission(MissionTypes.PLAYCOUNT,1);
		
		bool justCompletedMission = false;
		// With three or more missions finished, every mission moves up a level, gets a new goal
		// and is saved. The multiplier then rises by 0.1 and the block counter goes up, so the
		// second completed block is reported as "2.Level".
		if(MissionControl.finishedMissionCount() >= 3){
			int curCompletedMission = PlayerPrefs.GetInt("BlockMissionDoneCount",0) + 1;

			for(int i=0;i < MissionControl.missionList.Count;i++){
				MissionControl.IncMissionLevel(MissionControl.missionList[i].type);
				MissionControl.generateMission(MissionControl.missionList[i].index);
				MissionControl.missionList[i].save();
			}

			GameData.ScoreMultiplier += 0.1f;
			GameData.isMissionWindowShowed = false;
			PlayerPrefs.SetInt("BlockMissionDoneCount",curCompletedMission);

			GameData.SaveGameData();
			
			justCompletedMission = true;

			GameData.trackEvent("missions", "done", curCompletedMission+".Level", 1);
		}
		MissionControl.SaveAll();
		
		GameData.EarnedCredit += GameLogic.currentCredit;
		
		// A higher score stored as FbScore is first copied into BestScore, so only a run beating
		// both becomes a new best.
		if(GameData.BestScore < GameData.FbScore){
			GameData.BestScore = GameData.FbScore;
		}

		isBestScore = false;
		// Example: distance 3000 with multiplier 1.2 gives 3600 after truncation. Each threshold
		// is checked separately, so a new best of 12000 unlocks both the 5000 and 10000
		// achievements.
		if(GameData.BestScore < (int)(GameLogic.currentDistance * GameData.ScoreMultiplier)){
			GameData.BestScore = (int)(GameLogic.currentDistance * GameData.ScoreMultiplier);
			isBestScore = true;
			
			if(GameData.isSocialEnabled){
				if(GameData.socialType == 1){
					Social.ReportScore(System.Convert.ToInt64(GameData.BestScore), GameData.GoogleScoreBoardId, null);
					
					if(GameData.BestScore >= 5000){
						PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SCORE_5000",true);
					}
					if(GameData.BestScore >= 10000){
						PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SCORE_10000",true);
					}
					if(GameData.BestScore >= 15000){
						PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SCORE_15000",true);
					}
					if(GameData.BestScore >= 20000){
						PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SCORE_20000",true);
					}
				}
			}
		}
		
		// isFirstGameOver is an instance field, so RunCount grows and the play count is sent only
		// on this object's first settled game over.
		if(isFirstGameOver){
			isFirstGameOver = false;
			GameData.RunCount++;
			GameData.sendPlayCount();
		}
		
		if(GameData.isSocialEnabled){
			if(GameData.socialType == 1){
				PlayGameServices.incrementAchievement("YOUR_ACHIEVEMENT_ID_PLAY_COUNT",1);
			}
		}

		GameData.SaveGameData();

		// Clears TombikController's start distances so the next run begins from zero.
		TombikController.jumpStartDistance = 0;
		TombikController.coinStartDistance = 0;
		
		if(justCompletedMission){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MISSION_MENU;
		}else{
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_GAMEOVER_MENU;
		}
		
		isNeedReset = true;
		
		// The action name uses integer division by 250. For example, distance 1100 gives
		// "played4".
		GameData.trackEvent("gamePlay", "played"+(currentDistance / 250), string.Empty, 1);
	}
}
