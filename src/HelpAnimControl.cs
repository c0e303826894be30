using UnityEngine;

/// <summary>
/// Restarts the attached Animation whenever it stops, so a hint plays on loop.
/// </summary>
public class HelpAnimControl : MonoBehaviour {

	Animation anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!anim.isPlaying) {
			anim.Play();
		}
	}
}
