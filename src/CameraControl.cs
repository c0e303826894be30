/*
 * Runs the main camera, the music and sound effects, and spawns the playable character. Update
 * restores the coin pitch after a pause and consumes static one-shot flags set by other code,
 * clearing each so it acts once per set: water, health cloud and music rewind. It also keeps the
 * music and the tornado loop in line with settings and game state, and swaps the character prefab
 * when GameLogic.CURRENT_CHARACTER changes. LateUpdate then places the camera behind that
 * character, blending offsets for the gate, storm, inside and head-start states, and shakes it
 * while iswibrate is set. Vertical following is done in LateUpdate during a head start and in
 * FixedUpdate otherwise.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	//audioSounds
	public const int SOUND_EFFECT_COLLECTCOIN = 0;
	public const int SOUND_EFFECT_JUMP = 1;
	public const int SOUND_EFFECT_ZIPZIP_JUMP = 2;
	public const int SOUND_EFFECT_CROUCH = 3;
	public const int SOUND_EFFECT_CRASH = 4;
	public const int SOUND_EFFECT_TOLEFT = 5;
	public const int SOUND_EFFECT_TORIGHT = 6;
	public const int SOUND_EFFECT_BONUS = 7;
	public const int SOUND_EFFECT_SUPRISE = 8;
	public const int SOUND_EFFECT_MORUK = 9;
	public const int SOUND_EFFECT_FART = 10;
	public AudioClip[] soundEffects;


	/// <summary>
	/// Copied at the top of LateUpdate before the camera moves, so readers get the position from
	/// the end of the previous frame.
	/// </summary>
	public static Vector3 currentPosition;
	
	public float yPos = 1f;
	public float zPos = 3f;

	public bool isFollowYPos = true;
	/// <summary>
	/// Multiplies the character's height when the camera follows vertically; it eases to 0.5 while
	/// TombikController.isInside and back to 1 otherwise.
	/// </summary>
	private float halfYposVal = 1f;

	private Transform trans;

	public GameObject mainCharacterPrefab;
	public GameObject girlCharacterPrefab;
	public GameObject foxCharacterPrefab;
	public GameObject zenciCharacterPrefab;

	private GameObject currentCharacter;
	private Transform currentCharacterTrans;

	/// <summary>
	/// Starts at -1, so the first Update spawns a character for any GameLogic.CURRENT_CHARACTER
	/// other than -1.
	/// </summary>
	private int currentCharacterId = -1;

	private float cameraYPos;
	private float insideYPos;

	private Quaternion defRot;

	private Quaternion insideDefRot;
	private Quaternion insideDefRot2;

	private Quaternion stormDefRot;
	private Quaternion startDefRot;
	private float followTimeOut;
	private float eagleCoef;

	static public bool isHealthCloudPSys = false;
	
	private float xFactor;
	private float insideZ;
	
	private float goZCoef;
	
	static public bool iswibrate;
	static public bool isIstifView;

	static public bool playMusicFromZero;

	public ParticleSystem healthCloudPSys;

	public GameObject water;

	private Animation cameraAnim;

	private float vibrateVal;

	public AudioHighPassFilter hpFilter;

	private float pitchVal = 1.0f;

	private bool slowRot;

	public AudioSource tornadoSound;
	public AudioSource collectCoinSound;

	public bool isTornadoSound = false;

	static public bool isWater = false;
	static public float waterX;

	private float pitchTimeout;

	void Awake()
	{
		trans	=	transform;

		defRot	=	trans.rotation;
		
		// The tilted targets for LateUpdate's rotation Lerps come from the scene's starting
		// rotation by shifting only its x component: inside -0.15, storm +0.1 and start +0.2.
		insideDefRot	= new Quaternion(defRot.x - 0.15f,defRot.y,defRot.z,defRot.w);
		insideDefRot2	= new Quaternion(defRot.x - 0.3f	,defRot.y,defRot.z,defRot.w);
		
		stormDefRot		= new Quaternion(defRot.x + 0.1f,defRot.y,defRot.z,defRot.w);
		startDefRot		= new Quaternion(defRot.x + 0.2f,defRot.y,defRot.z,defRot.w);

		insideYPos		=	0f;

		// LateUpdate reads cameraAnim.isPlaying every frame, so this object needs an Animation
		// component.
		cameraAnim	=	gameObject.GetComponent<Animation>();
	}

	// Use this for initialization
	void Start () {
		cameraYPos	=	yPos;
	}

	public GameObject getCurrentCharacter()
	{
		return currentCharacter;
	}
	
	// Update is called once per frame
	void Update () {

		// Each coin resets pitchTimeout to 0 in playSoundEffect. After 0.5 s with no coin, pitch
		// returns to 1, so the next streak of coins starts low again.
		pitchTimeout	+=	Time.deltaTime;
		if(pitchTimeout >= 0.5f)
		{
			if(pitchVal != 1f)
			{
				pitchVal = 1f;
				
				collectCoinSound.pitch = pitchVal;
			}
		}

		if(isWater)
		{
			// The flag is cleared first, so one set spawns one water object at waterX, y -2 and
			// the player's current z.
			isWater = false;

			GameObject rBG = (GameObject) Instantiate(water,new Vector3(waterX,-2f,TombikController.currentPos.z),Quaternion.identity);
		}

		if(GameData.isMusicEnabled)
		{
			// The suprize menu silences the music; any other state restarts it if it stopped.
			if(GameLogic.CURRENT_GAME_STATE != GameLogic.GAME_STATE_SUPRIZE_MENU)
			{
				if( ! audio.isPlaying)
				{
					audio.Play();
				}
			}
			else 
			{
				if(audio.isPlaying)
				{
					audio.Stop();
				}
			}

			// The ready-to-run and run states play music louder and unfiltered; every other state
			// muffles it through the high-pass filter at half volume.
			if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
			{
				hpFilter.enabled = false;
				audio.volume	=	0.4f;
			}
			else 
			{
				hpFilter.enabled = true;
				audio.volume	=	0.2f;
			}
		}
		else 
		{
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}

		// This runs after the play and stop checks, so a rewind requested while music is disabled
		// still moves the clip to the start.
		if(playMusicFromZero)
		{
			playMusicFromZero = false;
			
			audio.time = 0f;
		}

		if(GameData.isSoundEnabled)
		{
			if(isTornadoSound)
			{
				if( ! tornadoSound.isPlaying)
				{
					tornadoSound.Play();
				}
				// Lerp with a deltaTime factor eases the loop toward 0.25. Fading out is three
				// times faster, and the source stops once the volume is below 0.01.
				tornadoSound.volume = Mathf.Lerp(tornadoSound.volume,0.25f,(1 * Time.deltaTime));
			}
			else 
			{
				tornadoSound.volume = Mathf.Lerp(tornadoSound.volume,0.0f,(3 * Time.deltaTime));
				if(tornadoSound.isPlaying && (tornadoSound.volume < 0.01f))
				{
					tornadoSound.Stop();
				}
			}
		}
		else 
		{
			if(tornadoSound.isPlaying)
			{
				tornadoSound.Stop();
			}
		}

		if(isHealthCloudPSys)
		{
			isHealthCloudPSys  =	false;

			// Emits a burst of 30 particles once for each time the flag is set.
			healthCloudPSys.Emit(30);
		}

		// On a character change, the old instance is destroyed and the new prefab is instantiated
		// at the camera's position. LateUpdate then moves the camera relative to the new
		// transform.
		if(currentCharacterId != GameLogic.CURRENT_CHARACTER)
		{
			currentCharacterId = GameLogic.CURRENT_CHARACTER;

			if(currentCharacter)
			{
				DestroyObject(currentCharacter);
			}

			switch(GameLogic.CURRENT_CHARACTER)
			{
			case GameLogic.CHARACTER_MAIN : currentCharacter = (GameObject) Instantiate(mainCharacterPrefab,transform.position,Quaternion.identity);
				currentCharacterTrans	=	currentCharacter.transform;
				break;
			case GameLogic.CHARACTER_GIRL : currentCharacter = (GameObject) Instantiate(girlCharacterPrefab,transform.position,Quaternion.identity);
				currentCharacterTrans	=	currentCharacter.transform;
				break;
			case GameLogic.CHARACTER_FOX : currentCharacter = (GameObject) Instantiate(foxCharacterPrefab,transform.position,Quaternion.identity);
				currentCharacterTrans	=	currentCharacter.transform;
				break;
			case GameLogic.CHARACTER_ZENCI : currentCharacter = (GameObject) Instantiate(zenciCharacterPrefab,transform.position,Quaternion.identity);
				currentCharacterTrans	=	currentCharacter.transform;
				break;	
			}
		}

	}

	void LateUpdate()
	{
		currentPosition	=	trans.position;

		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER && !cameraAnim.isPlaying)
		{
			// During game over, once the camera animation has ended, goZCoef eases toward -2 and
			// backs the camera off. At 60 fps the first step goes from 0 to about -0.033.
			goZCoef = Mathf.Lerp(goZCoef,-2f, (1 * Time.deltaTime));
		}
		else 
		{
			goZCoef = 0f;
		}


		float vibrateX	=	0f;
		
		if(iswibrate)
		{
			// vibrateVal grows by 100 per second and the shake stops past 15, so it lasts about
			// 0.15 s. The x offset is sin(vibrateVal) times 0.2, in the range -0.2 to 0.2.
			vibrateVal	+=	(100 * Time.deltaTime);

			vibrateX	=	(Mathf.Sin(vibrateVal)) * 0.2f;

			if(vibrateVal > 15)
			{
				vibrateVal	=	0f;
				iswibrate = false;
			}
		}
		

		if((GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN) && !cameraAnim.isPlaying)
		{
			// Early in a run (margin under 45, help done, no storm), rotation snaps to
			// startDefRot. slowRot then makes the later return to defRot use rate 1 instead of 5.
			if(BarrierGenerator.marginVal < 45f && GameData.isHelpFinished && (! TombikController.isStorm))
			{
				slowRot = true;
				trans.rotation	=	startDefRot;	
			}
			else if(TombikController.isGateInside)
			{
				slowRot = false;

				// Inside a gate the camera tracks the character's full x offset and drops by up to
				// 1.3, because insideYPos is subtracted from the height.
				xFactor = Mathf.Lerp(xFactor,1.0f,(3 * Time.deltaTime));
				
				insideYPos	=	Mathf.Lerp(insideYPos,1.3f,(3 * Time.deltaTime));
				
				trans.rotation	=	Quaternion.Lerp (trans.rotation,insideDefRot,(3 * Time.deltaTime));	
			}
			else if(TombikController.isStorm && ! TombikController.isInside)
			{
				slowRot = false;

				// In a storm outside shelter, insideYPos heads to -4 and raises the camera by 4,
				// while insideZ heads to -1 and pulls it back one unit.
				insideZ = Mathf.Lerp(insideZ,-1f,(10 * Time.deltaTime));
				
				insideYPos	=	Mathf.Lerp(insideYPos,-4f,(3 * Time.deltaTime));
				
				trans.rotation	=	Quaternion.Lerp (trans.rotation,stormDefRot,(10 * Time.deltaTime));	
			}
			else 
			{
				// xFactor 0.75 makes the camera follow three quarters of the sideways offset: a
				// character at x 2 puts the camera at x 1.5 before any shake.
				xFactor = Mathf.Lerp(xFactor,0.75f,(1 * Time.deltaTime));

				insideYPos	=	Mathf.Lerp(insideYPos,0.0f,(5 * Time.deltaTime));

				insideZ = Mathf.Lerp(insideZ,0f,(1 * Time.deltaTime));
				
				if(slowRot)
				{
					trans.rotation	=	Quaternion.Lerp (trans.rotation,defRot,(1 * Time.deltaTime));
				}
				else 
				{
					trans.rotation	=	Quaternion.Lerp (trans.rotation,defRot,(5 * Time.deltaTime));
				}	
			}

			if(TombikController.isInside)
			{
				halfYposVal = Mathf.Lerp(halfYposVal,0.5f,(3 * Time.deltaTime));
			}
			else 
			{
				halfYposVal = Mathf.Lerp(halfYposVal,1f,(3 * Time.deltaTime));
			}

			// During a head start the camera slides up to 3 units further back.
			if(TombikController.isHeadStart)
			{
				eagleCoef = Mathf.Lerp(eagleCoef,3f,(1 * Time.deltaTime));;
			}
			else 
			{
				eagleCoef = Mathf.Lerp(eagleCoef,0f,(1 * Time.deltaTime));;
			}

			// followTimeOut holds the camera still for 0.4 s after leaving the main menu, so the camera
			// does not jump straight from the close-up.
			if(followTimeOut <= 0)
			{
				// z = character z - zPos - eagleCoef + insideZ. With the defaults and no offsets,
				// a character at z 100 puts the camera at z 97.
				trans.position	=	new Vector3(currentCharacterTrans.position.x * xFactor + vibrateX,
				                            cameraYPos + yPos - insideYPos,
				                            currentCharacterTrans.position.z - zPos - eagleCoef + insideZ);
			}
			else 
			{
				followTimeOut -= (1 * Time.deltaTime);
			}

			// The head-start follow runs here at frame rate; otherwise FixedUpdate does it. This
			// keeps the two from running in the same state.
			if(currentCharacterTrans && TombikController.isHeadStart)
			{
				if(isFollowYPos)
				{
					cameraYPos = Mathf.Lerp(cameraYPos,currentCharacterTrans.position.y * halfYposVal,(8 * Time.deltaTime));
				}
			}
		}
		else 
		{
			// While the camera animation plays, the RUN branch above is skipped, so the animation
			// alone drives the transform.
			if( ! cameraAnim.isPlaying && GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_READY_TO_RUN)
			{
				cameraAnim.Play();
			}

			if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_MAIN_MENU && !cameraAnim.isPlaying)
			{
				followTimeOut	=	0.4f;
				
				// The main menu is a close-up from the right, above and behind the character, aimed at
				// it.
				trans.position = new Vector3(currentCharacterTrans.position.x + 3.0f,currentCharacterTrans.position.y + 2f,currentCharacterTrans.position.z - 3f); 
				trans.LookAt(currentCharacterTrans.position);
			}
			else if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER)
			{
				// Game over keeps x and y, adds a quarter of the shake and trails the character by
				// zPos plus the goZCoef back-off.
				trans.position	=	new Vector3(trans.position.x + vibrateX * 0.25f,
				                            trans.position.y,
				                            currentCharacterTrans.position.z - zPos + goZCoef);
			}
		}
	}

	void FixedUpdate()
	{
		if(GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN)
		{
			if(currentCharacterTrans && !TombikController.isHeadStart)
			{
				if(isFollowYPos)
				{
					// Uses fixedDeltaTime because this runs at the physics rate.
					cameraYPos = Mathf.Lerp(cameraYPos,currentCharacterTrans.position.y * halfYposVal,(8 * Time.fixedDeltaTime));
				}
			}
		}
	}


	/// <summary>
	/// Does nothing when sound is disabled. Each coin raises the pitch by 0.03, up to 2, and sets
	/// volume to max(0.35, 0.9 - 2*(pitch-1)). After 5 coins the pitch is 1.15 and the volume 0.6;
	/// from pitch 1.275 onward the volume stays at 0.35. Other clips play through this object's
	/// music source.
	/// </summary>
	public void playSoundEffect(int i)
	{
		if(GameData.isSoundEnabled)
		{
			if(i == SOUND_EFFECT_COLLECTCOIN)
			{
				pitchTimeout	=	0f;
				pitchVal = Mathf.Min(2f,pitchVal + 0.03f);
				
				collectCoinSound.pitch = pitchVal;
				collectCoinSound.volume = Mathf.Max(0.35f,0.9f - ((pitchVal - 1f) * 2));
				
				collectCoinSound.PlayOneShot(soundEffects[i]);
			}
			else 
			{
				audio.PlayOneShot(soundEffects[i]);
			}
		}
	}

	/// <summary>
	/// Changes pitchVal only; collectCoinSound keeps its current pitch until the next coin sets it.
	/// </summary>
	public void resetPitch()
	{
		pitchVal = 1f;
	}

	/// <summary>
	/// Needs a character spawned by Update, or currentCharacterTrans is unset.
	/// </summary>
	public Vector3 currentCharacterPos()
	{
		return currentCharacterTrans.position;
	}
}
