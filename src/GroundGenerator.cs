/*
 * Keeps pooled ground pieces ahead of the player, topping the live count up to 3 each LateUpdate
 * and placing each new piece 99.5 units along z past the last one. The prefab comes from a section
 * index that steps through placesPrefab after a random run of repeats, with side variants mixed
 * into the first two sections. The static count and resetGround flag are shared with other code,
 * and a reset despawns every piece tagged landPrefab and restarts the sequence.
 */
using UnityEngine;

public class GroundGenerator : MonoBehaviour {

	public GameObject[] placesPrefab;
	public GameObject place1v2Prefab;
	public GameObject place1LeftPrefab;
	public GameObject place1RightPrefab;
	public GameObject place2LeftPrefab;
	public GameObject place2RightPrefab;

	int placeIndex;
	int repeatCount;
	int repeatNum;

	public Transform lastGround;
	public float zPosition = 0;

	/// <summary>
	/// Static, so all generators share it; spawning stops at 3 and resumes only when other code
	/// lowers it through setGroundCount.
	/// </summary>
	static private int currentGroundCount = 0;
	
	static public bool resetGround = false;
	int bridgeRand = 0;
	bool isBridgeFirst = false, isBridgeRand = false;
	public static bool IsNeedPreload = false;

	public int getGroundCount() {
		return currentGroundCount;
	}

	public void setGroundCount(int val) {
		currentGroundCount = val;
	}

	// Use this for initialization
	void Start () {
		lastGround = null;
		placeIndex = 0;
		// Integer Random.Range excludes its upper bound, so repeatCount is 2, 3 or 4.
		repeatCount = Random.Range(2,5);
		repeatNum = 0;
	}
	
	// Called once per frame after Update
	void LateUpdate () {
		if (IsNeedPreload) {
			IsNeedPreload = false;
			for(int i = 0; i < placesPrefab.Length; i++) {
				ObjectPooling.Preload(placesPrefab[i], 4);
			}
			ObjectPooling.Preload(place1v2Prefab, 2);
			ObjectPooling.Preload(place1LeftPrefab, 2);
			ObjectPooling.Preload(place1RightPrefab, 2);
			ObjectPooling.Preload(place2LeftPrefab, 2);
			ObjectPooling.Preload(place2RightPrefab, 2);
		}
		//ground is resetting, do not generate another ground in this frame
		bool resettingIsDone = false;
		// A reset uses up the frame; on the next LateUpdate lastGround is null, so the first piece
		// lands at z 0.
		if (resetGround) {
			resettingIsDone = true;
			lastGround = null;
			GameObject[] callLandsToDespawn = GameObject.FindGameObjectsWithTag("landPrefab");
			foreach (GameObject dspw in callLandsToDespawn) {
				ObjectPooling.Despawn(dspw);
			}
			//game is restarting
			zPosition = 0;
			placeIndex = 0;
			currentGroundCount = 0;
			repeatCount = Random.Range(2, 5);
			repeatNum = 0;
			resetGround = false;
		}

		if (!resettingIsDone) {
			while (currentGroundCount < 3) {
				//update zpos value depending on last ground z position
				if (lastGround && !resettingIsDone) {
					zPosition = lastGround.position.z + 99.5f;
				}
				GameObject ground;
				if(placeIndex == 0) { //normal
					isBridgeRand = false;
					isBridgeFirst = true;
					//not spawned on the first repeat, and only at random
					if(repeatNum >= 1 && Random.Range(0, 2) == 0 && GameData.isHelpFinished && (!TombikController.isHeadStart)) {
						int helpRand = Random.Range(0, 3);
						switch(helpRand) {
						case 0:
							ground = ObjectPooling.Spawn(place1LeftPrefab, new Vector3(0,0,zPosition), Quaternion.identity);
							break;
						case 1:
							ground = ObjectPooling.Spawn(place1RightPrefab, new Vector3(0,0,zPosition), Quaternion.identity);
							break;
						case 2:
							ground = ObjectPooling.Spawn(place1v2Prefab, new Vector3(0,0,zPosition), Quaternion.identity);
							break;
						default:
							ground = ObjectPooling.Spawn(place1LeftPrefab, new Vector3(0,0,zPosition), Quaternion.identity);
							break;
						}
					} else {
						ground = ObjectPooling.Spawn(placesPrefab[placeIndex], new Vector3(0,0,zPosition), Quaternion.identity);
					}
				} else if(placeIndex == 1) { //bridge
					// The section opens with bridgeRand 3 (plain piece), then flips between 3 and
					// a random 0 or 1 on each piece, giving plain, side, plain, side; the other
					// sections set isBridgeFirst again for the next bridge.
					if (isBridgeFirst) {
						bridgeRand = 3;
						isBridgeRand = true;
						isBridgeFirst = false;
					} else if (isBridgeRand) {
						if (bridgeRand == 3) {
							bridgeRand = Random.Range(0, 2);
						} else {
							bridgeRand = 3;
						}
					}
					switch(bridgeRand) {
					case 0:
						ground = ObjectPooling.Spawn(place2LeftPrefab, new Vector3(0,0,zPosition), Quaternion.identity);
						break;
					case 1:
						ground = ObjectPooling.Spawn(place2RightPrefab, new Vector3(0,0,zPosition), Quaternion.identity);
						break;
					default:
						ground = ObjectPooling.Spawn(placesPrefab[placeIndex], new Vector3(0,0,zPosition), Quaternion.identity);
						break;
					}
				} else { //rest modes
					isBridgeFirst = true;
					isBridgeRand = false;
					ground = ObjectPooling.Spawn(placesPrefab[placeIndex], new Vector3(0,0,zPosition), Quaternion.identity);
				}
				lastGround = ground.transform;
				currentGroundCount++;
				// repeatNum only grows once the tutorial is finished, so until then the first
				// section repeats. With repeatCount 2 a section yields three pieces: repeatNum 0,
				// then 1, and at 2 it moves on.
				if(repeatNum >= repeatCount) {
					placeIndex++;
					repeatNum = 0;
					repeatCount = Random.Range(2,5);
				} else if(GameData.isHelpFinished) {
					repeatNum++;
				}
				if(placeIndex >= placesPrefab.Length) {
					placeIndex = 0;
				}
			}
		}
	}
}
