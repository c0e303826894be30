using UnityEngine;

public class AlertAnimControl : MonoBehaviour {

	Animation anim;

	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		// Restarts the default clip whenever it stops, so the sign keeps looping.
		if (anim.isPlaying == false) {
			anim.Play();
		}
	}
}
