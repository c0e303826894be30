/*
 * Draws a scrollable shop with Unity's immediate-mode GUI. Stored credit buys upgrade levels and
 * boost counts, and a coin-pack window opens when credit runs short. Update recomputes every price
 * from GameData, drives touch-flick scrolling and watches the back inputs. OnGUI then draws the
 * list through generateGui and, while isShowSell is set, the pack window through DoSellWindow. The
 * flags isShowSell and isModalWindowVisible are shared by these: a failed purchase sets both, the
 * window's close button clears only the second, and Update clears the first once the second has
 * stayed false for disableWindowTimeOut.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenu:BaseMenuControl {

	public GameObject backBtn;
	/// <summary>
	/// Fetched from backBtn in Start and polled every frame in Update.
	/// </summary>
	private ButtonClickEvent backEvent;
	
	public GUIStyle buyBtnStyle;
	public GUIStyle descLabelStyle;
	public GUIStyle priceLabelStyle;
	public GUIStyle normalLabelStyle;
	public GUIStyle closeBtnStyle;
	
	public Texture magneticTexture;
	public Texture zipzipTexture;
	public Texture x2Texture;
	public Texture headStartTexture;
	public Texture healthTexture;
	public Texture starTexture;
	public Texture rowBgTexture;
	public Texture rowBg2Texture;
	
	public Texture upgradesTitleTexture;
	public Texture boostsTitleTexture;
	
	public Texture magneticLabelTexture;
	public Texture zipzipLabelTexture;
	public Texture healthLabelTexture;
	public Texture x2LabelTexture;
	public Texture headStartLabelTexture;
	
	public Texture filledProcBar;
	public Texture emptyProcBar;
	
	/// <summary>
	/// Layout units for the main list: each row is rowHeight tall with rowOffset between rows, so
	/// upgrade row n starts at 85 + n*125, e.g. row 2 at 335.
	/// </summary>
	private float rowHeight = 120;
	/// <summary>
	/// Row height in the coin-pack window, whose row i starts at 85 + i*60.
	/// </summary>
	private float rowHeight2 = 60;
	private float rowOffset = 5;

	public Texture stormTexture;
	public Texture stormLabelTexture;
	
	/// <summary>
	/// Added to scrollPosition.y every frame. A touch drag sets it and Update decays it toward
	/// zero. generateGui also uses its size to pick the scroll view style.
	/// </summary>
	private float velocity;
	
	/// <summary>
	/// All prices are recomputed every frame in Update from GameData, so they always follow the
	/// current level or count.
	/// </summary>
	private int magnetPrice;
	private int zipzipPrice;
	private int x2Price;
	private int headStartPrice;
	private int headStartCountPrice;
	private int healtCountPrice;
	private int stormPrice;
	private int stormCountPrice;

	private Vector2 scrollPosition = Vector2.zero;
	
	public EasyFontTextMesh creditText;
	
	/// <summary>
	/// Counts down from 0.25 in Update. OnGUI draws the list only once it drops below 0.1, and
	/// OnDisable restores it so each re-entry waits again.
	/// </summary>
	private float menuDelay = 0.25f;
	
	/// <summary>
	/// One coin pack: the credit it grants, the price shown with a $ sign, and the id passed to the
	/// Android buyCoin call.
	/// </summary>
	private class SKU{
		public int credit;
		public int price;
		public string creditStr;
		public string skuStr;
		
		public SKU(int credit, int price, string skuStr){
			this.credit = credit;
			this.price = price;

			// {0:0,0} adds group separators, e.g. 5000 gives 5,000 when the current culture uses a
			// comma. It is formatted once here rather than on every OnGUI pass.
			creditStr = string.Format("{0:0,0}", credit);
			
			this.skuStr = skuStr;
		}
	}
	
	private List<SKU> skuList = new List<SKU>();
	
	// Use this for initialization
	void Start () {
		// Gh.init is called inside elementOriantation before any Gh.getX/getY use below, including
		// the font sizes.
		elementOriantation();
		
		baseStart();
		
		// Each font size is passed through Gh.getX in place, and Start runs only once per
		// component.
		normalLabelStyle.fontSize = (int)Gh.getX(normalLabelStyle.fontSize);
		descLabelStyle.fontSize = (int)Gh.getX(descLabelStyle.fontSize);
		priceLabelStyle.fontSize = (int)Gh.getX(priceLabelStyle.fontSize);

		backEvent = backBtn.GetComponent<ButtonClickEvent>();
		generateSkus();
	}
	
	/// <summary>
	/// Clears first so a repeat call still leaves exactly the seven packs, in the order the sell
	/// window lists them.
	/// </summary>
	private void generateSkus(){
		skuList.Clear();
		
		skuList.Add(new SKU(5000, 1, "tombik_coin_001"));
		skuList.Add(new SKU(12000, 2, "tombik_coin_002"));
		skuList.Add(new SKU(20000, 3, "tombik_coin_003"));
		skuList.Add(new SKU(50000, 5, "tombik_coin_004"));
		skuList.Add(new SKU(120000, 10, "tombik_coin_005"));
		skuList.Add(new SKU(200000, 15, "tombik_coin_006"));
		skuList.Add(new SKU(500000, 25, "tombik_coin_007"));
	}
	
	private void elementOriantation(){
		Gh.init();
		
		// Starting rect only; OnGUI replaces it with what GUI.Window returns.
		sellWindowRect = new Rect(Gh.getX(35), Gh.getY(35), Gh.getX(445), Gh.getY(600));
		
		// Only x goes through Gh.getNormX; y and z keep their scene values.
		creditText.transform.position = new Vector3(Gh.getNormX(creditText.transform.position.x), creditText.transform.position.y, creditText.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		baseUpdate();
		
		// Upgrade prices grow by 1000 per level, e.g. level 2 costs 1000*(2+1) = 3000.
		magnetPrice = 1000 * (int)(GameData.UpdateValMagnet + 1);
		zipzipPrice = 1000 * (int)(GameData.UpdateValZipzip + 1);
		x2Price = 1000 * (int)(GameData.UpdateValX2 + 1);
		headStartPrice = 1000 * (int)(GameData.UpdateValHeadStart + 1);
		stormPrice = 1000 * (int)(GameData.UpdateValStorm + 1);
		
		// Boost prices grow by 500 per item owned, e.g. with 3 owned the next costs 500*4 = 2000.
		headStartCountPrice = 500 * (GameData.HeadStartCount+1);
		healtCountPrice = 500 * (GameData.LifeCount+1);
		stormCountPrice = 500 * (GameData.StormCount+1);
		
		creditText.Text = GameData.GetAvailCredit()+"";
		
		float factor = Gh.getY(2);
		
		// Lerp toward 0 by 5*deltaTime keeps about (1 - 5*dt) of the speed each frame, so roughly
		// e^-5, under 1%, is left after one second.
		velocity = Mathf.Lerp(velocity, 0, 5*Time.deltaTime);
		
		if(Input.touchCount > 0 ){
			Touch currTouch = Input.GetTouch(0);
			
			// A touch that moved this frame replaces the decaying speed outright, while a still
			// finger leaves it to decay.
			if(currTouch.deltaPosition.y != 0){
				velocity = currTouch.deltaPosition.y * factor;
			}
		}
		
		// Applied every frame even without a touch, which gives the list momentum after a flick.
		scrollPosition.y += velocity;
		
		// The back button here and the Android back key below, which Unity reports as Escape, both
		// return to the main menu.
		if(backEvent.getIsClicked()){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
		}
		
		// isShowSell is cleared only after isModalWindowVisible has stayed false for
		// disableWindowTimeOut (0.1 s), and any frame with the modal open resets the count.
		if(!isModalWindowVisible){
			disableWindowTimeCount+=Time.deltaTime;
			if(disableWindowTimeCount >= disableWindowTimeOut){
				isShowSell = false;
			}
		}else{
			disableWindowTimeCount = 0;
		}
		
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_MAIN_MENU;
		}

		// Lerp by deltaTime removes about dt of the value each frame, so it falls from 0.25 below
		// 0.1 after roughly ln(2.5) ≈ 0.9 s.
		menuDelay = Mathf.Lerp(menuDelay, 0, Time.deltaTime);
	}

	void OnDisable(){
		menuDelay = 0.25f;
	}
	
	private float disableWindowTimeOut = 0.1f;
	private float disableWindowTimeCount = 0;
	
	public Texture windowBg;
	private Rect sellWindowRect;
	private bool isShowSell = false;
	private bool isModalWindowVisible = false;
	
	void OnGUI(){
		// The list is drawn only while the game state equals MenuStateId and the entry delay has
		// run down.
		if(GameLogic.CURRENT_GAME_STATE == MenuStateId && menuDelay < 0.1f){
			generateGui();
		}
		
		// Checked apart from the state test above. GUI windows draw above the regular GUI, so the
		// pack window sits on top of the list. The empty GUIStyle gives it no frame; windowBg is
		// drawn inside instead.
		if(isShowSell){
			sellWindowRect = GUI.Window(0,sellWindowRect, DoSellWindow,string.Empty,new GUIStyle());
		}
	}
	
	/// <summary>
	/// Coordinates inside a GUI.Window callback are relative to the window rect, not the screen.
	/// </summary>
	private void DoSellWindow(int windowID){
		GUI.DrawTexture(new Rect(Gh.getX(0),Gh.getY(0),Gh.getX(410),Gh.getY(600)),windowBg);
		
		// The title uses the shared priceLabelStyle in dark red, so the original colour is saved
		// and restored right after.
		Color initCol = priceLabelStyle.normal.textColor;
		
		priceLabelStyle.normal.textColor = new Color(0.5f,0.1f,0.1f,1);
		
		GUI.Label(new Rect(Gh.getX(75), Gh.getY(30), Gh.getX(160), Gh.getY(40)), "Need More Coin?", priceLabelStyle);
		
		priceLabelStyle.normal.textColor = initCol;
		
		// Rows are 60 units apart from y = 85, so the seven packs end at 85 + 7*60 = 505, above
		// the close button at 520.
		for(int i = 0; i < skuList.Count; i++){
			GUI.DrawTexture(new Rect(Gh.getX(5), Gh.getY(85 + i*(rowHeight2)), Gh.getX(395), Gh.getY(rowHeight2)),rowBg2Texture);
			
			// Alignment is switched per label on the shared style and is left at UpperRight after
			// the loop, which the main list's price labels then also use.
			priceLabelStyle.alignment = TextAnchor.UpperLeft;
			
			GUI.Label(new Rect(Gh.getX(25), Gh.getY(100 + i*(rowHeight2)), Gh.getX(160), Gh.getY(40)), skuList[i].creditStr + " Coin    ", priceLabelStyle);
			
			priceLabelStyle.alignment = TextAnchor.UpperRight;
			
			GUI.Label(new Rect(Gh.getX(145), Gh.getY(100 + i*(rowHeight2)), Gh.getX(160), Gh.getY(40)), skuList[i].price+"$", priceLabelStyle);
			
			// Buy only forwards the pack id to the Android activity's buyCoin; no credit changes
			// here.
			if(GUI.Button(new Rect(Gh.getX(310), Gh.getY(95 + i*(rowHeight2)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
				GameData.CallAndroidMethodCurrentActivity("buyCoin", skuList[i].skuStr);
			}
		}
		
		// Clears only isModalWindowVisible; Update hides the window 0.1 s later by clearing
		// isShowSell.
		if(GUI.Button(new Rect(Gh.getX(155), Gh.getY(520), Gh.getX(100), Gh.getY(50)), string.Empty, closeBtnStyle)){
			isModalWindowVisible = false;
		}
	}
	
	/// <summary>
	/// Draws the whole list in one immediate-mode pass. Each row's y comes from index, so rows must
	/// stay in this order and index must be advanced before each new row.
	/// </summary>
	private void generateGui(){
		bool isForceStart = false;
		
		// While the list moves, the default scroll bar styles are used. When it is nearly still,
		// empty GUIStyles draw the bars as nothing.
		if(Mathf.Abs(velocity) > 0.1f || isForceStart){
			// The content rect is 1500 units tall against a 600 viewport. The last boost row
			// (index 8) ends at 45 + 8*125 + 120 = 1165.
			scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10),Gh.getY(60),Gh.getX(460),Gh.getY(600)), scrollPosition, new Rect(Gh.getX(1),Gh.getY(1),Gh.getX(369),Gh.getY(1500)));
		}else{
			scrollPosition = GUI.BeginScrollView(new Rect(Gh.getX(10),Gh.getY(60),Gh.getX(460),Gh.getY(600)), scrollPosition, new Rect(Gh.getX(1),Gh.getY(1),Gh.getX(369),Gh.getY(1500)), new GUIStyle(), new GUIStyle());
		}
		
		GUI.DrawTexture(new Rect(Gh.getX(120), Gh.getY(25), Gh.getX(220),Gh.getY(50)), upgradesTitleTexture);
		
		int index = 0;
		
		// upgrades
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(85+index*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), magneticTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), magneticLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(135+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "Increases duration of magnetic", descLabelStyle);
	
		// Six segments, 22 units apart, show the level. Segment i is filled while the level
		// exceeds i, e.g. level 2 fills segments 0 and 1.
		for(int i = 0; i < 6; i++){
			if(GameData.UpdateValMagnet > i){
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), filledProcBar);
			}else{
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), emptyProcBar);
			}
		}
		
		// Price and buy button appear only below level 6, so a maxed upgrade offers no further
		// purchase.
		if(GameData.UpdateValMagnet < 6){
			GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + magnetPrice, priceLabelStyle);
			
			// Buy buttons are not drawn while the sell window is up, so the list takes no
			// purchases behind it.
			if(!isShowSell){
				if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(140+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
					// Spending adds to UsedCredit rather than lowering a balance, and the data is
					// saved at once. Short credit opens the coin-pack window instead.
					if(magnetPrice <= GameData.GetAvailCredit()){
						GameData.UsedCredit += magnetPrice;
						GameData.UpdateValMagnet++;
						
						GameData.SaveGameData();
					}else{
						isShowSell = true;
						isModalWindowVisible = true;
					}
				}
			}
		}
		
		// Each upgrade row repeats the magnet row's layout; incrementing index moves every y down
		// by 125.
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(85+index*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), x2Texture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(300), Gh.getY(40)), x2LabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(135+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "Increases duration of 2x", descLabelStyle);

		for(int i = 0; i < 6; i++){
			if(GameData.UpdateValX2 > i){
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), filledProcBar);
			}else{
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), emptyProcBar);
			}
		}
		
		if(GameData.UpdateValX2 < 6){
			GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + x2Price, priceLabelStyle);
			
			if(!isShowSell){
				if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(140+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
					if(x2Price <= GameData.GetAvailCredit()){
						GameData.UsedCredit += x2Price;
						GameData.UpdateValX2++;
						
						GameData.SaveGameData();
					}else{
						isShowSell = true;
						isModalWindowVisible = true;
					}
				}
			}
		}
		
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(85+index*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), zipzipTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), zipzipLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(135+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "Increases duration of Zipzip", descLabelStyle);

		for(int i = 0; i < 6; i++){
			if(GameData.UpdateValZipzip > i){
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), filledProcBar);
			}else{
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), emptyProcBar);
			}
		}
		
		if(GameData.UpdateValZipzip < 6){
			GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + zipzipPrice, priceLabelStyle);
		
			if(!isShowSell){
				if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(140+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
					if(zipzipPrice <= GameData.GetAvailCredit()){
						GameData.UsedCredit += zipzipPrice;
						GameData.UpdateValZipzip++;
						
						GameData.SaveGameData();
					}else{
						isShowSell = true;
						isModalWindowVisible = true;
					}
				}
			}
		}
		
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(85+index*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), headStartTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(300), Gh.getY(40)), headStartLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(135+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "Increases duration of headstart", descLabelStyle);
		
		for(int i = 0; i < 6; i++){
			if(GameData.UpdateValHeadStart > i){
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), filledProcBar);
			}else{
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), emptyProcBar);
			}
		}
		
		if(GameData.UpdateValHeadStart < 6){
			GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + headStartPrice, priceLabelStyle);
			
			if(!isShowSell){
				if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(140+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
					if(headStartPrice <= GameData.GetAvailCredit()){
						GameData.UsedCredit += headStartPrice;
						GameData.UpdateValHeadStart++;
						
						GameData.SaveGameData();
					}else{
						isShowSell = true;
						isModalWindowVisible = true;
					}
				}
			}
		}
		
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(85+index*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), stormTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(150), Gh.getY(40)), stormLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(135+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "Increases duration of tornado", descLabelStyle);
		
		for(int i = 0; i < 6; i++){
			if(GameData.UpdateValStorm > i){
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), filledProcBar);
			}else{
				GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20 + i*(22)), Gh.getY(165+index*(rowHeight+rowOffset)), Gh.getX(20), Gh.getY(20)), emptyProcBar);
			}
		}
		
		if(GameData.UpdateValStorm < 6){
			GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
			GUI.Label(new Rect(Gh.getX(15), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + stormPrice, priceLabelStyle);
			
			if(!isShowSell){
				if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(140+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
					if(stormPrice <= GameData.GetAvailCredit()){
						GameData.UsedCredit += stormPrice;
						GameData.UpdateValStorm++;
						
						GameData.SaveGameData();
					}else{
						isShowSell = true;
						isModalWindowVisible = true;
					}
				}
			}
		}
		
		// boosts
		index++;
		// The boosts title takes row 5's slot, at 105 + 5*125 = 730.
		GUI.DrawTexture(new Rect(Gh.getX(120), Gh.getY(105+index*(rowHeight+rowOffset)), Gh.getX(220),Gh.getY(50)), boostsTitleTexture);
		
		index++;
		// Boost rows use a 45/60/100 base instead of 85/100/140, which lifts them 40 units to sit
		// under the title; row 6 starts at 45 + 6*125 = 795.
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(45 + (index)*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), headStartTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(300), Gh.getY(40)), headStartLabelTexture);
		
		// Boosts have no cap: the owned count is shown, and the buy button is offered whenever the
		// sell window is hidden.
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(105+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "You have :" + GameData.HeadStartCount, normalLabelStyle);

		GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
		GUI.Label(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + headStartCountPrice, priceLabelStyle);
		
		if(!isShowSell){
			if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
				// Buying raises the stored count by one, which raises this row's price by 500 from
				// the next Update.
				if(headStartCountPrice <= GameData.GetAvailCredit()){
					GameData.UsedCredit += headStartCountPrice;
					GameData.HeadStartCount++;
					
					GameData.SaveGameData();
				}else{
					isShowSell = true;
					isModalWindowVisible = true;
				}
			}
		}
		
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(45 + (index)*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), healthTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), healthLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(105+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "You have :" + GameData.LifeCount, normalLabelStyle);
		
		GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
		GUI.Label(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + healtCountPrice, priceLabelStyle);
		
		if(!isShowSell){
			if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
				if(healtCountPrice <= GameData.GetAvailCredit()){
					GameData.UsedCredit += healtCountPrice;
					GameData.LifeCount++;
					
					GameData.SaveGameData();
				}else{
					isShowSell = true;
					isModalWindowVisible = true;
				}
			}
		}
		
		index++;
		GUI.DrawTexture(new Rect(Gh.getX(00), Gh.getY(45 + (index)*(rowHeight+rowOffset)), Gh.getX(460), Gh.getY(rowHeight)),rowBgTexture);
		GUI.DrawTexture(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(rowHeight*.75f), Gh.getY(rowHeight*.75f)), stormTexture);
		GUI.DrawTexture(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), stormLabelTexture);
		
		GUI.Label(new Rect(Gh.getX(rowHeight*.75f + 20), Gh.getY(105+index*(rowHeight+rowOffset)), Gh.getX(160), Gh.getY(40)), "You have :" + GameData.StormCount, normalLabelStyle);
		
		GUI.DrawTexture(new Rect(Gh.getX(410), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(30), Gh.getY(30)), starTexture);
		GUI.Label(new Rect(Gh.getX(15), Gh.getY(60+index*(rowHeight+rowOffset)), Gh.getX(390), Gh.getY(40)), string.Empty + stormCountPrice, priceLabelStyle);
		
		if(!isShowSell){
			if(GUI.Button(new Rect(Gh.getX(360), Gh.getY(100+index*(rowHeight+rowOffset)), Gh.getX(80), Gh.getY(40)), string.Empty, buyBtnStyle)){
				if(stormCountPrice <= GameData.GetAvailCredit()){
					GameData.UsedCredit += stormCountPrice;
					GameData.StormCount++;
					
					GameData.SaveGameData();
				}else{
					isShowSell = true;
					isModalWindowVisible = true;
				}
			}
		}
		
		// Must pair with the BeginScrollView at the top of this method on every pass.
		GUI.EndScrollView();
	}

}
