/*
 * Fills a friend's board from GameData.friendList once the picture download is done. As the camera
 * nears, it bends the score text along a curve, and it destroys the board once the camera has
 * passed.
 */
using UnityEngine;

public class FriendBoard : MonoBehaviour {

	public int friendIndex = -1;
	public EasyFontTextMesh friendScoreText;
	public GameObject picPlane;
	public Transform scoreTextHolder;

	bool isInit = false;

	Vector3 holderPos;
	Vector3 curved;
	// Use this for initialization
	void Start () {
		holderPos = new Vector3(scoreTextHolder.position.x, scoreTextHolder.position.y, scoreTextHolder.position.z);
		curved = new Vector3(8.5f, -7,  0);
	}
	
	// Update is called once per frame
	void Update () {
		if (friendIndex > -1) {
			// isInit makes the text and texture apply only once.
			if (isInit == false) {
				if (GameData.friendList[friendIndex].picWWW.isDone == true) {
					isInit = true;
					friendScoreText.Text = GameData.friendList[friendIndex].score;
					picPlane.renderer.material.mainTexture = GameData.friendList[friendIndex].picWWW.texture;
				}
			}
		}
		// For example, 50 units ahead gives percent 0.5 and an offset of 0.25 × (8.5, -7, 0),
		// which is (2.125, -1.75, 0).
		float percent = (scoreTextHolder.position.z - CameraControl.currentPosition.z) / 100f;
		scoreTextHolder.position = holderPos + curved * percent * percent;
		if (percent < 0) {
			DestroyObject(gameObject);
		}
	}
}
