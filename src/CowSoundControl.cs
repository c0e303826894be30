/*
 * Plays cowSound at most once per object, with a 1 in 3 chance, once TombikController.currentPos
 * comes within 10 to 15 units behind it.
 */
using UnityEngine;

public class CowSoundControl : MonoBehaviour {
    public AudioSource cowSound;

    private bool isPlayed;
    private int distance = 10;
	
	// Use this for initialization
	void Start () {
        distance = Random.Range(10, 16);
	}
	
	// Update is called once per frame
	void Update () {
        if (GameData.isSoundEnabled) {
            // While sound is off, isPlayed stays false, so the roll still happens later if sound
            // comes back on.
            if ((transform.position.z - TombikController.currentPos.z) < distance) {
                if (!isPlayed) {
                    isPlayed = true;
                    if (Random.Range(0, 3) == 0) {
                        cowSound.Play();
                    }
                }
            }
        }
	}
}
