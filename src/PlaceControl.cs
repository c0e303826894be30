/*
 * A pooled ground piece: during a run it returns itself to the pool once it is more than 90 units
 * behind the player on z, lowering the generator's ground count. A preloaded copy despawns after
 * 0.25 s without changing that count.
 */
using UnityEngine;

public class PlaceControl : MonoBehaviour {

 
	private GroundGenerator groundGenerator;

    
	private Transform trans;

	public bool isTempPlace=false;
    private float tempCount=0;

	void Awake () {
		trans=transform;
	}
	
	void Start () {
		GameObject camera=GameObject.Find("Main Camera");
		groundGenerator=camera.GetComponent<GroundGenerator>() ;
	}
	
	void FixedUpdate () {

		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_RUN)
		{
			if(trans.position.z<TombikController.currentPos.z-90)
			{
				groundGenerator.setGroundCount(groundGenerator.getGroundCount()-1);
				ObjectPooling.Despawn(gameObject);
			}
		}

		if(isTempPlace)
		{
			tempCount+=Time.fixedDeltaTime;
			if(tempCount>.25f)
			{
				isTempPlace=false;
				tempCount=0;
				ObjectPooling.Despawn(gameObject);
			}
		}
	}

}
