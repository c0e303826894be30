/*
 * Moves the object along -z at moveVal while running and within 70 units ahead of
 * TombikController.currentPos; otherwise its z speed is held at 0. A barrier found below a point
 * behind the object brings it to a stop, and Update sways it while its z speed is above 5.
 */
using UnityEngine;

public class CartControl : MonoBehaviour {
    private float rotVal;
    private Transform trans;

    private bool isMove = true;
    private float moveVal = 15;

	// Use this for initialization
    void Awake()
    {
        trans = transform;
    }

    /// <summary>
    /// Restores the moving state each time a pooled instance is enabled again.
    /// </summary>
    void OnEnable() {
        rotVal = 0;
        isMove = true;
        moveVal = 15;
    }

	void Start () {
	
	}
	
	// Update is called once per frames
    void FixedUpdate() {
        Debug.DrawRay(trans.position + Vector3.back * 10 + Vector3.up * 4, Vector3.down * 1.5f, Color.red);
        // Casts down from 10 units back and 4 up. This Raycast overload has no length limit, so
        // any barrier-tagged collider below that point stops the object.
        Ray ray = new Ray(trans.position + Vector3.back * 10 + Vector3.up * 4, Vector3.down * 1.5f);
        RaycastHit hit;
        if (Physics.Raycast(ray,out hit)) {
            if (hit.transform.tag.Equals("barrier")) {
                isMove = false;
            }
        }

        if (!isMove) {
            // Slows by 50 units per second each second; at a 0.02 s step the speed falls from 15
            // to 0 in about 15 steps.
            if (moveVal > 0) {
                moveVal -= 50 * Time.fixedDeltaTime;
                if (Mathf.Abs(moveVal) < 0.1f) {
                    moveVal = 0;
                }
            }
        }

        if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN && (trans.position.z - TombikController.currentPos.z) < 70) {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, -moveVal);
        } else {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
        }
    }

    void Update() {
        rotVal += Time.deltaTime;
        if (Mathf.Abs(rigidbody.velocity.z) > 5) {
           trans.RotateAroundLocal(Vector3.forward, Mathf.Sin(rotVal * 18) * 0.3f * Time.deltaTime);
        }
    }
}
