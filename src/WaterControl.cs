using UnityEngine;

public class WaterControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		elapsed+=Time.deltaTime;
		// Destroyed outright after 5 seconds instead of being returned to the pool.
		if(elapsed>5)
		{
			DestroyObject(gameObject);
		}
	}

	private float elapsed=0;
}
