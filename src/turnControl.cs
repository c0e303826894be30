using UnityEngine;

/// <summary>
/// Spins its object about the local forward axis at a rate that does not depend on frame rate.
/// </summary>
public class turnControl : MonoBehaviour
{
	void Start ()
	{

	}
	void Update ()
	{
		transform.RotateAroundLocal(Vector3.forward,-1*Time.deltaTime);
	}
}
