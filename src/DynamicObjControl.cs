using UnityEngine;

public class DynamicObjControl : MonoBehaviour {

	Transform trans;

	public bool isTemp = false;
	float tempCount = 0;

	void Awake() {
		trans = transform;
	}

	void OnEnable() {
		// Gravity is switched on at every enable, whatever state it was left in.
		if (rigidbody) {
			rigidbody.useGravity = true;
		}
	}

	// Update is called once per frame
	void Update () {
		if (isTemp == true) {
			// A preloaded copy stays active for just over 0.25 s, then goes back into the pool.
			tempCount += Time.deltaTime;
			if (tempCount > .25f) {
				isTemp = false;
				tempCount = 0;
				ObjectPooling.Despawn(gameObject);
			}
		}
		// Recycled once more than 10 units behind the runner or beyond 5 units up or down.
		if (trans.position.z < TombikController.currentPos.z - 10 || trans.position.y > 5f || trans.position.y < -5f) {
			ObjectPooling.Despawn(gameObject);
		}
	}

}
