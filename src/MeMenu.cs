/*
 * Runs the character-select screen. Four character models sit on a row spaced xOffset apart and
 * slide toward the chosen index, while buttons and horizontal swipes move that index between 0 and
 * 3. Each frame, Update reads button clicks and spends credit to unlock a character, or opens the
 * coin-purchase window drawn in OnGUI when credit is short; it then refreshes the select, buy and
 * ticket labels through selectBtnOperations. OnEnable loads per-character ticket counts and marks
 * a character unlocked once its count reaches the required amount, and Update repeats this when
 * new requests arrive. Models are created lazily in showCharacters and destroyed when the game
 * state leaves this menu or the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeMenu : BaseMenuControl {
	
	//buttons
	public GameObject backBtn;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject selectBtn;
	public GameObject selectBtnTextObj;
	public GameObject buyBtnContainer;
	public GameObject buyBtn;
	/// <summary>
	/// Click sources for the buttons above, cached in Start and polled with getIsClicked on every
	/// Update.
	/// </summary>
	private ButtonClickEvent backEvent;
	private ButtonClickEvent leftEvent;
	private ButtonClickEvent rightEvent;
	private ButtonClickEvent selectBtnEvent;
	private ButtonClickEvent buyEvent;
	
	//characters
	public GameObject guiMainCharacterPrefab;
	public GameObject guiGirlCharacterPrefab;
	public GameObject guiFoxCharacterPrefab;
	public GameObject guiZenciCharacterPrefab;
	/// <summary>
	/// Spawned instances of the prefabs above. They stay null until showCharacters creates them,
	/// and they are destroyed again in OnDisable or when the game state leaves this menu.
	/// </summary>
	private GameObject guiMainCharacter;
	private GameObject guiGirlCharacter;
	private GameObject guiFoxCharacter;
	private GameObject guiZenciCharacter;
	
	/// <summary>
	/// Screen position where the current touch began. While swipeDone is true, no further index
	/// step is taken until a new touch begins.
	/// </summary>
	private Vector2 startPos;
	private bool swipeDone = true;
	

	/// <summary>
	/// Index of the character shown in the middle, clamped to 0..3. It starts at the character
	/// already in use, and it becomes the selected character only when Select is pressed on an
	/// unlocked one.
	/// </summary>
	private int currentCharacterIndex;
	
	/// <summary>
	/// World spacing between model slots. xFactor eases toward currentCharacterIndex * xOffset, so
	/// index 2 targets 0.70.
	/// </summary>
	float xOffset = 0.35f;
	float xFactor;

	public GUISkin guiSkin;
	
	//texts
	public EasyFontTextMesh creditText;
	public EasyFontTextMesh selectBtnText;
	public EasyFontTextMesh ticketText;
	public EasyFontTextMesh buyPriceText;
	public EasyFontTextMesh orText;
	public EasyFontTextMesh buyText;
	
	/// <summary>
	/// Base colours of the select button: grey when the shown character is not the one in use,
	/// green when it is.
	/// </summary>
	private Color standartColor;
	private Color selectedColor;
	
	//tickets 
	int[] ticketCounts;
	int[] maxTicketCounts;
	
	//buy window
	public Texture windowBg;
	public Texture rowBg2Texture;
	Rect sellWindowRect;
	/// <summary>
	/// isShowSell keeps the window drawn and blocks the menu buttons. isModalWindowVisible is
	/// cleared by the close button, and isShowSell follows it only after disableWindowTimeOut
	/// seconds, so the buttons stay blocked for that short span after closing.
	/// </summary>
	bool isShowSell = false;
	bool isModalWindowVisible = false;
	float disableWindowTimeOut = 0.1f;
	float disableWindowTimeCount = 0;
	public GUIStyle priceLabelStyle;
	public GUIStyle buyBtnStyle;
	public GUIStyle closeBtnStyle;
	/// <summary>
	/// Height of one price row. It is passed through Gh.getY together with the other window
	/// coordinates.
	/// </summary>
	float rowHeight2 = 60f;
	List<SKU> skuList = new List<SKU>();
	
	// Use this for initialization
	void Start () {
		Gh.init();
		
		// Only the x coordinate of these three texts goes through Gh.getNormX; y and z are kept as
		// placed.
		creditText.transform.position = new Vector3(Gh.getNormX(creditText.transform.position.x), creditText.transform.position.y, creditText.transform.position.z);
		buyPriceText.transform.position = new Vector3(Gh.getNormX(buyPriceText.transform.position.x), buyPriceText.transform.position.y, buyPriceText.transform.position.z);
		buyText.transform.position = new Vector3(Gh.getNormX(buyText.transform.position.x), buyText.transform.position.y, buyText.transform.position.z);
		
		
		
		baseStart();
		
		standartColor = new Color(0.5f, 0.5f, 0.5f);
		selectedColor = new Color(0.12f, 0.32f, 0.03f);
		
		selectBtnEvent = selectBtn.GetComponent<ButtonClickEvent>();
		
		// The carousel opens on the character already in use.
		currentCharacterIndex = GameLogic.CURRENT_CHARACTER;
				
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
		leftEvent = leftBtn.GetComponent<ButtonClickEvent>();
		rightEvent = rightBtn.GetComponent<ButtonClickEvent>();
		
		buyEvent = buyBtn.GetComponent<ButtonClickEvent>();
		
		// Font sizes go through Gh.getX in the same way as the window rects. priceLabelStyle is
		// converted from its own current size, so each extra call to Start would convert it again.
		guiSkin.button.fontSize = (int)Gh.getX(22);
		guiSkin.customStyles[0].fontSize = (int)Gh.getX(22);
		
		priceLabelStyle.fontSize = (int)Gh.getX(priceLabelStyle.fontSize);
		
		generateSkus();
	}
	
	
	//sku generate
	void generateSkus() {
		// Rebuilds the seven coin packs shown in the purchase window, in display order. Clear
		// keeps a second call from duplicating rows. Each SKU takes a coin amount, a price and the
		// store id that is sent to buyCoin.
		skuList.Clear();
		SKU sku01 = new SKU(5000, 1, "tombik_coin_001");
		SKU sku02 = new SKU(12000, 2, "tombik_coin_002");
		SKU sku03 = new SKU(20000, 3, "tombik_coin_003");
		SKU sku04 = new SKU(50000, 5, "tombik_coin_004");
		SKU sku05 = new SKU(120000, 10, "tombik_coin_005");
		SKU sku06 = new SKU(200000, 15, "tombik_coin_006");
		SKU sku07 = new SKU(500000, 25, "tombik_coin_007");
		
		skuList.Add(sku01);
		skuList.Add(sku02);
		skuList.Add(sku03);
		skuList.Add(sku04);
		skuList.Add(sku05);
		skuList.Add(sku06);
		skuList.Add(sku07);
	}

	void OnEnable() {
		// Recomputes the window rect and the ticket state each time the menu is shown. The
		// first-login handler added here is removed in OnDisable, so enable and disable must stay
		// paired or the handler would run more than once per login.
		sellWindowRect = new Rect(Gh.getX(35), Gh.getY(35), Gh.getX(445), Gh.getY(600));
		
		FacebookHelper.OnFirstLogin += firstLoginCallback;
		
		//tickets
		ticketCounts = new int[GameLogic.CHARACTER_COUNT];
		maxTicketCounts = new int[GameLogic.CHARACTER_COUNT];
		for(int i=0; i<ticketCounts.Length; i++) {
			// The ticket count for character i is fetched with the key "0>" followed by the index.
			// A count at or above the required number sets that character's bought flag. Character
			// 0 has no case, so its flag is left as it is.
			ticketCounts[i] = FacebookHelper.getInstance().getTicketCount("0>" + i);
			maxTicketCounts[i] = i * 1;
			if(ticketCounts[i] >= maxTicketCounts[i]) {
				switch(i) {
					case GameLogic.CHARACTER_GIRL:
						GameData.isCharacterBuyed02 = true;
						break;
					case GameLogic.CHARACTER_FOX:
						GameData.isCharacterBuyed03 = true;
						break;
					case GameLogic.CHARACTER_ZENCI:
						GameData.isCharacterBuyed04 = true;
						break;
				}
			}
		}
		// Saved once after the loop so that any unlocks set above persist.
		GameData.SaveGameData();
	}
	
	void OnDisable() {
		// Undoes the subscription from OnEnable and destroys any spawned models. showCharacters
		// spawns them again on the next frame in which this menu is active.
		FacebookHelper.OnFirstLogin -= firstLoginCallback;
		if(guiMainCharacter) {
			DestroyObject(guiMainCharacter);
		}
		if(guiGirlCharacter) {
			DestroyObject(guiGirlCharacter);
		}
		if(guiFoxCharacter) {
			DestroyObject(guiFoxCharacter);
		}
		if(guiZenciCharacter) {
			DestroyObject(guiZenciCharacter);
		}
	}
	
	/// <summary>
	/// Handler for the first-login event. After a successful login it sends the ticket request for
	/// the character on display, the same message the Ask To Friends button sends when social is
	/// already enabled.
	/// </summary>
	public void firstLoginCallback(bool success) {
		if(success) {
			FacebookHelper.getInstance().sendRequest("Requested a ticket from you!>1>" + currentCharacterIndex + ">null");
		}
	}
	
	//sell window
	void OnGUI() {
		// The coin window is drawn only while isShowSell is set. The returned rect is stored back
		// so the window keeps its position between frames.
		if(isShowSell) {
			sellWindowRect = GUI.Window(0, sellWindowRect, DoSellWindow, string.Empty, new GUIStyle());
		}
	}
	
	/// <summary>
	/// Window body: a background, a title in a temporary dark-red colour, one row per SKU spaced
	/// rowHeight2 apart, and a close button.
	/// </summary>
	void DoSellWindow(int windowID) {
		GUI.DrawTexture(new Rect(Gh.getX(0), Gh.getY(0), Gh.getX(410), Gh.getY(600)), windowBg);
		
		// The title colour is written into the shared priceLabelStyle and restored right after, so
		// the row labels keep their normal colour.
		Color savedTextColor = priceLabelStyle.normal.textColor;
		priceLabelStyle.normal.textColor = new Color(0.5f, 0.1f, 0.1f, 1);
		GUI.Label(new Rect(Gh.getX(75), Gh.getY(30), Gh.getX(160), Gh.getY(40)), "Need More Coin?", priceLabelStyle);
		priceLabelStyle.normal.textColor = savedTextColor;
		
		for(int i=0; i<skuList.Count; i++) {
			// Row i starts at 85 + i*60. For example, the seventh row (i = 6) spans 445 to 505,
			// just above the close button at 520.
			GUI.DrawTexture(new Rect(Gh.getX(5), Gh.getY(85 + (i * rowHeight2)), Gh.getX(395), Gh.getY(rowHeight2)), rowBg2Texture);
			// The alignment is set before each label because both labels share priceLabelStyle.
			priceLabelStyle.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect(Gh.getX(25), Gh.getY(100 + (i * rowHeight2)), Gh.getX(160), Gh.getY(40)), skuList[i].creditStr + " Coin    ", priceLabelStyle);
			priceLabelStyle.alignment = TextAnchor.UpperRight;
			GUI.Label(new Rect(Gh.getX(145), Gh.getY(100 + (i * rowHeight2)), Gh.getX(160), Gh.getY(40)), skuList[i].price + "$", priceLabelStyle);
			
			if(GUI.Button(new Rect(Gh.getX(310), Gh.getY(95 + (i * rowHeight2)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)) {
				// A buy press passes the row's store id to the Android activity's buyCoin method.
				// No credit is added here.
				GameData.CallAndroidMethodCurrentActivity("buyCoin", skuList[i].skuStr);
			}
		}
		
		//close btn
		if(GUI.Button(new Rect(Gh.getX(155), Gh.getY(520), Gh.getX(100), Gh.getY(50)), string.Empty, closeBtnStyle)) {
			// This only clears the modal flag; Update drops isShowSell once disableWindowTimeOut
			// has passed.
			isModalWindowVisible = false;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		baseUpdate();
		
		// These labels are rewritten every frame from current data.
		creditText.Text = GameData.GetAvailCredit().ToString();
		
		buyText.Text = "Buy";
		orText.Text = "OR";
		
		// Eases xFactor toward the target using a factor of 8*deltaTime. At 60 fps about 13% of
		// the remaining gap closes per frame; for example, going from 0 toward 0.35, the first
		// step reaches about 0.047.
		xFactor = Mathf.Lerp(xFactor, currentCharacterIndex * xOffset, 8 * Time.deltaTime);
		
		// The menu buttons act only while the purchase window is not shown.
		if(!isShowSell) {
			if(backEvent.getIsClicked()) {
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
			}
			
			if(leftEvent.getIsClicked()) {
				// Both directions clamp the index to 0..3, matching the four models that
				// showCharacters places.
				currentCharacterIndex--;
				if(currentCharacterIndex < 0) {
					currentCharacterIndex = 0;
				}
			}
			if(rightEvent.getIsClicked()) {
				currentCharacterIndex++;
				if(currentCharacterIndex > 3) {
					currentCharacterIndex = 3;
				}
			}
			
			if(buyEvent.getIsClicked()) {
				// Each lockable character has its own price (5000, 10000 or 20000), and it must
				// match characterPrice in selectBtnOperations. With enough credit, the price is
				// added to UsedCredit, the bought flag is set and the data is saved; otherwise the
				// purchase window opens. The main character has no case here.
				switch(currentCharacterIndex) {
					case GameLogic.CHARACTER_GIRL:
						if(GameData.GetAvailCredit() >= 5000) {
							GameData.UsedCredit += 5000;
							GameData.isCharacterBuyed02 = true;
							GameData.SaveGameData();
							// The achievement is unlocked only when social features are enabled
							// and socialType is 1.
							if(GameData.isSocialEnabled && GameData.socialType == 1) {
								PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_CHARACTER_02", true);
							}	
						} else {
							isShowSell = true;
							isModalWindowVisible = true;
						}
						
						break;
					case GameLogic.CHARACTER_FOX:
						if(GameData.GetAvailCredit() >= 10000) {
							GameData.UsedCredit += 10000;
							GameData.isCharacterBuyed03 = true;
							GameData.SaveGameData();
							if(GameData.isSocialEnabled && GameData.socialType == 1) {
								PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_CHARACTER_03", true);
							}
						} else {
							isShowSell = true;
							isModalWindowVisible = true;
						}
						
						break;
					case GameLogic.CHARACTER_ZENCI:
						if(GameData.GetAvailCredit() >= 20000) {
							GameData.UsedCredit += 20000;
							GameData.isCharacterBuyed04 = true;
							GameData.SaveGameData();
							if(GameData.isSocialEnabled && GameData.socialType == 1) {
								PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_CHARACTER_04", true);
							}
						} else {
							isShowSell = true;
							isModalWindowVisible = true;
						}
						
						break;
				}
			}
		
			// selectBtnOperations runs every frame to refresh the labels; the flag tells it
			// whether this frame's click should also act.
			if(selectBtnEvent.getIsClicked()) {
				selectBtnOperations(true);
			} else {
				selectBtnOperations(false);
			}
		
		} else {
			// While the window is shown, the clicks are read and ignored, so none of the menu
			// actions run.
			selectBtnEvent.getIsClicked();
			buyEvent.getIsClicked();
			rightEvent.getIsClicked();
			leftEvent.getIsClicked();
			backEvent.getIsClicked();
		}

		
		// Models exist only while this menu is the current game state. Otherwise they are
		// destroyed, and showCharacters recreates them when the state returns.
		if(MenuStateId != GameLogic.CURRENT_GAME_STATE) {
			if(guiMainCharacter) {
				DestroyObject(guiMainCharacter);
			}
			if(guiGirlCharacter) {
				DestroyObject(guiGirlCharacter);
			}
			if(guiFoxCharacter) {
				DestroyObject(guiFoxCharacter);
			}
			if(guiZenciCharacter) {
				DestroyObject(guiZenciCharacter);
			}
		} else {
			showCharacters();
		}
		
		// Counts time since the window was closed. After 0.1 s isShowSell is cleared; while the
		// window is open the counter stays at 0.
		if(!isModalWindowVisible) {
			disableWindowTimeCount += Time.deltaTime;
			if(disableWindowTimeCount >= disableWindowTimeOut) {
				isShowSell = false;
			}
		} else {
			disableWindowTimeCount = 0;
		}

		// On Android, the back key returns to the main menu.
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKey(KeyCode.Escape)) {
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
			}
		}
		
		// When new requests arrive, the ticket counts are reloaded and the unlocks reapplied as in
		// OnEnable, but nothing is saved here.
		if(GameData.isNewRequestsAvailable) {
			for(int i=0; i<ticketCounts.Length; i++) {
				ticketCounts[i] = FacebookHelper.getInstance().getTicketCount("0>" + i);
				if(ticketCounts[i] >= maxTicketCounts[i]) {
					switch(i) {
					case GameLogic.CHARACTER_GIRL:
						GameData.isCharacterBuyed02 = true;
						break;
					case GameLogic.CHARACTER_FOX:
						GameData.isCharacterBuyed03 = true;
						break;
					case GameLogic.CHARACTER_ZENCI:
						GameData.isCharacterBuyed04 = true;
						break;
					}
				}
			}
		}
	}
	
	void showCharacters() {
		// Lazily spawns each model at depth 2.459175, scaled to 0.75 and turned 180 degrees about
		// y. Every call then repositions and rescales all four from xFactor.
		if(!guiMainCharacter) {
			guiMainCharacter = (GameObject) Instantiate(guiMainCharacterPrefab, new Vector3(0, 0, 2.459175f), Quaternion.identity);
			guiMainCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiMainCharacter.transform.Rotate(new Vector3(0, 180, 0));
		}
		

		if(!guiGirlCharacter) {
			guiGirlCharacter = (GameObject) Instantiate(guiGirlCharacterPrefab, new Vector3(xOffset, 0, 2.459175f), Quaternion.identity);
			guiGirlCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiGirlCharacter.transform.Rotate(new Vector3(0, 180, 0));
		}
		
		if(!guiFoxCharacter) {
			guiFoxCharacter = (GameObject) Instantiate(guiFoxCharacterPrefab, new Vector3(xOffset*2, 0, 2.459175f), Quaternion.identity);
			guiFoxCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiFoxCharacter.transform.Rotate(new Vector3(0, 180, 0));
		}
		
		if(!guiZenciCharacter) {
			guiZenciCharacter = (GameObject) Instantiate(guiZenciCharacterPrefab, new Vector3(xOffset*2, 0, 2.459175f), Quaternion.identity);
			guiZenciCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiZenciCharacter.transform.Rotate(new Vector3(0, 180, 0));
		}

		// Distance from the centre, e.g. xFactor 0.35 gives 0.35 for the main character, so its
		// scale is 0.75 - 0.35 = 0.4. The end models can be 1.05 away, so theirs stops at 0.75
		// (scale 0) rather than turning negative.
		float farFactor1 = Mathf.Min(Mathf.Abs(0-xFactor), 0.75f);
		// The two middle slots are at most 0.70 from any xFactor in 0..1.05, so their scale stays
		// at 0.05 or above without a cap.
		float farFactor2 = Mathf.Abs(xOffset-xFactor);
		float farFactor3 = Mathf.Abs((xOffset*2)-xFactor);
		float farFactor4 = Mathf.Min(Mathf.Abs((xOffset*3)-xFactor), 0.75f);
		
		// Each model's x is its slot position minus xFactor, so the model whose slot equals
		// xFactor sits at x = 0.
		guiMainCharacter.transform.position = new Vector3((0 - xFactor), 0, 2.459175f);
		guiMainCharacter.transform.localScale = new Vector3(0.75f-farFactor1,0.75f-farFactor1,0.75f-farFactor1);
		guiGirlCharacter.transform.position = new Vector3((xOffset - xFactor), 0, 2.459175f);
		guiGirlCharacter.transform.localScale = new Vector3(0.75f-farFactor2,0.75f-farFactor2,0.75f-farFactor2);
		guiFoxCharacter.transform.position = new Vector3(((xOffset*2) - xFactor), 0, 2.459175f);
		guiFoxCharacter.transform.localScale = new Vector3(0.75f-farFactor3,0.75f-farFactor3,0.75f-farFactor3);
		guiZenciCharacter.transform.position = new Vector3(((xOffset*3) - xFactor), 0, 2.459175f);
		guiZenciCharacter.transform.localScale = new Vector3(0.75f-farFactor4,0.75f-farFactor4,0.75f-farFactor4);
		
		// Swipes are checked only from here, that is, only while the models are shown.
		swipeCheck();
	}
	
	/// <summary>
	/// Reads the first touch. A new touch records its start position. Once the touch has moved more
	/// than 10 pixels, mostly horizontally, one index step is taken and swipeDone blocks further
	/// steps until the next touch begins. A leftward swipe moves to the next character and a
	/// rightward swipe to the previous one, both clamped to 0..3.
	/// </summary>
	void swipeCheck()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				swipeDone = false;
				break;
			}
			if (swipeDone) return;
			float swpeDist = (touch.position - startPos).magnitude;
			if (swpeDist > 10f)
			{
				// For example, a move of (-30, 12) has a length of about 32 and |12| < |30|, so it
				// counts as a leftward swipe and increments the index.
				if (Mathf.Abs(touch.position.y - startPos.y) < Mathf.Abs(touch.position.x - startPos.x))
				{
					swipeDone = true;
					if (touch.position.x - startPos.x < 0f)
					{
						currentCharacterIndex++;
						if(currentCharacterIndex > 3) {
							currentCharacterIndex = 3;
						}
					} else {
						currentCharacterIndex--;
						if(currentCharacterIndex < 0) {
							currentCharacterIndex = 0;
						}
					}
				}
			}
		}
	}
	
	void selectBtnOperations(bool isClicked) {
		// Refreshes the select button, the ticket text and the buy button for the character on
		// display, and performs the button's action when isClicked is true. Nothing happens unless
		// this menu is the current game state.
		bool isBuyed = false;
		bool isSelected = false;
		int characterPrice = 0;
		
		if(currentCharacterIndex == GameLogic.CURRENT_CHARACTER) {
			isSelected = true;
		} else {
			isSelected = false;
		}
		
		if(GameLogic.CURRENT_GAME_STATE == MenuStateId) {
			// The prices set here appear on the buy button and must agree with the amounts charged
			// in Update.
			if(currentCharacterIndex == GameLogic.CHARACTER_MAIN) {
				characterPrice = 0;
				if(GameData.isCharacterBuyed01) {
					isBuyed = true;
				} else {
					isBuyed = false;
				}
			}
			if(currentCharacterIndex == GameLogic.CHARACTER_GIRL) {
				characterPrice = 5000;
				if(GameData.isCharacterBuyed02) {
					isBuyed = true;
				} else {
					isBuyed = false;
				}
				
			}
			if(currentCharacterIndex == GameLogic.CHARACTER_FOX) {
				characterPrice = 10000;
				if(GameData.isCharacterBuyed03) {
					isBuyed = true;
				} else {
					isBuyed = false;
				}
				
			}
			if(currentCharacterIndex == GameLogic.CHARACTER_ZENCI) {
				characterPrice = 20000;
				if(GameData.isCharacterBuyed04) {
					isBuyed = true;
				} else {
					isBuyed = false;
				}
				
			}
			
			if(isBuyed) {
				ticketText.Text = string.Empty;
				buyBtnContainer.SetActive(false);
			} else {
				// Shows the tickets still needed; for example, 2 required with 1 collected gives
				// "1 tickets required to unlock!".
				ticketText.Text = maxTicketCounts[currentCharacterIndex] - ticketCounts[currentCharacterIndex] + " tickets required to unlock!";
				buyBtnContainer.SetActive(true);
				buyPriceText.Text = characterPrice.ToString();
			}
			
			
			if(isSelected) {
				selectBtnText.Text = "Selected";
				selectBtnEvent.buttonBaseColor = selectedColor;
				selectBtn.SetActive(true);
				selectBtnTextObj.SetActive(true);
			} else {
				// For a character that is not in use, the button is grey, and its text and action
				// depend on whether the character is owned.
				selectBtnEvent.buttonBaseColor = standartColor;
				selectBtn.SetActive(true);
				selectBtnTextObj.SetActive(true);
				if(isBuyed) {
					selectBtnText.Text = "Select";
					if(isClicked) {
						// Selecting writes the index to both GameLogic and the saved GameData,
						// then records a tracking event.
						GameLogic.CURRENT_CHARACTER = currentCharacterIndex;
						GameData.SelectedGameCharacter = GameLogic.CURRENT_CHARACTER;
						GameData.SaveGameData();
						GameData.trackEvent("runners", "select", (GameData.SelectedGameCharacter + ". Runner"), 1);
					}
				} else {
					// With socialType 0, a locked character offers a ticket request. It is sent
					// directly when social is enabled; otherwise FacebookHelper.Init is called,
					// and firstLoginCallback sends the request if OnFirstLogin reports success.
					// Any other social type hides the button.
					if(GameData.socialType == 0) {
						selectBtn.SetActive(true);
						selectBtnTextObj.SetActive(true);
						selectBtnText.Text = "Ask To Friends";
						if(isClicked) {
							if(GameData.isSocialEnabled) {
								FacebookHelper.getInstance().sendRequest("Requested a ticket from you!>1>" + currentCharacterIndex + ">null");		
							} else {
								FacebookHelper.getInstance().Init("meGuiElements");
							}
						}
					} else {
						selectBtn.SetActive(false);
						selectBtnTextObj.SetActive(false);
					}
				}
			}
			
		}
	}
	
	
	
	/// <summary>
	/// A coin pack in the purchase window. creditStr is the credit formatted once with group
	/// separators; for example, 12000 becomes "12,000" under a culture that uses commas.
	/// </summary>
	private class SKU {
		public int credit;
		public int price;
		public string creditStr;
		public string skuStr;
		
		public SKU(int credit, int price, string skuStr) {
			this.credit = credit;
			this.price = price;
			this.creditStr = string.Format("{0:0,0}", credit);
			this.skuStr = skuStr;
		}
	}
}
