/*
 * Records the starting local position and world rotation in Awake, then puts them back and
 * re-enables the collider every time the object is enabled again.
 */
using UnityEngine;

public class DynamicSubObjControl : MonoBehaviour {

	Vector3 initPos;
	Vector3 initRot;

	// Use this for initialization
	void Awake () {
		initPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);		
		initRot = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
	}

	void OnEnable() {
		if (collider) {
			collider.enabled = true;
		}
		transform.localPosition = new Vector3(initPos.x, initPos.y, initPos.z);
		transform.eulerAngles = new Vector3(initRot.x, initRot.y, initRot.z);
	}
}
