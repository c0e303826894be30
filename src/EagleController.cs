/*
 * Moves an eagle that comes down onto TombikController.currentPos, rides along with it, then
 * climbs away, with its phase kept in a static state other code can read or set. Update publishes
 * currentPos and feeds the animator. LateUpdate then places the eagle for the current state.
 */
using UnityEngine;

public class EagleController :  MonoBehaviour {

	public static int EAGLE_CURRENT_STATE = EAGLE_STATE_FINISH;
	public const int EAGLE_STATE_DESCENT = 0;
	public const int EAGLE_STATE_CATCH = 1;
	public const int EAGLE_STATE_FINISH = 2;
	
	public static float horizontalSpeed = 0;
	public static Vector3 currentPos = new Vector3(0f, 10f, 0);
	float horizontalSpeedSmooth;
	Animator anim;
	// Use this for initialization
	void Start () 
	{
		EAGLE_CURRENT_STATE = EAGLE_STATE_DESCENT;
		anim = GetComponent<Animator>();
		transform.position = new Vector3(0, 10f, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentPos = transform.position;
		// A factor of 5 × deltaTime closes about 1/12 of the gap to horizontalSpeed per frame at
		// 60 fps.
		horizontalSpeedSmooth = Mathf.Lerp(horizontalSpeedSmooth, horizontalSpeed, 5f*Time.deltaTime);
		anim.SetBool("isHorizontalSpeed", true);
		anim.SetFloat("horizontalSpeed", horizontalSpeedSmooth);		
	}

	void LateUpdate() 
	{
		Vector3 target = TombikController.currentPos;
		switch(EAGLE_CURRENT_STATE) 
		{
		case EAGLE_STATE_DESCENT :
			anim.SetFloat("verticalSpeed", -1f);
			// Each frame newY closes 2 × deltaTime of the gap, which
			// is about 1/30 at 60 fps.
			float newY = Mathf.Lerp(transform.position.y, target.y, 2f*Time.deltaTime);				
			transform.position = new Vector3(target.x, newY, target.z);
			// Within one unit vertically it switches to CATCH and sets
			// TombikController.isHeadStart.
			if (Mathf.Abs(newY - target.y) < 1f)
			{
				EAGLE_CURRENT_STATE = EAGLE_STATE_CATCH;
				TombikController.isHeadStart = true;
			}
			break;
		case EAGLE_STATE_CATCH :
			anim.SetFloat("verticalSpeed", 1f);
			anim.speed = 2f;
			float height = 0.95f;
			// Every listed character gets 1.1; any other keeps 0.95.
			switch(GameLogic.CURRENT_CHARACTER)
			{
				case GameLogic.CHARACTER_MAIN: height = 1.1f; break;
				case GameLogic.CHARACTER_FOX: height = 1.1f; break;
				case GameLogic.CHARACTER_GIRL: height = 1.1f; break;
				case GameLogic.CHARACTER_ZENCI: height = 1.1f; break;
			}
			transform.position = new Vector3(target.x, target.y + height, target.z);	
			// Above 1.5 units the doubled animation speed goes back to normal.
			if(target.y > 1.5f)
			{				
				anim.speed = 1f;
			}		
			break;
		case EAGLE_STATE_FINISH :
			newY = Mathf.Lerp(transform.position.y, 20f, 3f*Time.deltaTime);				
			transform.position = new Vector3(target.x, newY, target.z);
			// The lerp only approaches 20, so the check uses 19.9.
			if (newY >= 19.9f)
			{
				DestroyObject(gameObject);
			}
			break;
		}
	}
}
