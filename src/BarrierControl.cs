using UnityEngine;

public class BarrierControl : MonoBehaviour {

	
	public GameObject creditBox5small;
	// Use this for initialization
	void Start () {

		// Half the barriers get a small credit box, placed 2.5 units up above the barrier.
		if(Random.Range(0,2)==0 && creditBox5small)
		{

			Instantiate(creditBox5small, new Vector3(transform.position.x,2.5f,transform.position.z), Quaternion.identity);

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
