using UnityEngine;

/// <summary>
/// Keeps the shadow under the target in x only; height and depth stay fixed.
/// </summary>
public class ShadowPanelControl : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		transform.position	=	new Vector3(target.position.x,transform.position.y,transform.position.z);

	}
}
