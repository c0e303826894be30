/*
 * Runs the player character of a three-lane runner. Each frame, Update handles storm spawning,
 * water falls and gravity, then calls controlTombik. controlTombik measures distance, raises
 * speed, ends timed power-ups, reads swipes, eases x toward a lane target of -2, 0 or 2, moves
 * forward and feeds the Animator. FixedUpdate raycasts down to decide the grounded or airborne
 * state that jumps and crouches depend on. Trigger contacts collect power-ups, coins and zone
 * flags, and collision contacts choose between a near miss and a crash that sets GameLogic to game
 * over and calls resetFeatures. Much of the state is public static, so every instance shares one
 * copy that is readable without a reference.
 */
using UnityEngine;

public class TombikController : MonoBehaviour {
	
	/// <summary>
	/// Static flags keep their values between runs unless resetFeatures, resetCharacter or a setter
	/// below clears them; isCrouch is cleared only by its own countdown in controlTombik.
	/// </summary>
	public static bool isCrouch = false;
	public static bool isZipzip = false;
	public static bool isMagnetic = false;
	public static bool isX2 = false;
	public static bool isHeadStart = false;
	public static bool isStorm = false;
	/// <summary>
	/// Target lane x that controlTombik lerps toward; this class only ever assigns -2, 0 or 2.
	/// </summary>
	public static float horizontalPosition=0;
	/// <summary>
	/// Previous target, kept by setHorizontalPosition so a near miss in OnCollisionEnter can send
	/// the runner back to the lane it came from.
	/// </summary>
	public static float oldHorizontalPosition=0;
	public static float baseForwardCoef = 10;
	/// <summary>
	/// Forward speed in units per second; Start copies the base again because menu states set it to
	/// 0.11.
	/// </summary>
	public static float forwardCoef = baseForwardCoef;
	
	/// <summary>
	/// Power-up timers count up from zero during RUN only. Each power-up ends at its timeout plus
	/// twice its GameData upgrade value, e.g. zipzip with UpdateValZipzip 3 lasts 15 + 6 = 21 s.
	/// </summary>
	public static float stormTimeCount = 0;
	public static float stormTimeout = 10;
	public static float zipzipTimeCount=0;
	public static float zipzipTimeout=15;
	public static float x2TimeCount=0;
	public static float x2Timeout=15;
	public static float magneticTimeCount=0;
	public static float magneticTimeout=15;
	public static float headStartTimeCount=0;
	public static float headStartTimeout=15;
	
	/// <summary>
	/// Zone flags set and cleared by paired trigger tags; isInside lowers the head-start flight
	/// height from 8.5 to 2.5.
	/// </summary>
	public static bool isInside=false;
	public static bool isGateInside=false;
	public static bool isBarrierInside=false;
	
	/// <summary>
	/// Distance at the last jump and the last coin pickup; missions receive currentDistance minus
	/// these, the distance run since that event.
	/// </summary>
	public static int jumpStartDistance=0;
	public static int coinStartDistance=0;
	
    private Transform trans;
    public GameObject shadow;
	public static Vector3 currentPos;
	private Animator anim;
	float verticalSpeed=0;
	float horizontalSpeed=0;
	bool isInAir=false;
	bool airAnim=false;
	bool isHorizontalSpeed=false;
	/// <summary>
	/// Animator parameter hashes filled in Start, so per-frame calls skip string hashing.
	/// </summary>
	int verticalSpeedDef;
	int horizontalSpeedDef;
	int isInAirDef;
	int airAnimDef;
	int isHorizontalSpeedDef;
	int lookToBackDef;
	int isCrouchDef;
	int isZipzipDef;
	/// <summary>
	/// Seconds of crouch left. setCrouchMode sets 0.7, and a jump, lane change or leaving the
	/// ground sets 0, which ends the crouch on the next countdown.
	/// </summary>
	float crouchTimeout=0;
	/// <summary>
	/// Only the y component is used: jumps need it below 1, and FixedUpdate zeroes it while rising
	/// without canJump.
	/// </summary>
	Vector3 moveVector = Vector3.zero;
	public GameObject zipzip;
	CapsuleCollider cCollider;
	SphereCollider damageCollider;
	float speedUpTimeCount=0;
	private CameraControl followTombikScript;
	/// <summary>
	/// Time since a near miss started the look-back pose; after 0.35 s the pose ends with a
	/// particle burst and sound.
	/// </summary>
	float lookToFrontTime=0;
	bool isLookToBack=false;
	/// <summary>
	/// Set by a jump input and cleared in FixedUpdate once vertical velocity turns negative.
	/// </summary>
	bool canJump=false;
	/// <summary>
	/// Tag of the last ground raycast hit; it keeps its old value when the ray hits nothing.
	/// </summary>
	string hitTag=string.Empty;
	public ParticleSystem magneticParticleSys;
	public ParticleSystem osurukParticleSys;
	public GameObject damageObject;
	public ParticleSystem collectCreditPs;
	
	
	/// <summary>
	/// z where distance counting starts; currentDistance is z minus startZ, truncated to int.
	/// </summary>
	private float startZ;
	
	/// <summary>
	/// Time spent in READY_TO_RUN; at 1.5 s controlTombik switches the game to RUN.
	/// </summary>
	float readyToGameTimeOut=0;
	
	Transform startPoint;
	
	// Use this for initialization
	void Awake () {
		// Awake runs before any Start, so the runner is already at characterStartPoint when other
		// scripts start; startPoint is kept for resetCharacter.
		trans = transform;
		startPoint = GameObject.Find("characterStartPoint").transform;
		trans.position = startPoint.position;
	}
	
	void Start (){
		// These lookups go by tag, name and component, so each of those objects must be in the
		// scene before Start runs.
		morukController = GameObject.FindGameObjectWithTag("moruk").GetComponent<MorukController>();
		forwardCoef = baseForwardCoef;
		startZ = trans.position.z;
		followTombikScript = GameObject.Find("Main Camera").GetComponent<CameraControl>();
		moveVector = new Vector3(0, 0, 0);
		cCollider = GetComponent<CapsuleCollider>();
		damageCollider = damageObject.GetComponent<SphereCollider>();
		anim = GetComponent<Animator>();
		// Both animator layers play at full weight.
		anim.SetLayerWeight(0, 1);
		anim.SetLayerWeight(1, 1);
		// 0.8 is the same base that the speed ramp in controlTombik adds to.
		anim.speed=0.8f;
		verticalSpeedDef = Animator.StringToHash("verticalSpeed");
		horizontalSpeedDef = Animator.StringToHash("horizontalSpeed");
		isHorizontalSpeedDef = Animator.StringToHash("isHorizontalSpeed");
		isInAirDef = Animator.StringToHash("isInAir");
		airAnimDef = Animator.StringToHash("airAnim");
		lookToBackDef = Animator.StringToHash("lookToBack");
		isCrouchDef = Animator.StringToHash("isCrouch");
		isZipzipDef = Animator.StringToHash("isZipzip");
		// The jetpack mesh stays hidden until setZipzipEnabled(true) shows it.
		zipzip.renderer.enabled=false;
	}

	/// <summary>
	/// Storm spawn timer: while isStorm, a stormPrefab appears at ground height (y 0) under the
	/// runner each time more than 0.15 s has passed.
	/// </summary>
	float stromInitTimeCount=0;
	
	/// <summary>
	/// Time since the last power-up sound; pickups less than 0.1 s after one still apply but skip
	/// sound, mission and achievement updates.
	/// </summary>
	float bonusCollectTimeout=0;
	public GameObject stormPrefab;
	
	void Update () {
		
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_MAIN_MENU){
			// Runs every frame in the main menu, holding the runner at startPoint with its
			// distance origin reset.
			resetCharacter();
		}
		bonusCollectTimeout+=Time.deltaTime;
		if(isStorm){
			stromInitTimeCount+=Time.deltaTime;
			if(stromInitTimeCount>0.15f){
				stromInitTimeCount=0;
				ObjectPooling.Spawn(stormPrefab,new Vector3(trans.position.x,0f,trans.position.z),Quaternion.identity);
			}
		}
		
		
		// Falling below y -2 while running counts as landing in water. The camera gets the x, the
		// game goes to GAMEOVER, and resetFeatures lifts the runner into the opposite-side lane.
		if(trans.position.y<-2f && GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN){
			CameraControl.isWater = true;
			CameraControl.waterX = trans.position.x;
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_GAMEOVER;
			
			resetFeatures();
		}
		// Gravity is off during a head start so the Translate in controlTombik alone sets the
		// flight height.
		if(!isHeadStart){
			rigidbody.useGravity=true;
		}else{
			rigidbody.useGravity=false;	
		}
		// The ground shadow shows only while FixedUpdate reports the runner grounded.
		shadow.SetActive(!isInAir);
		
		controlTombik();
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_PAUSE_MENU){
			anim.enabled = false;
		}else{
			anim.enabled=true;	
		}
		// Until the tutorial is finished startZ follows z, so the counted distance stays at 0.
		if(!GameData.isHelpFinished){
			startZ=trans.position.z;
		}
		// Published last so it reflects this frame's movement.
		currentPos = trans.position;
	}
	
	void controlTombik(){
		// Distance is updated before the layer check, so it stays current even when the rest of
		// the frame is skipped.
		GameLogic.currentDistance=(int)(trans.position.z-startZ);
		
		// On layer 9, input, movement and animator updates all stop.
		if(gameObject.layer==9){
			return;
		}
		checkGameState();
               
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN){
			// During a head start both colliders are off below y 2, so the runner passes through
			// obstacles while climbing or descending, and they come back on once the flight is
			// higher.
			if(isHeadStart){
				if(trans.position.y<2f){
					cCollider.enabled=false;
					damageCollider.enabled=false;
				}else{
					cCollider.enabled=true;
					damageCollider.enabled=true;
				}
			}else{
				cCollider.enabled=true;
				damageCollider.enabled=true;
			}
			// These counters advance only in RUN, so menus and pauses freeze the power-up
			// durations.
			speedUpTimeCount += Time.deltaTime;
			zipzipTimeCount+=Time.deltaTime;
			magneticTimeCount+=Time.deltaTime;
			x2TimeCount+=Time.deltaTime;
			stormTimeCount+=Time.deltaTime;
			
			// Missions are checked every 30th frame rather than every frame.
			if(Time.frameCount%30==0){
				MissionControl.CheckMission(MissionTypes.DISTANCE,GameLogic.currentDistance);
				MissionControl.CheckMission(MissionTypes.DONTJUMP,GameLogic.currentDistance-jumpStartDistance);
				MissionControl.CheckMission(MissionTypes.COIN_UNUSAGE,GameLogic.currentDistance-coinStartDistance);
			}
			
			
			// Every 0.5 s speed rises by 0.075 until it reaches 30 (the last step can pass 30
			// slightly). From 10 that takes about 267 steps, roughly 133 s. Animation speed
			// follows, e.g. 0.8 + (10/8)*0.15 ≈ 0.99 at speed 10 and ≈ 1.36 at 30. The >1 guard
			// keeps the ramp off while speed is still near the 0.11 menu value.
			if(speedUpTimeCount >= 0.5f && forwardCoef > 1.0f)
			{
				speedUpTimeCount = 0f;
				
				if(forwardCoef<30f){
					forwardCoef += 0.075f;
						anim.speed = 0.8f + (forwardCoef/8f)*0.15f;
				}
			}
			
			// Guards headStart and health pickups; it counts down only in RUN.
			if(newBounsTimeout>0){
				newBounsTimeout-=Time.deltaTime;	
			}
			if(isLookToBack){
				lookToFrontTime+=Time.deltaTime;
				if(lookToFrontTime>0.35f){
					lookToFrontTime=0f;
					isLookToBack=false;
					// The burst and sound play only if a particle system is assigned, but the pose
					// ends either way.
					if(osurukParticleSys){
						osurukParticleSys.Emit(5);
						followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_FART);
					}
				}
			}
			// Each setter also resets its own counter, so a later pickup starts a fresh full
			// duration.
			if(isZipzip){
				if(zipzipTimeCount>=zipzipTimeout+(GameData.UpdateValZipzip*2)){
					setZipzipEnabled(false);
				}
			}
			if(isStorm){
				if(stormTimeCount>=stormTimeout+(GameData.UpdateValStorm*2)){
					setStormEnabled(false);
				}
			}
			if(isMagnetic){
				if(magneticTimeCount>=magneticTimeout+(GameData.UpdateValMagnet*2)){
					setMagneticEnabled(false);
				}
			}
			if(isX2){
				if(x2TimeCount>=x2Timeout+(GameData.UpdateValX2*2)){
					setX2Enabled(false);
				}
			}
			
			// The head-start counter advances only while a head start is active, unlike the
			// counters above.
			if(isHeadStart){
				headStartTimeCount+=Time.deltaTime;
				if(headStartTimeCount>=headStartTimeout+(GameData.UpdateValHeadStart*2)){
					finishHeadStart();
				}
			}
		}
		anim.SetBool (lookToBackDef, isLookToBack);
		
		// Only swipeCheck runs from here, so touch is the per-frame input path.
		handleTouches();
			
			// The crouch countdown runs in every game state, not only RUN.
			if(isCrouch){
				crouchTimeout-=Time.deltaTime;
				if (crouchTimeout<=0f){
					// Direction 1 is the Y axis, making the capsule upright again; crouching sets
					// 2, the Z axis, laying it along the run.
					cCollider.direction = 1;
					isCrouch =false;
					anim.SetBool(isCrouchDef, isCrouch);
				}
			}
	
		
		float newX=0f;
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN){
			// Clamping to [-2, 2] keeps an overshoot from carrying into the lerp. With factor
			// 10*dt at 60 fps (about 0.167), a move from 0 to 2 reaches 0.33 after one frame.
			float clampedX = Mathf.Max(-2f,Mathf.Min(2f,trans.position.x));
			
			newX = Mathf.Lerp(clampedX,horizontalPosition,10.0f* Time.deltaTime);
			// Within 0.35 of the target counts as arrived. Lane inputs need isHorizontalSpeed
			// false, so a new lane change is only taken after this point; horizontalSpeed is -1
			// for leftward and 1 for rightward.
			if(Mathf.Abs(horizontalPosition-trans.position.x)<0.35f){
				isHorizontalSpeed=false;
				horizontalSpeed=0;
			}else{
				isHorizontalSpeed=true;
				horizontalSpeed=1;
				if(horizontalPosition<trans.position.x){
					horizontalSpeed=-1;
				}
			}
			// Rotation is forced upright every running frame, undoing any tilt from physics
			// contacts.
			trans.eulerAngles = new Vector3(0f, 0f, 0f);
			// Below base speed (e.g. 0.11 left from a menu), speed eases back up with factor dt;
			// once it passes 1 the half-second ramp takes over as well.
			if(forwardCoef<baseForwardCoef){
				forwardCoef = Mathf.Lerp (forwardCoef, baseForwardCoef, Time.deltaTime);
			}
		}
		
		
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN){
			if(!isHeadStart){
				// On foot, z advances by forwardCoef per second, y is left to physics, and x takes
				// the smoothed lane value.
				trans.position=new Vector3(newX,trans.position.y,trans.position.z + (forwardCoef * Time.deltaTime));			
			}else{
				// In flight the climb rate is (target - y)*2, capped at 3 upward but not downward.
				// From y 0 toward 8.5 it climbs at 3 u/s, at y 8 at 1 u/s, and at 9.5 it sinks at
				// 2 u/s.
				float targetHeight=8.5f;
				if(isInside){
					targetHeight=2.5f;	
				}
				// eagleSpeed eases toward 3, so flight forward speed approaches three times
				// forwardCoef.
				eagleSpeed = Mathf.Lerp(eagleSpeed,3,3*Time.deltaTime);
				// EagleController.horizontalSpeed receives the runner's smoothed x position.
				EagleController.horizontalSpeed = newX;
				trans.Translate(0f, (Mathf.Min((targetHeight-trans.position.y)*2,3)) * Time.deltaTime,0); 
				trans.position=new Vector3(newX,trans.position.y,trans.position.z + ((forwardCoef*eagleSpeed) * Time.deltaTime));
			}
		}else if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_GAMEOVER_MENU || GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_MAIN_MENU 
			|| GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_FRIENDS_MENU|| GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_GAMEOVER_MENU)
		{
			// Menu states hold speed at 0.11, and that value also reaches the animator as
			// runSpeed.
			forwardCoef=0.11f;
		}
		
		AnimatorStateInfo nextStateInfo = anim.GetNextAnimatorStateInfo(0);
		// isDeath is cleared as soon as the transition into the death state begins, so the death
		// animation starts once per set.
		if ( Animator.StringToHash("Base Layer.death") == nextStateInfo.nameHash )
		{
			anim.SetBool("isDeath",false);
		}	
		
		
		anim.SetBool(isInAirDef, isInAir);
		anim.SetBool(airAnimDef, airAnim);
		anim.SetBool(isHorizontalSpeedDef, isHorizontalSpeed);
		anim.SetFloat(horizontalSpeedDef, horizontalSpeed);
		// While the eagle is in its catch state the animator gets a fixed vertical speed of -1
		// instead of the physics value.
		if(isHeadStart && EagleController.EAGLE_CURRENT_STATE==EagleController.EAGLE_STATE_CATCH){
			anim.SetFloat(verticalSpeedDef, -1f);
		}else{
			anim.SetFloat(verticalSpeedDef, verticalSpeed);	
		}
		anim.SetFloat("runSpeed",forwardCoef);
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_MAIN_MENU || 
			GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_ME_MENU || 
			GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_FRIENDS_MENU || 
			GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_GAMEOVER_MENU){
			anim.SetBool("collectApple",true);
			anim.SetBool("seeThePeople",false);
		}
		else if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_READY_TO_RUN){
			anim.SetBool("collectApple",false);
			anim.SetBool("seeThePeople",true);
			readyToGameTimeOut+=Time.deltaTime;
			// This is where the run actually starts: 1.5 s of the seeThePeople pose, then RUN.
			if(readyToGameTimeOut>=1.5f){
				readyToGameTimeOut=0;
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_RUN;
			}
		}
		else if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN)
		{
			anim.SetBool("collectApple",false);
			anim.SetBool("seeThePeople",false);
		}
	}
	
	float fixedTimeCount=0;
	
	void FixedUpdate(){
		// The body runs only when at least 0.025 s has built up; with a 0.02 s fixed step, that is
		// every second physics step.
		fixedTimeCount += Time.fixedDeltaTime;
		
		if(fixedTimeCount<0.025f){
			return;
		}
		fixedTimeCount=0;
		
		if(gameObject.layer==9){
			return;
		}
		verticalSpeed = rigidbody.velocity.y;
		// The ray starts one unit ahead and one unit up. A hit distance of 1 or more, a surface at
		// or below the transform's height, counts as airborne, and anything nearer counts as
		// grounded.
		Ray groundRay=new Ray(trans.position + Vector3.forward+Vector3.up, Vector3.down*1.5f);
		RaycastHit groundHit;
		if(Physics.Raycast(groundRay,out groundHit)){
			hitTag = groundHit.transform.tag;
			
			// Coin hits are ignored so passing coins do not change the airborne state; it keeps
			// its last value.
			if(!hitTag.Equals("credit")){
				if(groundHit.distance>=1f){
				if(!isInAir){
					crouchTimeout=0f;
					isInAir=true;
					// Random.Range with int bounds excludes the upper one, so this picks either
					// air animation with even odds; a head start always uses the first.
					if(Random.Range(0,2)==0){
						airAnim = false;
					}else{
						airAnim = true;
					}
					if(isHeadStart){
						airAnim=false;
					}
				}
				}else{
					isInAir=false;	
				}
			}
		}else{
			// A ray that hits nothing, such as over a gap, means airborne.
			isInAir=true;
		}
		if(rigidbody.velocity.y<0){
			canJump=false;
		}
		// While rising without a jump input and not on a barrierRamp, the pending upward move is
		// cleared.
		if(!canJump){
			if(rigidbody.velocity.y>0 && !hitTag.Equals("barrierRamp")){
				moveVector.y=0;	
			}	
		}
	}
	
	private bool isMouseDown=false;
	/// <summary>
	/// Number of actions taken during one touch or press; actions or sounds are gated on it being
	/// below 2.
	/// </summary>
	private int mouseMoveCount=0;
	/// <summary>
	/// Double-tap detector: firstTabTime marks the first tap, and a second within 0.3 s starts a
	/// storm.
	/// </summary>
	private bool isFirtTab=false;
	private float firstTabTime=0;
	/// <summary>
	/// Drag distance in screen pixels before a touch counts as a swipe.
	/// </summary>
	public float minSwipeDist=10f;
	Vector2 startPos;
	
	private void handleTouches(){
		swipeCheck();
	}
	
	private void keyboardCheck(){
		// Arrow keys give the same lane, jump and crouch actions as swipes, only while running,
		// and each action is also queued on morukController.
		if(GameLogic.CURRENT_GAME_STATE!=GameLogic.GAME_STATE_RUN){
			return;	
		}
		if(Input.GetKey(KeyCode.LeftArrow)){
			if(!isHorizontalSpeed){
				// Left is taken only from the centre or right lane (x ≥ -0.1): from 2 the target
				// becomes 0, from 0 it becomes -2.
				if(trans.position.x>=-0.1f){
					morukController.commands.Enqueue(Commands.LEFT);
					
					crouchTimeout=0f;
					if(horizontalPosition>0){
						setHorizontalPosition(0);
					}else{
						setHorizontalPosition(-2);
					}
					if(!GameData.isHelpFinished && HelpControl.HelpState==0){
						HelpControl.HelpState=1;
					}
					followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TOLEFT);
				}
			}
			
		}else if(Input.GetKey(KeyCode.RightArrow)){
			if(!isHorizontalSpeed){
				if(trans.position.x<=0.1f){
					morukController.commands.Enqueue(Commands.RIGHT);
					crouchTimeout=0f;
					if(horizontalPosition<0){
						setHorizontalPosition(0);
					}else{
						setHorizontalPosition(2);
					}
					if(!GameData.isHelpFinished && HelpControl.HelpState==1){
						HelpControl.HelpState=2;
					}
					followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TORIGHT);
				}
			}
			
		}else if(Input.GetKeyDown(KeyCode.UpArrow)){
			morukController.commands.Enqueue(Commands.JUMP);
				// A jump needs the runner grounded with no pending upward move. Velocity is only
				// applied while the eagle is in its EAGLE_STATE_FINISH state.
				if(!isInAir && moveVector.y<1f){
					crouchTimeout=0f;
					// Jump velocity is 7, or 11 with the jetpack.
					float jumpCoef=7f;
					if(isZipzip){
						jumpCoef = 11f;
					}	
					canJump=true;
					if(EagleController.EAGLE_CURRENT_STATE==EagleController.EAGLE_STATE_FINISH){
						rigidbody.velocity = new Vector3(rigidbody.velocity.x,jumpCoef,rigidbody.velocity.z);	
					}
					if(isZipzip){
						followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_ZIPZIP_JUMP);
					}else{
						followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_JUMP);	
					}
					jumpStartDistance = GameLogic.currentDistance;
				}
			if(!GameData.isHelpFinished && HelpControl.HelpState==2){
					HelpControl.HelpState=3;
				}
		}else if(Input.GetKey(KeyCode.DownArrow)){
			morukController.commands.Enqueue(Commands.CROUCH);
			// Whether grounded or airborne, crouching starts the 0.7 s crouch and forces a
			// downward velocity of -18.
			if(!isCrouch){
				if(!isInAir){
					setCrouchMode();
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
				}else{
					setCrouchMode();
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
				}
			}
			if(!GameData.isHelpFinished && HelpControl.HelpState==3){
					HelpControl.HelpState=4;
				}
		}
	}
	
	
	private void mouseCheck(){
		// Leaving RUN drops the held-button state, so a press that began earlier cannot swipe
		// later.
		if(GameLogic.CURRENT_GAME_STATE!=GameLogic.GAME_STATE_RUN){
			isMouseDown=false;
			return;	
		}
		if(Input.GetMouseButtonDown(0)){
			startPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			isMouseDown=true;
			// A first tap, or one 0.3 s or more after the last, opens a window. A tap inside it
			// fires the storm and closes the window, e.g. taps at 1.00 and 1.25 fire, and a tap at
			// 1.40 opens a new window.
			if(!isFirtTab || Time.time-firstTabTime>=0.3f){
				isFirtTab=true;
				firstTabTime=Time.time;
			}else{
				if(Time.time-firstTabTime<0.3f){
					if(!isHeadStart && !isStorm){
						setStormEnabled(true);
						
					}
					if(!GameData.isHelpFinished && HelpControl.HelpState==4){
						HelpControl.HelpState=5;
					}
				}
				isFirtTab=false;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			isMouseDown=false;
			mouseMoveCount=0;
		}
	
			if(isMouseDown){
				float swipeDist=(new Vector2(Input.mousePosition.x,Input.mousePosition.y)-startPos).magnitude;
				if(swipeDist>minSwipeDist){
					// Any swipe cancels a pending double tap.
					isFirtTab=false;
					// The larger axis of the drag decides the gesture: vertical means jump or
					// crouch, which a head start ignores, and horizontal means a lane change.
					if(Mathf.Abs(Input.mousePosition.y-startPos.y) > Mathf.Abs(Input.mousePosition.x-startPos.x)){
					if(isHeadStart){
						return;	
					}
						if(Input.mousePosition.y-startPos.y > 0){
						morukController.commands.Enqueue(Commands.JUMP);
							if(!isInAir && moveVector.y<1f){
								crouchTimeout=0f;
								float jumpCoef=7f;
								if(isZipzip){
									jumpCoef = 11f;
								}	
								canJump=true;
								if(EagleController.EAGLE_CURRENT_STATE==EagleController.EAGLE_STATE_FINISH){
									rigidbody.velocity = new Vector3(rigidbody.velocity.x,jumpCoef,rigidbody.velocity.z);	
								}
								mouseMoveCount++;
								if(mouseMoveCount<2){
									if(isZipzip){
										followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_ZIPZIP_JUMP);
									}else{
										followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_JUMP);	
									}
								}
								jumpStartDistance = GameLogic.currentDistance;
							}
							if(!GameData.isHelpFinished && HelpControl.HelpState==2){
								HelpControl.HelpState=3;
							}
					}else{
						morukController.commands.Enqueue(Commands.CROUCH);
						if(!isCrouch){
							if(!isInAir){
								setCrouchMode();
								rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
							}else{
								setCrouchMode();
								rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
							}
						}
						if(!GameData.isHelpFinished && HelpControl.HelpState==3){
								HelpControl.HelpState=4;
							}
					}
					}else{
						
					if(!isHorizontalSpeed){
						if(Input.mousePosition.x-startPos.x<0){
							morukController.commands.Enqueue(Commands.LEFT);
							
							crouchTimeout=0f;
							if(horizontalPosition>0){
								setHorizontalPosition(0);
							}else{
								setHorizontalPosition(-2);
							}
							if(!GameData.isHelpFinished && HelpControl.HelpState==0){
								HelpControl.HelpState=1;
							}
							mouseMoveCount++;
							if(mouseMoveCount<2){
								followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TOLEFT);
							}
						}else{
							morukController.commands.Enqueue(Commands.RIGHT);
							crouchTimeout=0f;
							if(horizontalPosition<0){
								setHorizontalPosition(0);
							}else{
								setHorizontalPosition(2);
							}
							if(!GameData.isHelpFinished && HelpControl.HelpState==1){
								HelpControl.HelpState=2;
							}
							mouseMoveCount++;
							if(mouseMoveCount<2){
								followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TORIGHT);
							}
						}
					}
					}
				}
				
			}
		
	}
	
	private void swipeCheck(){
		
		if(Input.touchCount>0){
			// Only the first touch is read.
			Touch touch=Input.touches[0];
			if(GameLogic.CURRENT_GAME_STATE!=GameLogic.GAME_STATE_RUN){
				return;
			}
			switch(touch.phase){
				case TouchPhase.Began:{
					startPos = touch.position;
					// Each new touch resets the action count, so one touch yields one action.
					mouseMoveCount=0;	
					if(!isFirtTab || Time.time-firstTabTime>=0.3f){
						isFirtTab=true;
						firstTabTime=Time.time;
					}else{
					if(Time.time-firstTabTime<0.3f){
						if(!isHeadStart && !isStorm){
							setStormEnabled(true);
						
						}
						if(!GameData.isHelpFinished && HelpControl.HelpState==4){
							HelpControl.HelpState=5;
						}
					}
					isFirtTab=false;
					}
				}break;
			}
			// The swipe is tested every frame the touch is held, not on release, so a gesture acts
			// as soon as it passes minSwipeDist.
			float swipeDist = (touch.position-startPos).magnitude;
			if(swipeDist>minSwipeDist){
				isFirtTab=false;
					// e.g. a drag of (30, 50) pixels is vertical and upward, so it jumps, and
					// (-60, 20) is horizontal and leftward, so it moves left.
					if(Mathf.Abs(touch.position.y-startPos.y) > Mathf.Abs(touch.position.x-startPos.x)){
					
						if(isHeadStart){
						return;	
						}
						if(touch.position.y-startPos.y > 0){
							morukController.commands.Enqueue(Commands.JUMP);
							// The count advances only if the runner is grounded, so an upward
							// swipe held while airborne can still jump after landing.
							if(!isInAir && moveVector.y<1f){
								crouchTimeout=0f;
								float jumpCoef=7f;
								if(isZipzip){
									jumpCoef = 11f;
								}	
									mouseMoveCount++;
									if(mouseMoveCount<2){
										canJump=true;
										if(EagleController.EAGLE_CURRENT_STATE==EagleController.EAGLE_STATE_FINISH){
											rigidbody.velocity = new Vector3(rigidbody.velocity.x,jumpCoef,rigidbody.velocity.z);	
										}
											mouseMoveCount++;
											if(isZipzip){
												followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_ZIPZIP_JUMP);
											}else{
												followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_JUMP);	
											}
											jumpStartDistance = GameLogic.currentDistance;
									}
							}
							if(!GameData.isHelpFinished && HelpControl.HelpState==2){
								HelpControl.HelpState=3;
							}
						}else{
							morukController.commands.Enqueue(Commands.CROUCH);
							mouseMoveCount++;
							if(mouseMoveCount<2){
								if(!isCrouch){
									if(!isInAir){
										setCrouchMode();
										rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
									}else{
										setCrouchMode();
										rigidbody.velocity = new Vector3(rigidbody.velocity.x,-18f,rigidbody.velocity.z);
									}
								}
								if(!GameData.isHelpFinished && HelpControl.HelpState==3){
									HelpControl.HelpState=4;
								}
							}
						}
					}else{
						if(!isHorizontalSpeed){
						if(touch.position.x-startPos.x<0){
							mouseMoveCount++;
							if(mouseMoveCount<2){
								morukController.commands.Enqueue(Commands.LEFT);
								crouchTimeout=0f;
								if(horizontalPosition>0){
									setHorizontalPosition(0);
								}else{
									setHorizontalPosition(-2);
								}
								if(!GameData.isHelpFinished && HelpControl.HelpState==0){
									HelpControl.HelpState=1;
								}
								followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TOLEFT);
							}
						}else{
							mouseMoveCount++;
							if(mouseMoveCount<2){
								morukController.commands.Enqueue(Commands.RIGHT);
								crouchTimeout=0f;
								if(horizontalPosition<0){
									setHorizontalPosition(0);
								}else{
									setHorizontalPosition(2);
								}
								if(!GameData.isHelpFinished && HelpControl.HelpState==1){
									HelpControl.HelpState=2;
								}
								followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_TORIGHT);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Crouch lasts 0.7 s and lays the capsule along Z, so it clears obstacles that an upright
	/// capsule would hit.
	/// </summary>
	private void setCrouchMode(){
		isCrouch = true;
		crouchTimeout=0.7f;
		cCollider.direction=2;
		anim.SetBool(isCrouchDef, isCrouch);
		followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_CROUCH);
	}
	
	void OnTriggerEnter(Collider other){
		// Power-ups are always applied and despawned; bonusCollectTimeout gates only the sound,
		// mission and achievement updates.
		if(other.tag.Equals("zipzip")){
			setZipzipEnabled(true);
			ObjectPooling.Despawn(other.gameObject);
				if(bonusCollectTimeout>0.1f){
				bonusCollectTimeout=0;
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_BONUS);
				MissionControl.CheckMission(MissionTypes.ZIPZIP_COLLECT,1);
				if(GameData.isSocialEnabled && GameData.socialType==1){ //Google Play
					PlayGameServices.incrementAchievement("YOUR_JETPACK_ACHIEVEMENT_ID",1);
				}
			}
		}else if(other.tag.Equals("x2")){
			setX2Enabled(true);
			ObjectPooling.Despawn(other.gameObject);
			if(bonusCollectTimeout>0.1f){
				bonusCollectTimeout=0;
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_BONUS);
				MissionControl.CheckMission(MissionTypes.X2_COLLECT,1);	
			}
		}else if(other.tag.Equals("magnetic")){
			setMagneticEnabled(true);
			ObjectPooling.Despawn(other.gameObject);	
			if(bonusCollectTimeout>0.1f){
				bonusCollectTimeout=0;
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_BONUS);
				MissionControl.CheckMission(MissionTypes.MAGNET_COLLECT,1);
				if(GameData.isSocialEnabled && GameData.socialType==1){ //Google Play
					PlayGameServices.incrementAchievement("YOUR_MAGNET_ACHIEVEMENT_ID",1);
				}
			}
		}else if(other.tag.Equals("inside")){
			isInside = true;	
		}else if(other.tag.Equals("outside")){
			isInside = false;
		}
		else if(other.tag.Equals("gateIn")){
			isGateInside = true;
		}else if(other.tag.Equals("gateOut")){
			isGateInside = false;
		}
		else if(other.tag.Equals("barrierIn")){
			isBarrierInside = true;
		}else if(other.tag.Equals("barrierOut")){
			isBarrierInside = false;
		}
		else if(other.tag.Equals("credit")){
			// A coin counts only while active and is then deactivated, so overlapping trigger
			// calls in one step count it once; x2 makes it worth 2.
			if(other.gameObject.activeSelf){
				collectCreditPs.Emit(1);
				GameLogic.currentCredit++;
				if(isX2){
					GameLogic.currentCredit++;
				}
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_COLLECTCOIN);
				coinStartDistance = GameLogic.currentDistance;
				MissionControl.CheckMission(MissionTypes.COIN_COLLECT,GameLogic.currentCredit);
			}
			other.gameObject.SetActive(false);
		}else if(other.tag.Equals("headStart")){
			// A pickup within 0.1 s of the last is not counted, but it is still despawned.
			if(newBounsTimeout<=0f){
				GameData.HeadStartCount++;
				GameData.SaveGameData();
				newBounsTimeout=0.1f;
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_BONUS);
				MissionControl.CheckMission(MissionTypes.HEADSTART_COLLECT,1);
				if(GameData.isSocialEnabled && GameData.socialType==1){ //Google Play
					PlayGameServices.incrementAchievement("YOUR_PLANE_ACHIEVEMENT_ID",1);
				}
			}
			ObjectPooling.Despawn(other.gameObject);
		}else if(other.tag.Equals("health")){
			if(newBounsTimeout<=0f){
				GameData.LifeCount++;
				GameData.SaveGameData();
				newBounsTimeout=0.1f;
				followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_BONUS);
			}
			ObjectPooling.Despawn(other.gameObject);
		}
		
	}
	
	/// <summary>
	/// The counter resets on both enable and disable; the flag also drives the jetpack mesh and
	/// animator state.
	/// </summary>
	void setZipzipEnabled(bool isEnabled){
		zipzipTimeCount=0;
		isZipzip=isEnabled;
		zipzip.renderer.enabled=isEnabled;
		anim.SetBool(isZipzipDef, isZipzip);
	}
	
	void setMagneticEnabled(bool isEnabled){
		magneticTimeCount = 0;
		isMagnetic = isEnabled;
		magneticParticleSys.enableEmission = isEnabled;
	}
	
	void setX2Enabled(bool isEnabled){
		x2TimeCount = 0;
		isX2 = isEnabled;
	}
	
	/// <summary>
	/// Enabling spends one stored storm and saves; with a count of 0 nothing turns on, though the
	/// counter still resets. Disabling always stops the storm and its sound.
	/// </summary>
	void setStormEnabled(bool isEnabled){
		stormTimeCount=0;
		if(isEnabled){
			if(GameData.StormCount > 0){
				GameData.StormCount--;
				GameData.SaveGameData();
				isStorm = isEnabled;
				followTombikScript.isTornadoSound = true;
			}
		}else{
			isStorm = false;
			followTombikScript.isTornadoSound = false;
		}
	}
	
	
	/// <summary>
	/// isGameOver latches so isDeath is set only once per GAMEOVER; any other state clears the
	/// latch.
	/// </summary>
	void checkGameState(){
		switch(GameLogic.CURRENT_GAME_STATE){
			case GameLogic.GAME_STATE_GAMEOVER:{
				if(!isGameOver){
					isGameOver=true;
					anim.SetBool("exitAnyState", false);
					anim.SetBool("isDeath", true);
				}
			}break;
			case GameLogic.GAME_STATE_RUN:{
				anim.SetBool("exitAnyState", true);
				isGameOver=false;
			}break;
			case GameLogic.GAME_STATE_MAIN_MENU:{
				anim.SetBool("exitAnyState", true);	
				isGameOver=false;
			}break;
			default:{
				isGameOver = false;
			}break;
		}
	}
	float eagleSpeed=0;
	MorukController morukController;
	
	float newBounsTimeout=0;
	
	bool isGameOver=false;
	
	/// <summary>
	/// isInDamage marks a dangerous contact and isHit whether it ends the run. Landing surfaces,
	/// railings, stack tops (y ≥ 0.8), a centred istifRamp and sheep while crouching are not hits.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		bool isInDamage = false;
		bool isHit = true;
		bool isOnIstif=false;
		foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.thisCollider.name.Equals("damageObject"))
            {
                isInDamage=true;
            }
        }
		
		if(isCrouch){
			// While crouching, these named obstacles are dangerous even without contact on
			// damageObject.
			if(collision.transform.name.Equals("leftPlaceColliderObj") || 
			collision.transform.name.Equals("rightPlaceColliderObj") || 
			collision.transform.name.Equals("barrierRock")||
			collision.transform.name.Equals("kuyu")||
			collision.transform.name.Equals("varilPrefab(Clone)")||
			collision.transform.name.Equals("korkuluk")
			){
				isInDamage=true;
			}
		}
		if(collision.transform.name.Equals("istifRamp")){
			
				if(Mathf.Abs(trans.position.x-collision.transform.position.x)<0.5f){
					isHit=false;
					isOnIstif = true;
				}
		}
		if(collision.transform.name.Equals("sheep_s") && isCrouch){
			isHit=false;	
		}
		if(collision.transform.tag.Equals("land")){
			isHit = false;
		}
		if(collision.transform.tag.Equals("korkuluk")){
			isHit = false;
		}
		if(collision.transform.name.Equals("istif") || collision.transform.name.Equals("istifRamp")){
			if(trans.position.y>=0.8f){
				isHit = false;
				isOnIstif = true;
			}
		}
		if(collision.transform.name.Equals("capa")){
			// capa always crashes: it runs the object's dikel and stops horizontal movement.
			collision.gameObject.GetComponent<CapaControl>().dikel();
			isHit=true;
			isInDamage=true;
			rigidbody.velocity=new Vector3(0,rigidbody.velocity.y,0);
		}
		
		// A dangerous side contact (x offset 0.5 or more) is a near miss the first time: the lane
		// target reverts, closeTrace is set and the runner looks back. If closeTrace is already
		// set it is a crash, e.g. moving from 2 toward 0 and hitting an obstacle at 0 while at x
		// 1.3 sends the target back to 2.
		if(!collision.transform.tag.Equals("land") && isInDamage && !isOnIstif){
			CameraControl.iswibrate=true;
			if(Mathf.Abs(trans.position.x-collision.transform.position.x)>=0.5f){
				isHit=false;
				if(!morukController.closeTrace){
					horizontalPosition=oldHorizontalPosition;
					morukController.closeTrace=true;
					isLookToBack=true;
					followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_MORUK);
				}else{
					isHit=true;
				}
			}
		}
		
		
		if(isInDamage && isHit){
			followTombikScript.playSoundEffect(CameraControl.SOUND_EFFECT_CRASH);
			// Only a crash during RUN changes the state; the sound and the 0.5 push back happen in
			// any state.
			if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN){
				GameLogic.CURRENT_GAME_STATE=GameLogic.GAME_STATE_GAMEOVER;
				resetFeatures();
			}
			trans.Translate(new Vector3(0,0,-0.5f));
		}
		
		
		
	}
	/// <summary>
	/// Clears power-ups, destroys every barrierPrefab whose z is less than 70 ahead (including any
	/// behind), then spends one life and saves.
	/// </summary>
	void useLife(){
		CameraControl.isHealthCloudPSys=true;
		resetFeatures();
		GameObject[] barriers = GameObject.FindGameObjectsWithTag("barrierPrefab");
		foreach(GameObject barrier in barriers){
			if(barrier.transform.position.z - trans.position.z < 70f){
				DestroyObject(barrier);
			}
		}
		GameData.LifeCount--;
		GameData.SaveGameData();
	}
	
	public void goBack(){
		// Moves the runner 30 units back along z, leaving x and y unchanged.
		trans.position= new Vector3(trans.position.x,trans.position.y, trans.position.z-30); 
	}
	
	public void resetFeatures(){
		// Below y -0.5 (after a water fall) the runner is set at y 0.5 in the lane opposite its
		// side: x ≥ 0 goes to -2, otherwise 2.
		if(trans.position.y<-0.5f){
			float targetX=0f;
			if(trans.position.x>=0f){
				targetX=-2f;
			}else{
				targetX=2f;
			}
			horizontalPosition=targetX;
			trans.position=new Vector3(targetX,0.5f,trans.position.z);
			currentPos = trans.position;
		}
		// Turning the storm off here never spends a stored storm.
		setZipzipEnabled(false);
		setMagneticEnabled(false);
		setX2Enabled(false);
		setStormEnabled(false);
		isInside=false;
		isGateInside=false;
		isBarrierInside=false;
		finishHeadStart();
	}
	
	private void setHorizontalPosition(float position){
		// Keeps the old target for the near-miss revert in OnCollisionEnter.
		oldHorizontalPosition = horizontalPosition;
		horizontalPosition = position;
	}
	
	/// <summary>
	/// The position is zeroed, or set to the start point in the main menu, before startZ is read,
	/// so the distance counts from where the next run starts.
	/// </summary>
	public void resetCharacter(){
		
		rigidbody.velocity = Vector3.zero;
		trans.position = Vector3.zero;
		trans.rotation = Quaternion.identity;
		setHorizontalPosition(0);
		isInside=false;
		isGateInside=false;
		isBarrierInside=false;
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_MAIN_MENU){
			trans.position=startPoint.position;
		}
		startZ = trans.position.z;
	}
	public void jumpToDeathAnim(){
		// Sets isDeath directly; controlTombik clears it again once the death transition begins.
		anim.SetBool("isDeath",true);	
	}
	
	private void finishHeadStart(){
		headStartTimeCount=0;
		isHeadStart=false;
		// Setting the eagle to FINISH also lets jump inputs apply velocity again, since jumps only
		// push the rigidbody in that state.
		EagleController.EAGLE_CURRENT_STATE = EagleController.EAGLE_STATE_FINISH;
	}
}
