using UnityEngine;

public class CowController :  MonoBehaviour {

	Animator anim;

	// Use this for initialization
	void Start () 
	{
		anim = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(anim.enabled == false)
		{
			// Wakes once the cow is less than 20 units ahead of the runner, or anywhere behind it.
			if(transform.position.z - TombikController.currentPos.z < 20f)
				anim.enabled = true;
		}
	}
}
