/*
 * Friends menu that slides in through BaseMenuControl and draws with immediate-mode GUI. With
 * social off, it offers Facebook and Google+ connect buttons and shows a wait label until a
 * first-login event arrives. With social type 0, it draws a scrollable ranked list from
 * GameData.friendList. With any other type, it opens the Play Games leaderboard once the player is
 * signed in. Update handles the back button, the Android back key and drag scrolling.
 */
using UnityEngine;

public class FriendsMenu : BaseMenuControl {

	public GameObject backBtn;
	private ButtonClickEvent backEvent;

	public GUIStyle rowLabelStyle;

	private Vector2 scrollPosition = Vector2.zero;

	public GUIStyle connFaceBtnStyle;
	public GUIStyle connGoogleBtnStyle;

	/// <summary>
	/// Scroll speed added to the scroll offset each frame; it eases toward 0 and is replaced by a
	/// vertical touch drag.
	/// </summary>
	private float velocity = 0;
	private bool showPleaseWait = false;

	public Texture rowBg;
	public Texture picBg;

	void Start () {

		elementOriantation();

		baseStart();

		backEvent = backBtn.GetComponent<ButtonClickEvent>();

	}

	private void OnEnable() {
		FacebookHelper.OnFirstLogin+=onFirstLoginCallback;
		GooglePlusHelper.OnFirstLogin+=onFirstLoginCallback;
	}

	private void OnDisable() {
		FacebookHelper.OnFirstLogin-=onFirstLoginCallback;
		GooglePlusHelper.OnFirstLogin-=onFirstLoginCallback;
	}

	private void onFirstLoginCallback(bool success) {
		// Clears the wait label whether or not the login succeeded, so the buttons come back after
		// a failure.
		showPleaseWait = false;
	}

	private void elementOriantation() {
		Gh.init();
		
		rowLabelStyle.fontSize = (int)Gh.getX(rowLabelStyle.fontSize);
	}

	void Update () {

		baseUpdate();

		if(backEvent.getIsClicked()) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
		}


		float vel = Gh.getY(2f);
		
		// Keeps all but 5*deltaTime of the speed each frame, which is a loss of about 8% per frame
		// at 60 frames per second.
		velocity = Mathf.Lerp(velocity, 0f, 5 * Time.deltaTime);

		if(Input.touchCount > 0) {
			if(Input.GetTouch(0).deltaPosition.y != 0) {
				velocity = Input.GetTouch(0).deltaPosition.y * vel;
			} 
		}
		// Touch deltas grow upward while GUI scroll offsets grow downward, so dragging a finger up
		// moves further down the list.
		scrollPosition.y += velocity;

		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
		}
	}
	
	private void OnGUI() {
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_FRIENDS_MENU) {
			if(GameData.isSocialEnabled) {
				Debug.Log("social_type:" + GameData.socialType);
				if(GameData.socialType == 0) {
					showScoreList();
				} else {
					// show leaderboard
					if(PlayGameServices.isSignedIn()) {
						Debug.Log("local user authhhh");
						// The state leaves this menu before the leaderboard opens, so this branch
						// runs only once and not on every OnGUI call.
						GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
						PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
					}
				}
			} else {
				showConnFacebookBtn();
			}
		}

	}

	private void showConnFacebookBtn() {
		if(!showPleaseWait) {

			if(GUI.Button(new Rect(Gh.getX(30), Gh.getY(180), Gh.getX(430), Gh.getY(120)), string.Empty, connFaceBtnStyle)) {
				FacebookHelper.getInstance().Init("friendsMenuGuiElements");
				showPleaseWait = true;
			}
		
			if(GUI.Button(new Rect(Gh.getX(30), Gh.getY(320), Gh.getX(430), Gh.getY(120)), string.Empty, connGoogleBtnStyle)) {
				GooglePlusHelper.Login();
				showPleaseWait = true;
			}
		
		} else {
			GUI.Label(new Rect(Gh.getX(180), Gh.getY(300), Gh.getX(0), Gh.getY(0)), "Please Wait", rowLabelStyle);
		}
	}

	private void showScoreList() {
		bool isAnimFinished = true;
		int friendsCount = GameData.friendList.Count;

		// The content height is friendsCount * 50, so 12 friends give 600; each label sits 25
		// units into its row.
		float row_height = 50;
		float row_fixed = 25;
		if(Mathf.Abs(velocity) > 0.1f || isAnimFinished) {
			scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10), Gh.getY(20), Gh.getX(470), Gh.getY(640)),
		                                     scrollPosition, new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(440), Gh.getY(friendsCount * row_height)));
		} else {
		    scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10), Gh.getY(20), Gh.getX(470), Gh.getY(640)),
		                                         scrollPosition, new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(440), Gh.getY(friendsCount * row_height)), new GUIStyle(), new GUIStyle());
		}
		for(int i = 0; i < friendsCount; i ++) {

			//bg
			if(i%2 == 0) {
				GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(i * row_height), Gh.getX(450), Gh.getY(row_height)), rowBg);
			}
			//picture
			if(GameData.friendList[i].picWWW != null && GameData.friendList[i].picWWW.isDone && GameData.friendList[i].picTexture==null)
			{
				// The picTexture null check means each finished download is cached and written to
				// disk only once per friend.
				GameData.friendList[i].picTexture=GameData.friendList[i].picWWW.texture;
				
				FbFriend.saveTextureToDisk( (Texture2D) GameData.friendList[i].picTexture,GameData.friendList[i].id );
			}
			
			if(GameData.friendList[i].picTexture != null) {
				
				GUI.DrawTexture(new Rect(Gh.getX(30), Gh.getY(i * row_height + 3) , Gh.getX(44), Gh.getY(44)), picBg);
				GUI.DrawTexture(new Rect(Gh.getX(34), Gh.getY(i * row_height + 7) , Gh.getX(36), Gh.getY(36)), GameData.friendList[i].picTexture);
			}
			
			//number
			rowLabelStyle.alignment = TextAnchor.MiddleLeft;
			// The style is shared by all rows, so its colour is saved here, the local player's row
			// is tinted, and the colour is restored after the row.
			Color prevColor = rowLabelStyle.normal.textColor;
			if(GameData.friendList[i].id.Equals(GameData.meId)) {
				rowLabelStyle.normal.textColor = new Color(0.0f, 0.49f, 0.58f, 1.0f);
			}
			rowLabelStyle.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(i * row_height + row_fixed), Gh.getX(0), Gh.getY(0)), string.Empty+(i + 1), rowLabelStyle);
			
			//name
			rowLabelStyle.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect(Gh.getX(90), Gh.getY(i * row_height + row_fixed), Gh.getX(0), Gh.getY(0)), GameData.friendList[i].name, rowLabelStyle);
			
			//score
			rowLabelStyle.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(Gh.getX(440), Gh.getY(i * row_height + row_fixed), Gh.getX(0), Gh.getY(0)), GameData.friendList[i].score, rowLabelStyle);
			rowLabelStyle.normal.textColor = prevColor;
		}
		
		//end
		GUI.EndScrollView();
	}
	
}
