/*
 * Moves the object at a fixed 15 units/s along -z while running and within 70 units ahead of
 * TombikController.currentPos, otherwise holding its z speed at 0. Update sways it about the
 * forward axis while it moves faster than 5.
 */
using UnityEngine;

public class Varil2Control : MonoBehaviour {
    private float rotVal;
    private Transform trans;

	// Use this for initialization
    void Awake()
    {
        trans = transform;
    }
	
    void Start () {
	
	}

    void FixedUpdate()
    {
        if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN && (trans.position.z - TombikController.currentPos.z) < 70) {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, -15);
        } else {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
        }
    }

    void Update() {
        rotVal += Time.deltaTime;
        if (Mathf.Abs(rigidbody.velocity.z) > 5) {
            trans.RotateAround(Vector3.forward, Mathf.Sin(rotVal * 8) * 0.15f * Time.deltaTime);
        }
    }
}
