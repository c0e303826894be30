/*
 * Moves like Varil2Control, with a jump added. In OnEnable there is a one in three chance that the
 * object becomes a jumper, which is launched upward at 7 units/s and relaunched at that speed on
 * every collision.
 */
using UnityEngine;

public class varilControl : MonoBehaviour {
    private float rotVal;
    public bool isJumper;
    private Transform trans;

	// Use this for initialization
    void Awake()
    {
        trans = transform;
    }

	void Start () {
	
	}

    void OnEnable() {
        rotVal = 0;
        // isJumper is rerolled on every enable, so a value set in the inspector does not carry
        // over.
        isJumper = false;

        if (Random.Range(0, 3) == 0) {
            isJumper = true;

            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 7, rigidbody.velocity.z);
        }
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // Only the z velocity is overridden, so the jump's y speed and gravity still act.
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

    void OnCollisionEnter(Collision coll) {
        // Setting the vertical speed back to 7 on every hit, including landings, keeps a jumper
        // bouncing.
        if (isJumper) {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 7, rigidbody.velocity.z);
        }
    }
}
