using UnityEngine;

public class WheelRotation : MonoBehaviour {
    private Transform trans;

	// Use this for initialization
    void Awake()
    {
        trans = transform;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 10 degrees per second about its local left axis, independent of speed.
        trans.RotateAroundLocal(Vector3.left, 10 * Time.deltaTime);
	}
}
