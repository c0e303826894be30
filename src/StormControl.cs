/*
 * A pooled storm that spins faster each frame, rises 5 units per second and widens towards scale
 * 4.5 on x and z, despawning above height 9. OnEnable resets it for reuse, and LateUpdate keeps it
 * 10 units ahead of the player.
 */
using UnityEngine;

public class StormControl : MonoBehaviour {

	public GameObject[] storms;
	private float rot=0;
	void Start () {

	}
	void OnEnable()
	{
		rot=0;
		for(int i=0;i<storms.Length;i++)
		{
			storms[i].SetActive(true);
		}
		transform.localScale = new Vector3 (1,1,1);
	}

	void Update () {

		rot+=10*Time.deltaTime;
		transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y+rot,0);
	     
	    transform.Translate (new Vector3(0,5*Time.deltaTime,0));
		transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(4.5f,1,4.5f),2*Time.deltaTime);
		
		if(transform.position.y>9)
		ObjectPooling.Despawn(gameObject);
	}

	void LateUpdate(){

		transform.position= new Vector3 (TombikController.currentPos.x, transform.position.y, TombikController.currentPos.z + 10);
	}

}
