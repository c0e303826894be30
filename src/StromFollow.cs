/*
 * Catches the first barrier it touches and drags it along. OnTriggerEnter stores the barrier and
 * turns off its gravity, its collider and this trigger, and LateUpdate then eases it toward this
 * object every frame and spins it about y. With nothing caught, the object deactivates itself once
 * it rises above y 1.5. OnEnable clears the catch so a pooled instance can catch again.
 */
using UnityEngine;

public class StromFollow : MonoBehaviour {
    GameObject catchedObj;
    Transform catchedTrans;
    Transform trans; 

    float rot = 0;

    bool rotate = true; 

	// Use this for initialization
	void Start () {
        trans = transform;
	}

    void OnEnable() {
        rot = 0;
        rotate = true;
        catchedObj = null;
        catchedTrans = null;
        collider.enabled = true;
    }
	
	// Update is called once per frame
	void LateUpdate () {
        if (catchedObj) {
            // Lerp by 5 * deltaTime closes that fraction of the remaining gap each frame, so the
            // barrier trails behind instead of snapping into place.
            catchedTrans.position = Vector3.Lerp(catchedTrans.position, trans.position, 5 * Time.deltaTime);

            if (rotate) {
                // rot is this frame's step rather than a running total, which gives 300 degrees
                // per second.
                rot = 300 * Time.deltaTime; 
                catchedTrans.eulerAngles = new Vector3(catchedTrans.eulerAngles.x, catchedTrans.eulerAngles.y + rot, catchedTrans.eulerAngles.z);
            }
        } else {
            if (transform.position.y > 1.5f) {
                gameObject.SetActive(false);
            }
        }
	}

    void OnTriggerEnter(Collider other) {
        if(!catchedObj) {
            if (other.tag.Equals("barrier")) {
                // istif and the two place collider objects are barrier-tagged but never caught.
                // Disabling this trigger on a catch stops a second barrier from being taken.
                if (!other.name.Equals("istif") && !other.name.Equals("leftPlaceColliderObj") && !other.name.Equals("rightPlaceColliderObj")) {
                    catchedObj = other.gameObject;
                    catchedTrans = catchedObj.transform;
                    
                    collider.enabled = false;

                    if (catchedObj.rigidbody) {
                        catchedObj.rigidbody.useGravity = false;
                    }

                    catchedObj.collider.enabled = false;

                    // barrierRock is carried without spinning.
                    if (catchedObj.name.Equals("barrierRock")) {
                        rotate = false;
                    }
                }
            }
        }
    }
}
