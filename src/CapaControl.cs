/*
 * Resets the object to the pose it had at startup each time it is enabled. Once dikel is called,
 * it tips the object over and keeps its z pinned half a unit past TombikController.currentPos.z.
 */
using UnityEngine;

public class CapaControl : MonoBehaviour {

	bool isDik;
	Vector3 initPos;
	Vector3 initRot;
	// Use this for initialization
	void Awake () {
		// Awake runs before the first OnEnable, so every re-enable restores this first pose; the
		// rotation is kept in world space.
		initPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);		
		initRot = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
	}
	
	void OnEnable() {
		isDik = false;
		if (collider) {
			collider.enabled = true;
		}
		transform.localPosition = new Vector3(initPos.x, initPos.y, initPos.z);
		transform.eulerAngles = new Vector3(initRot.x, initRot.y, initRot.z);
	}

	// Update is called once per frame
	void Update () {
		if (isDik == true) {
			transform.position = new Vector3(transform.position.x, transform.position.y, TombikController.currentPos.z + .5f);
		}
	}

	public void dikel() {
		// isDik makes repeat calls do nothing until OnEnable clears it again.
		if (isDik == false) {
			isDik = true;
			transform.Rotate(Vector3.left, -90);
			transform.Translate(0, 0, 0.2f);
		}
	}
}
