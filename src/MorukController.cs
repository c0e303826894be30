/*
 * Moves a second character that follows the playable one along the three lanes at x -2, 0 and 2,
 * reading the player's position from TombikController statics and the spawned character through
 * CameraControl. Each Update runs controlMoruk, which handles queued lane, jump and crouch
 * commands and drifts toward the player's lane after a lasting mismatch. It also ramps up forward
 * speed and holds this object behind the character at a gap that shrinks or grows with
 * distanceCoef. FixedUpdate probes the ground with a downward ray to set isInAir and switches
 * gravity by game state and head start. GameLogic.CURRENT_GAME_STATE drives the position resets
 * and the animator's "see", "catch" and "exitAnyState" bools.
 */
using UnityEngine;
using System.Collections;

public class MorukController : MonoBehaviour {
	
	/// <summary>
	/// Holds boxed Commands values that controlMoruk casts back to int as it dequeues them.
	/// </summary>
	public Queue commands = new Queue();

	public GameObject shadow;
	
	public static Vector3 currentPos;

	/// <summary>
	/// Static, so it is shared by every instance; setCrouchMode sets it and the crouch timer clears
	/// it.
	/// </summary>
	static public bool isCrouch = false;
		
	private Transform trans;
	private Animator anim;

	private float verticalSpeed;
	private float horizontalSpeed;

	private bool isInAir;
	private bool airAnim;
	private bool isHorizontalSpeed;
	private bool canJump = true;
	
	private int verticalSpeedDef;
	private int horizontalSpeedDef;
	private int isInAirDef;
	private int airAnimDef;
	private int isHorizontalSpeedDef;
	private int isCrouchDef;
	
	private float horizontalPosition;
	
	/// <summary>
	/// forwardCoef resets to the base value in Start, drops to 0 in menus and grows while running.
	/// </summary>
	static public float baseForwardCoef = 10f;
	static public float forwardCoef = baseForwardCoef;

	private float crouchTimeout;
	
	private Vector3 moveVector;
	private float speedUpTimeCount	=	0.0f;
	
	public float minSwipeDist = 10;
	
	private CameraControl followTombikScript;
	
	private Vector2 startPos;
	
	/// <summary>
	/// While true the gap behind the character eases to 0; after 7 s of running it turns false and
	/// the gap eases toward 3.
	/// </summary>
	public bool closeTrace	=	true;
	
	private bool isGameOver;
	
	private float closeCoef	=	0;
	
	private bool isCatch;

	private float commandDelay	=	0f;

	private bool continueCommand;

	private bool isFirstRun;

	private float correctionDelay;

	/// <summary>
	/// Extra z gap behind the character, on top of the fixed 1 unit.
	/// </summary>
	private float distanceCoef	=	0f;

	private CapsuleCollider cCollider;

	private float closeTraceTimeout;

	private Rigidbody rBody;

	private string hitTag	=	string.Empty;

	private CameraControl camControl;

	void Awake()
	{
		trans		=	transform;
		rBody 		= 	rigidbody;
		camControl	=	GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
	}
	
	// Use this for initialization
	void Start () {
		
		forwardCoef = baseForwardCoef;

		followTombikScript	=	GameObject.Find("Main Camera").GetComponent<CameraControl>();
		
		cCollider = GetComponent<CapsuleCollider>();

		moveVector = Vector3.zero;
		
		anim = GetComponent<Animator>();
		anim.SetLayerWeight(0,1.0f);
		// Base animation speed; the speed-up step in controlMoruk raises it with forwardCoef.
		anim.speed = 0.8f;
		
		verticalSpeedDef		= Animator.StringToHash("verticalSpeed");
		horizontalSpeedDef 		= Animator.StringToHash("horizontalSpeed");	
		isHorizontalSpeedDef	= Animator.StringToHash("isHorizontalSpeed");
		isInAirDef = Animator.StringToHash("isInAir");
		airAnimDef = Animator.StringToHash("airAnim");
		isCrouchDef = Animator.StringToHash("isCrouch");
	}
	
	// Update is called once per frame
	void Update () {

		shadow.SetActive(!isInAir);

		controlMoruk();
		
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_PAUSE_COUNTDOWN_MENU)
		{
			anim.enabled = false;
		}
		else 
		{
			anim.enabled = true;
		}
		
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_MAIN_MENU || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER_MENU)
		{
			// Menus park this object at a fixed spot and zero both the gap and the forward speed.
			trans.position	=	new Vector3(0,1,-8.3f);
			
			distanceCoef	=	0f;
			forwardCoef = 0f;
		}
		
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER)
		{
			trans.position			=	new Vector3(TombikController.currentPos.x,
			                                        trans.position.y,
			                                        trans.position.z);
		}
		
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
		{
			if(closeTrace)
			{
				closeTraceTimeout += Time.deltaTime;
				if(closeTraceTimeout > 7f)
				{
					closeTraceTimeout	=	0f;
					closeTrace	=	false;
				}
			}
		}
		else 
		{
			closeTrace	=	true;
			closeTraceTimeout	=	0f;
		}

		// Once it has fallen back, it takes the player's target lane directly instead of steering
		// its own way there.
		if(distanceCoef > 0.1f)
		{
			horizontalPosition = TombikController.horizontalPosition;
		}
		
		currentPos = trans.position;
	}

	private void controlMoruk()
	{
		checkGameState();
		

		// speedUpTimeCount grows only in the moving branch below, and forwardCoef is 0 in menus,
		// so speed only ramps during play. At forwardCoef 10 the animation speed is 0.8 +
		// 1.25*0.15 = 0.9875.
		if(speedUpTimeCount >= 0.5f && forwardCoef > 1f)
		{
			speedUpTimeCount = 0;
			
			if(forwardCoef < 30f)
			{
				forwardCoef += 0.075f;
				
				anim.speed = 0.8f + (forwardCoef / 8) * 0.15f;
			}
		}

		// The delay resets while the queue is empty, so the first command after idle waits over
		// 0.1 s. continueCommand then lets the following queued commands run one per frame until
		// the queue is empty.
		commandDelay += Time.deltaTime;

		if(commands.Count == 0)
		{
			commandDelay = 0f;
		}

		if(((commandDelay > 0.1f) || continueCommand) && GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
		{
			commandDelay = 0f;
			if(commands.Count > 0)
			{
				continueCommand = true;

				var command	=	(int)commands.Dequeue();

				switch(command)
				{
				// From the right lane this goes to the centre, otherwise to -2. It is dropped
				// rather than held while a lane change is still under way.
				case (int)Commands.LEFT: 
					if(!isHorizontalSpeed)
					{
						crouchTimeout	= 0f;

						if(horizontalPosition > 0f)
						{
							horizontalPosition = 0f;
						}
						else 
						{
							horizontalPosition = -2f;
						}
					}
					break;
				case (int)Commands.RIGHT: 
					if(!isHorizontalSpeed)
					{
						crouchTimeout	= 0f;

						if(horizontalPosition < 0f)
						{
							horizontalPosition = 0f;
						}
						else 
						{
							horizontalPosition = 2f;
						}
					}
					break;
					
				// Sets the upward velocity to 7 only when grounded; a jump command in the air is
				// dropped.
				case (int)Commands.JUMP: 
					if(!isInAir )
					{
						crouchTimeout	= 0f;

						float newVerSpeed	=	7f;
						canJump	=	true;
						
						rigidbody.velocity	= new Vector3(rigidbody.velocity.x,newVerSpeed,rigidbody.velocity.z);
					}
					break;

				// Crouching in the air also sets the vertical velocity to -7 to bring the
				// character down.
				case (int)Commands.CROUCH: 
					if(! isCrouch)
					{
						if( ! isInAir )
						{
							setCrouchMode();
						}
						else 
						{
							setCrouchMode();

							rigidbody.velocity	= new Vector3(rigidbody.velocity.x,-7f,rigidbody.velocity.z);
						}
					}
					break;
				} 
			}
			else 
			{
				continueCommand	=	false;	
			}
		}
		else if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN && commands.Count == 0)
		{
			// Once it has reached its own target lane but is more than 0.1 from the player for a
			// total of 1 s, it moves toward the player. It goes to the player's side lane if the
			// player is past the centre, else to the centre: from x 2 with the player at 0, the
			// target becomes 0.
			if(horizontalPosition <= trans.position.x + 0.1f &&
			   horizontalPosition >= trans.position.x - 0.1f)
			{
				if(Mathf.Abs(trans.position.x - TombikController.currentPos.x) > 0.1f)
				{
					correctionDelay += Time.deltaTime;
					
					if(correctionDelay >= 1f)
					{
						correctionDelay	=	0f;
						if(trans.position.x > TombikController.currentPos.x)
						{
							if(TombikController.currentPos.x < 0f)
							{
								horizontalPosition = -2f;
							}
							else 
							{
								horizontalPosition = 0f;
							}
						}
						else 
						{
							if(TombikController.currentPos.x > 0f)
							{
								horizontalPosition = 2f;
							}
							else 
							{
								horizontalPosition = 0f;
							}
						}
					}
				}
				else 
				{
					correctionDelay	=	0f;
				}
			}
		}
		
		// The crouch ends after 0.7 s. Capsule direction 1 is the Y axis (standing) and 2 is the Z
		// axis, set by setCrouchMode.
		if(isCrouch)
		{
			crouchTimeout -= Time.deltaTime;
			
			if(crouchTimeout <= 0)
			{
				isCrouch = false;

				anim.SetBool(isCrouchDef	,	isCrouch);

				cCollider.direction 	=	1;
			}
		}
	
		var newX		=	0f;

		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN || distanceCoef > 0f)
		{
			speedUpTimeCount += Time.deltaTime;

			float clampedX;
			
			// x is clamped to [-2, 2], then eased toward the target lane at rate 5 per second.
			clampedX = Mathf.Max(-2,Mathf.Min(2,trans.position.x));
	
			newX = Mathf.Lerp(clampedX,horizontalPosition,(5 * Time.deltaTime));
			
			// Being within 0.35 of the target counts as arrived, which clears isHorizontalSpeed so
			// LEFT and RIGHT are accepted again.
			if(Mathf.Abs(horizontalPosition - trans.position.x) < 0.35f)
			{
				isHorizontalSpeed	=	false;
				horizontalSpeed		=	0f;
			}
			else 
			{
				isHorizontalSpeed	=	true;
				
				horizontalSpeed		=	1f;
				
				if(horizontalPosition < trans.position.x)
				{
					horizontalSpeed	=	-1;
				}
				
			}

			// Before the catch-up, z is pulled toward one unit past the character with a strength
			// that grows by 0.05 per second. Once the player is no more than 1.1 ahead, isCatch
			// latches.
			if(!isCatch)
			{
				if(TombikController.currentPos.z - trans.position.z > 1.1f)
				{
					closeCoef += (0.05f * Time.deltaTime);
				
					trans.position	=	Vector3.Lerp(trans.position,new Vector3(trans.position.x,trans.position.y,camControl.currentCharacterPos().z + 1f),closeCoef);
				}
				else 
				{
					isCatch		=	true;
				}
			}

			if(isCatch)
			{
				if(closeTrace)
				{
					// The gap closes five times faster during game over.
					var gapCloseSpeed	=	1f;

					if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER)
					{
						gapCloseSpeed = 5f;
					}

					distanceCoef = Mathf.Lerp(distanceCoef,0,gapCloseSpeed * Time.deltaTime);
				}
				else 
				{
					distanceCoef = Mathf.Lerp(distanceCoef,3,0.5f * Time.deltaTime);
				}

				// After the catch-up, z is locked to the character's z minus 1 minus distanceCoef.
				trans.position	=	new Vector3(newX,
				                            trans.position.y,
				                            camControl.currentCharacterPos().z - 1f - distanceCoef);
			}


		
			anim.SetFloat("runSpeed",5f);
		}
		else 
		{
			if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN)
			{
				// Before the run it eases to (0, 0, -5.3) and plays the run animation until its z
				// passes -5.4.
				trans.position	=	Vector3.Lerp(trans.position,new Vector3(0,0,-5.3f),(10 * Time.deltaTime));
				
				if(trans.position.z > -5.4f)
				{
					anim.SetFloat("runSpeed",0f);
				}
				else 
				{
					anim.SetFloat("runSpeed",5f);
				}
			}
			else 
			{
				anim.SetFloat("runSpeed",0f);
			}
			
			// Cleared outside play, so each run repeats the catch-up.
			isCatch			=	false;
		}

		var nextStateInfo	=	anim.GetNextAnimatorStateInfo(0);
		
		// Clears "catch" once the animator is moving into the catch state, so the state is entered
		// only once per trigger.
		if(Animator.StringToHash("Base Layer.catch") == nextStateInfo.nameHash)
		{
			anim.SetBool("catch",false);
		}
		
		anim.SetBool(isInAirDef					,	isInAir);
		anim.SetBool(airAnimDef					,	airAnim);

		anim.SetBool(isHorizontalSpeedDef		,	isHorizontalSpeed);
		anim.SetFloat(horizontalSpeedDef		,	horizontalSpeed);
		
		anim.SetFloat(verticalSpeedDef			,	verticalSpeed);
		
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_MAIN_MENU || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_ME_MENU)
		{
			anim.SetBool("see",true);
			anim.SetBool("catch",false);
		}
		else if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN)
		{
			anim.SetBool("see",true);
			anim.SetBool("catch",false);
			
			closeCoef	=	0f;
			
			horizontalPosition	=	0f;
		}
		else if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
		{
			anim.SetBool("see",false);
			anim.SetBool("catch",false);

			// isFirstRun is set in the game-over menu. The first frame of the next run resets the
			// lane and snaps to x 0, y 0.
			if(isFirstRun)
			{
				closeCoef	=	0f;
			
				horizontalPosition	=	0f;

				isFirstRun = false;

				trans.position	=	new Vector3(0f,
														0f,
				                                  	trans.position.z);
			}
		}
		else if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER_MENU)
		{
			isFirstRun = true;
		}
	}
	
	private float fixedTimeCount;

	void FixedUpdate()
	{
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
		{
			fixedTimeCount	+=	Time.fixedDeltaTime;

			// The ground check runs at most every 0.025 s of fixed time; with a 0.02 s fixed step,
			// that is every second step.
			if(fixedTimeCount < 0.025f)
			{
				return;
			}
			
			fixedTimeCount	=	0f;

			verticalSpeed 	= rigidbody.velocity.y;

			// The ray starts 0.5 ahead and 1 up and points down. A hit 1.2 or more away, more than
			// 0.2 below the feet, counts as airborne, and no hit at all does too. Hits on objects
			// tagged "credit" leave isInAir unchanged. Leaving the ground picks airAnim 50/50.
			Ray forwardRay = new Ray(trans.position + Vector3.forward * 0.5f + Vector3.up,Vector3.down * 1.5f);
			
			RaycastHit forwardHit;
									
			if (Physics.Raycast(forwardRay, out forwardHit)) 
			{
				hitTag	=	forwardHit.transform.tag;				

				if(!hitTag.Equals("credit"))
				{
					if(forwardHit.distance >= 1.2f)
					{	
						if(!isInAir)
						{
							crouchTimeout	= 0f;

							isInAir	=	true;

							if(Random.Range(0,2) == 0)
							{
								airAnim	=	false;
							}
							else 
							{
								airAnim	=	true;
							}
						}
					}
					else 
					{
						isInAir	= false;
					}
				}
			}
			else 
			{
				isInAir	=	true;
			}
			
			if(!canJump)
			{
				if(rigidbody.velocity.y > 0)
				{
					if(  ! hitTag.Equals("barrierRamp"))
					{
						moveVector.y = 0;
					}
				}
			}
		}

		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER)
		{
			// During a head start, gravity is off below y 0.1 so it stays level. Outside the play
			// and game-over states, gravity is always off.
			if(TombikController.isHeadStart)
			{
				if(trans.position.y < 0.1f)
				{
					rBody.useGravity = false;
				}
				else 
				{
					rBody.useGravity = true;
				}
			}
			else 
			{
				rBody.useGravity = true;
			}
		}
		else 
		{
			rBody.useGravity = false;
		}
	}
	
	/// <summary>
	/// Lays the capsule along Z for 0.7 s; controlMoruk counts down and restores it.
	/// </summary>
	private void setCrouchMode()
	{
		isCrouch = true;

		cCollider.direction 	=	2;

		crouchTimeout		=	0.7f;

		anim.SetBool(isCrouchDef	,	isCrouch);
	}
	
	/// <summary>
	/// Game over sets "catch" once, guarded by the isGameOver latch; every other state clears the
	/// latch.
	/// </summary>
	private void checkGameState()
	{	
		switch(GameLogic.CURRENT_GAME_STATE)
		{
		case GameLogic.GAME_STATE_GAMEOVER : 
		{
			if( ! isGameOver)
			{
				isGameOver	=	true;
				
				anim.SetBool("exitAnyState",false);
				anim.SetBool("catch",true);
			}
		}
			break;
		case GameLogic.GAME_STATE_RUN : 
			{
			
				anim.SetBool("exitAnyState",true);

				isGameOver = false;
				break;
			}
		case GameLogic.GAME_STATE_MAIN_MENU : 
			{
				anim.SetBool("exitAnyState",true);

				isGameOver = false;
				break;
			}
		default : isGameOver = false;	
				break;
		}

	}
	
	/// <summary>
	/// After a fall below -0.5, puts it at the player's x at height 0.5 and sets the target lane to
	/// that x, so it does not slide sideways afterward.
	/// </summary>
	public void checkYPosition()
	{
		if(trans.position.y < -0.5f)
		{
			trans.position	=	new Vector3(TombikController.currentPos.x,
			                            0.5f,
			                            trans.position.z);
			
			horizontalPosition	= trans.position.x;
		}
	}
}
