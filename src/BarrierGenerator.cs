/*
 * Spawns rows of barriers, credits and pickups ahead of the camera during a run. While running
 * after the tutorial, Update keeps the generator marginVal units ahead of the camera and calls
 * generateBarrier every frame. Once the generator has moved past the row gap, generateBarrier
 * raycasts down to find the surface's name and fills the lanes at x = -2, 0 and 2 in turn with
 * barriers or credits. Lane state carries from row to row through xAxis, lineFill, istifLine,
 * creditAvailLines and placeChangeInterval. The static wideAreaCount is also read by
 * SinCreditGenerator.
 */
using UnityEngine;

public class BarrierGenerator : MonoBehaviour {
    /// <summary>
    /// Per-surface prefab lists. In the place1 and place5 lists, index 4 is spawned directly for a
    /// movable lane, index 5 drives the istifLine marking and index 0 is the fallback for filtered
    /// picks, so those lists need at least five entries. place4 needs entries 0 to 2.
    /// </summary>
    public GameObject[] barrierPrefabsPlace1;
    public GameObject[] barrierPrefabsPlace2;
    public GameObject[] barrierPrefabsPlace2v2;
    public GameObject[] barrierPrefabsPlace3;
    public GameObject[] barrierPrefabsPlace4;
    public GameObject[] barrierPrefabsPlace5;
    /// <summary>
    /// Credit box made with Instantiate rather than the pool, in generateCredit.
    /// </summary>
    public GameObject creditBox5small;

    /// <summary>
    /// Pickup prefabs spawned from the pool by generateCredit's bonus roll, which happens at most
    /// once per 10 seconds of running.
    /// </summary>
    public GameObject zipzip;
    public GameObject magnetic;
    public GameObject x2;
    public GameObject health;
    public GameObject headStart;

    /// <summary>
    /// Base z distance between rows. The real gap adds exInterval, plus 30 during head start, so
    /// the default 15 becomes 45.
    /// </summary>
    public float interval = 15f;
    private Transform cam;
    /// <summary>
    /// exInterval is the extra gap after a wide row, bonusTimeCount counts running seconds since
    /// the last bonus roll, and lastPosZ is the z of the last placed row.
    /// </summary>
    private float exInterval, bonusTimeCount, lastPosZ;
    /// <summary>
    /// Barrier counts for lanes -1, 0 and 1 at indices 0, 1 and 2. They are cleared when every lane
    /// has one or when a movable lane is handed out.
    /// </summary>
    private float[] lineFill;
    /// <summary>
    /// Per-lane flag set when an istif prefab went into that lane, so the next different pick there
    /// is dropped instead of spawned.
    /// </summary>
    private bool[] istifLine;
    /// <summary>
    /// Distance the generator stays ahead of the camera. It is static and Update sets it per game
    /// state.
    /// </summary>
    public static float marginVal = 25f;

    private string placeName = string.Empty;
    private string oldPlaceName = string.Empty;
    /// <summary>
    /// Rows left before barriers may spawn on the current surface. A new bridge-type name sets it
    /// to 2 and any other new name to 1, and each later row with the same name lowers it by one,
    /// down to 0.
    /// </summary>
    private int placeChangeInterval;

    /// <summary>
    /// Which lanes (-1, 0, 1) may take a credit. The barrier branches set it for the current
    /// surface, and because barrier slots come first in a row, generateCredit reads this row's
    /// values.
    /// </summary>
    private bool[] creditAvailLines = {true,true,true};

    /// <summary>
    /// Rows still to be placed with a widened gap. It is set to 3 every 20 s of running.
    /// </summary>
    public static int wideAreaCount;
    private float wideAreaTimeout;
    /// <summary>
    /// Current lane, -1, 0 or 1, so x = 2 * xAxis. The slot loop advances it and wraps 1 back to
    /// -1.
    /// </summary>
    private int xAxis;

    /// <summary>
    /// Set elsewhere to ask for one pooled instance of every barrier prefab. The next Update clears
    /// it, so the preload runs once per request.
    /// </summary>
    public static bool IsNeedPreload = false;

    /// <summary>
    /// Per-row copies of TombikController.isHeadStart. The credit copy turns off earlier, at 70% of
    /// the head start length.
    /// </summary>
    private bool isHeadStart, isHeadStartForCredit;

    // Use this for initialization
    void Start () {
        cam = GameObject.Find("Main Camera").transform;
        lastPosZ = transform.position.z;
        lineFill = new float[3];
        istifLine = new bool[3];
    }
	
	// Update is called once per frame
	void Update () {
        if (IsNeedPreload) {
            IsNeedPreload = false;

            for (int i = 0; i < barrierPrefabsPlace1.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace1[i], 1);
            }

            for (int i = 0; i < barrierPrefabsPlace2.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace2[i], 1);
            }

            for (int i = 0; i < barrierPrefabsPlace2v2.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace2v2[i], 1);
            }
            for (int i = 0; i < barrierPrefabsPlace3.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace3[i], 1);
            }
            for (int i = 0; i < barrierPrefabsPlace4.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace4[i], 1);
            }

            for (int i = 0; i < barrierPrefabsPlace5.Length; i++) {
                ObjectPooling.Preload(barrierPrefabsPlace5[i], 1);
            }
        }

        // The generator only moves and spawns while running after the tutorial, but in the
        // game-over and use-health states marginVal keeps ramping.
        if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER || GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_USEHEALTH_MENU) {
            // Until the tutorial is done, marginVal is pinned to 40 every frame, so after the
            // increment below it stays at 41.
            if (!GameData.isHelpFinished) {
                marginVal = 40;
            }

            // Raises the lead by one unit per frame, so from a reset of 40 it reaches 150 after
            // 110 frames.
            if (marginVal < 150f) {
                marginVal += 1;
            }

            if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN && GameData.isHelpFinished) {
                // Both timers only advance while running after the tutorial, so menus don't count
                // toward wide rows or bonus rolls.
                wideAreaTimeout += Time.deltaTime  ;
                bonusTimeCount += Time.deltaTime;

                // Every 20 s of play three wide rows follow; the timer only runs in GAME_STATE_RUN
                // after the tutorial.
                if (wideAreaTimeout >= 20) {
                    wideAreaCount = 3;
                    wideAreaTimeout = 0;
                }
                
                // Locks the generator to x 0 and marginVal ahead of the camera before checking
                // whether a new row is due.
                transform.position = new Vector3(0, transform.position.y, cam.position.z + marginVal);
                generateBarrier();
            }
        } else if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_MAIN_MENU) {
            // Menus reset the lead so the next run starts close: 15 from the main menu, 40 after
            // game over.
            marginVal = 15;
        } else if (GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_GAMEOVER_MENU) {
            marginVal = 40;
        }
	}

    /// <summary>
    /// Places one row whenever the generator is more than the row gap past lastPosZ. It sets the
    /// head start flags, picks the row's start lane and updates placeChangeInterval from the
    /// surface below. It then walks genBarrierCount slots: the first barrierCount slots try a
    /// barrier for that surface and count it in lineFill, and the rest call generateCredit.
    /// </summary>
    private void generateBarrier() {
        isHeadStart = TombikController.isHeadStart;
        isHeadStartForCredit = TombikController.isHeadStart;
        // Head start stops affecting spacing once the count passes headStartTimeout + 2 *
        // UpdateValHeadStart. With a timeout of 10 and a value of 5 that is 20, and the credit
        // flag turns off at 14.
        if (TombikController.headStartTimeCount > TombikController.headStartTimeout + GameData.UpdateValHeadStart*2) {
            isHeadStart = false;
        }

        if (TombikController.headStartTimeCount > (TombikController.headStartTimeout + GameData.UpdateValHeadStart * 2) * 0.7f) {
            isHeadStartForCredit = false;
        }

        float exIntervalHeadStart = 0;
        if (isHeadStart) {
            exIntervalHeadStart = 30f;
        }

        // The gap is interval, widened by exInterval after wide rows and by 30 during head start.
        // With interval 15 and exInterval 5, a row needs more than 20 units.
        float rowGap = interval + exInterval + exIntervalHeadStart;
        if (transform.position.z - lastPosZ > rowGap && GameLogic.CURRENT_GAME_STATE == GameLogic.GAME_STATE_RUN) {
            // rowGap was already taken above, so the exInterval set here only widens the gap to
            // the next row. With forwardCoef 20 and baseForwardCoef 15 that gap grows by 5, and it
            // never drops below 0.
            if (wideAreaCount > 0) {
                exInterval = Mathf.Max(0,(TombikController.forwardCoef - TombikController.baseForwardCoef) * 1);
                wideAreaCount--;
            } else {
                exInterval = 0;
            }

            // Casts from one unit above the generator straight down to learn which surface the row
            // sits on. With no hit, lastPosZ stays put and the row is retried next frame.
            Ray ray = new Ray(transform.position + Vector3.up, Vector3.down);
            RaycastHit hit;

            if (Physics.Raycast(ray,out hit)) {
                lastPosZ = transform.position.z;

                // Int Random.Range excludes its top bound, so each row gets 1 or 2 barriers and
                // the rest of the three slots go to credits.
                int barrierCount = Random.Range(1,3);
                int genBarrierCount = 3;

                // During head start the row is a single credit slot with no barriers and every
                // lane open.
                if (isHeadStart) {
                    barrierCount = 0;
                    genBarrierCount = 1;

                    creditAvailLines[0] = true;
                    creditAvailLines[1] = true;
                    creditAvailLines[2] = true;
                }

                // Picks a new start lane, -1, 0 or 1, and compares it with the lane the previous
                // row's loop left in xAxis. During credit head start, a jump straight between -1
                // and 1 becomes the centre lane instead.
                int newXAxis = Random.Range(0, 3) - 1;
                if (Mathf.Abs(newXAxis - xAxis) > 1 && isHeadStartForCredit) {
                    xAxis = 0;
                } else {
                    xAxis = newXAxis;
                }

                // Counts index 1 or 2 picks, and place4's index 0 spawns, within this row only; it
                // restarts at 0 each row.
                int norCount = 0;
                placeName = hit.transform.name;
                // A new surface name blocks barriers for a while. A bridge-type name blocks this
                // row and the next (2, then 1), and any other name blocks only this row; repeated
                // names count down to 0.
                if (!placeName.Equals(oldPlaceName)) {
                    if (placeName.Equals("bridge") || placeName.Equals("bridgeLeft") || placeName.Equals("bridgeRight")
                       || hit.transform.name.Equals("bridgeSeaLeft") || hit.transform.name.Equals("bridgeSeaRight")) {
                        placeChangeInterval = 2;
                    } else {
                        placeChangeInterval = 1;
                    }
                    oldPlaceName = placeName;
                } else {
                    placeChangeInterval = Mathf.Max(0, placeChangeInterval - 1);
                }
                
                // Slots fill consecutive lanes from the start lane, wrapping after lane 1. For
                // example, with xAxis 1 and two barriers, barriers go to lanes 1 and -1 and the
                // credit goes to lane 0.
                for (int i = 0; i < genBarrierCount; i++) {
                    if (i < barrierCount) {
                        // Called for every barrier slot on any surface, so a found lane clears
                        // lineFill even where the branch ignores it. A result of -2 means no
                        // movable lane.
                        float movableLine = getLineForMovableBarrier();

                        // Open ground: all lanes take credits. Beyond distance 500, a movable lane
                        // gets prefab 4; otherwise a random prefab goes into the current lane.
                        if (hit.transform.name.Equals("place1")) {
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = true;
                            if ( placeChangeInterval == 0) {
                                if (movableLine > -2 && GameLogic.currentDistance > 500) {
                                    ObjectPooling.Spawn(barrierPrefabsPlace1[4], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                } else {
                                    int randIndex = Random.Range(0, barrierPrefabsPlace1.Length);
                                    // Picking index 5 marks the lane. Any other pick in a marked
                                    // lane clears the mark and spawns nothing in this slot.
                                    bool isIstifBreaked = false;
                                    if (randIndex == 5) {
                                        istifLine[xAxis + 1] = true;
                                    } else {
                                        if (istifLine[xAxis + 1]) {
                                            istifLine[xAxis + 1] = false;
                                            isIstifBreaked = true;
                                        }
                                    }

                                    if (!isIstifBreaked) {
                                        if (randIndex == 1 || randIndex == 2) {
                                            norCount++;
                                            if (norCount > 2) {
                                                randIndex = 0;
                                            }
                                        }
                                        // Index 4 only comes from the movable-lane branch, so a
                                        // random pick of it becomes index 0.
                                        if (randIndex == 4) {
                                            randIndex = 0;
                                        }

                                        ObjectPooling.Spawn(barrierPrefabsPlace1[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                    }
                                }
                            }
                        } else if (hit.transform.name.Equals("place1Left")) {
                            // Left-side surface: lane 1 gets no credits, and barriers of either
                            // kind go only into lanes -1 and 0. A second index 1 or 2 pick in the
                            // row becomes index 0.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = false;
                            if (placeChangeInterval == 0) {
                                if (movableLine > -2 && GameLogic.currentDistance > 500) {
                                    if (movableLine < 1) {
                                        ObjectPooling.Spawn(barrierPrefabsPlace1[4], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                    }
                                } else {
                                    int randIndex = Random.Range(0, barrierPrefabsPlace1.Length);

                                    bool isIstifBreaked = false;
                                    if (randIndex == 5) {
                                        istifLine[xAxis + 1] = true;
                                    } else {
                                        if (istifLine[xAxis + 1]) {
                                            istifLine[xAxis + 1] = false;
                                            isIstifBreaked = true;
                                        }
                                    }


                                    if (!isIstifBreaked) {
                                        if (randIndex == 1 || randIndex == 2) {
                                            norCount++;
                                            if (norCount > 1) {
                                                randIndex = 0;
                                            }
                                        }
                                        if (randIndex == 4) {
                                            randIndex = 0;
                                        }
                                        if (xAxis < 1) {
                                            ObjectPooling.Spawn(barrierPrefabsPlace1[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                        }
                                    }
                                }
                            }
                        } else if (hit.transform.name.Equals("place1Right")) {
                            // Mirror of the left case: lane -1 is closed to credits and barriers,
                            // and a second index 1 or 2 pick in the row becomes index 0.
                            creditAvailLines[0] = false;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = true;

                            if (placeChangeInterval == 0) {
                                if (movableLine > -2 && GameLogic.currentDistance > 500) {
                                    if (movableLine > -1) {
                                        ObjectPooling.Spawn(barrierPrefabsPlace1[4], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                    }
                                } else {
                                    int randIndex = Random.Range(0, barrierPrefabsPlace1.Length);
                                    bool isIstifBreaked = false;
                                    if (randIndex == 5) {
                                        istifLine[xAxis + 1] = true;
                                    } else {
                                        if (istifLine[xAxis + 1]) {
                                            istifLine[xAxis + 1] = false;
                                            isIstifBreaked = true;
                                        }
                                    }

                                    if (!isIstifBreaked) {
                                        if (randIndex == 1 || randIndex == 2) {
                                            norCount++;
                                            if (norCount > 1) {
                                                randIndex = 0;
                                            }
                                        }
                                        if (randIndex == 4) {
                                            randIndex = 0;
                                        }
                                        if (xAxis > -1) {
                                            ObjectPooling.Spawn(barrierPrefabsPlace1[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                        }
                                    }
                                }
                            }
                        } else if (hit.transform.name.Equals("place5")) {
                            // Same rules as open place1 ground, but drawn from the place5 list,
                            // including its prefab 4 for a movable lane.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = true;

                            if (placeChangeInterval == 0) {
                                if (movableLine > -2 && GameLogic.currentDistance > 500) {
                                    ObjectPooling.Spawn(barrierPrefabsPlace5[4], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                } else {
                                    int randIndex = Random.Range(0, barrierPrefabsPlace5.Length);
                                    bool isIstifBreaked = false;
                                    if (randIndex == 5) {
                                        istifLine[xAxis + 1] = true;
                                    } else {
                                        if (istifLine[xAxis + 1]) {
                                            istifLine[xAxis + 1] = false;
                                            isIstifBreaked = true;
                                        }
                                    }

                                    if (!isIstifBreaked) {
                                        if (randIndex == 1 || randIndex == 2) {
                                            norCount++;
                                            if (norCount > 2) {
                                                randIndex = 0;
                                            }
                                        }
                                        if (randIndex == 4) {
                                            randIndex = 0;
                                        }

                                        ObjectPooling.Spawn(barrierPrefabsPlace5[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                    }
                                }
                            }
                        } else if (hit.transform.name.Equals("place1v2")) {
                            // Centre lane is closed to credits and barriers. Random picks of 1, 2,
                            // 4 or 5 become index 0, and istifLine is left untouched.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = false;
                            creditAvailLines[2] = true;

                            if (placeChangeInterval == 0) {
                                if (movableLine > -2 && GameLogic.currentDistance > 500) {
                                    if (movableLine != 0) {
                                        ObjectPooling.Spawn(barrierPrefabsPlace1[4], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                    }
                                } else {
                                    int randIndex = Random.Range(0, barrierPrefabsPlace1.Length);
                                    if (randIndex == 1 || randIndex == 2 || randIndex == 5 || randIndex == 4) {
                                        randIndex = 0;
                                    }

                                    if (xAxis != 0) {
                                        ObjectPooling.Spawn(barrierPrefabsPlace1[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                    }
                                }
                            }
                        } else if (hit.transform.name.Equals("bridge")) {
                            // Credits go only in the centre lane. Once placeChangeInterval is 0, a
                            // random place2 prefab goes into the current lane.
                            creditAvailLines[0] = false;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = false;

                            int randIndex = Random.Range(0, barrierPrefabsPlace2.Length);
                            if (placeChangeInterval == 0) {
                                ObjectPooling.Spawn(barrierPrefabsPlace2[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                            }
                        } else if (hit.transform.name.Equals("bridgeLeft") || hit.transform.name.Equals("bridgeSeaLeft")) {
                            // Only lane -1 takes credits or a place2v2 barrier; slots in other
                            // lanes spawn nothing.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = false;
                            creditAvailLines[2] = false;
                            int randIndex = Random.Range(0, barrierPrefabsPlace2v2.Length);
                            if (placeChangeInterval == 0 && xAxis == -1) {
                                ObjectPooling.Spawn(barrierPrefabsPlace2v2[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                            }
                        } else if (hit.transform.name.Equals("bridgeRight") || hit.transform.name.Equals("bridgeSeaRight")) {
                            // Only lane 1 takes credits or a place2v2 barrier.
                            creditAvailLines[0] = false;
                            creditAvailLines[1] = false;
                            creditAvailLines[2] = true;

                            int randIndex = Random.Range(0, barrierPrefabsPlace2v2.Length);
                            if (placeChangeInterval == 0 && xAxis == 1) {
                                ObjectPooling.Spawn(barrierPrefabsPlace2v2[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                            }
                        } else if (hit.transform.name.Equals("place3")) {
                            // place3 marks istif lanes with index 2 rather than 5, and it updates
                            // istifLine even while placeChangeInterval blocks the spawn.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = true;
                            

                            int randIndex = Random.Range(0, barrierPrefabsPlace3.Length);
                            
                            bool isIstifBreaked = false;
                            if (randIndex == 2) {
                                istifLine[xAxis + 1] = true;
                            } else {
                                if (istifLine[xAxis + 1]) {
                                    istifLine[xAxis + 1] = false;
                                    isIstifBreaked = true;
                                }
                            }

                            if (!isIstifBreaked && placeChangeInterval == 0) {
                                ObjectPooling.Spawn(barrierPrefabsPlace3[randIndex], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                            }
                            
                        } else if (hit.transform.name.Equals("place4")) {
                            // A movable lane gets index 1 or 2 at any distance. Otherwise only the
                            // first such slot in the row spawns index 0 in the current lane.
                            creditAvailLines[0] = true;
                            creditAvailLines[1] = true;
                            creditAvailLines[2] = true;
                            
                            if (placeChangeInterval == 0) {
                                if (movableLine > -2 ) {
                                    int randIndex = Random.Range(1, 3);

                                    ObjectPooling.Spawn(barrierPrefabsPlace4[randIndex], new Vector3(2f * movableLine, 0, transform.position.z), Quaternion.identity);
                                } else {
                                    norCount++;
                                    if (norCount < 2) {
                                        ObjectPooling.Spawn(barrierPrefabsPlace4[0], new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                                    }
                                }
                            }
                           
                            
                        }

                        // The slot's lane is counted even when nothing spawned, or when the
                        // movable branch placed its barrier in another lane.
                        incLineFill(xAxis + 1);
                    } else {
                        generateCredit();
                    }

                    xAxis++;
                    if (xAxis >= 2) {
                        xAxis = -1;
                    }
                }                
            }
        } else if (transform.position.z - lastPosZ < 0) {
            // The generator is now behind the last row, so the reference is reset to its current z
            // rather than waiting for it to catch up.
            lastPosZ = transform.position.z;
        }
    }

    /// <summary>
    /// Fills one credit slot at lane xAxis. It skips lanes closed in creditAvailLines, and rows on
    /// a newly entered surface unless credit head start is on. Otherwise a credit box appears with
    /// a 1 in 6 chance, or always during credit head start. Failing that, once 10 s of running
    /// outside head start have built up, one pickup roll is made and the timer restarts whether or
    /// not anything spawns.
    /// </summary>
    private void generateCredit() {
        if (!creditAvailLines[xAxis + 1] || (placeChangeInterval > 0 && !isHeadStartForCredit))  {
            return;
        }

        if (Random.Range(0,6) == 0 || isHeadStartForCredit) {
            float yVal = 0;
            // Credits float at 8.5 during head start, or at 2.5 when TombikController.isInside is
            // set. This uses isHeadStart, which stays on after the credit flag turns off at 70%.
            if (isHeadStart) {
                yVal = 8.5f;
                if (TombikController.isInside) {
                    yVal = 2.5f;
                }
            }
            
            Instantiate(creditBox5small, new Vector3(2f * xAxis, yVal, transform.position.z), Quaternion.identity);
        } else if (!TombikController.isHeadStart && bonusTimeCount >= 10) {
            bonusTimeCount = 0;
            // Outcomes 0, 2, 3 and 4 spawn zipzip, x2, health or headStart only if a second roll
            // lands on 0, with odds of 1 in 2, 1 in 3, 1 in 10 and 1 in 20; outcome 5 spawns
            // nothing.
            switch (Random.Range(0,6)) {
                case 0:
                    if (Random.Range(0, 2) == 0) {
                        ObjectPooling.Spawn(zipzip, new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                    }
                    break;
                case 1:
                    if (Random.Range(0, 1) == 0) {
                        ObjectPooling.Spawn(magnetic, new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                    }
                    break;
                case 2:
                    if (Random.Range(0, 3) == 0) {
                        ObjectPooling.Spawn(x2, new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                    }
                    break;
                case 3:
                    if (Random.Range(0, 10) == 0) {
                        ObjectPooling.Spawn(health, new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                    }
                    break;
                case 4:
                    if (Random.Range(0, 20) == 0) {
                        ObjectPooling.Spawn(headStart, new Vector3(2f * xAxis, 0, transform.position.z), Quaternion.identity);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns a lane for a movable barrier only when some lane is still at 0 while another has
    /// more than two; it then clears all counts. Otherwise it returns -2 and leaves the counts
    /// alone. With several empty lanes the highest index wins, so counts [0, 3, 1] give lane -1 and
    /// [0, 3, 0] give lane 1.
    /// </summary>
    private float getLineForMovableBarrier() {
        bool hasEmptyLine = false;
        bool hasFullLine = false;

        float emptyLine = -2;

        for (int i = 0; i < 3; i++) {
            if (lineFill[i] == 0) {
                hasEmptyLine = true;
                emptyLine = (i - 1);
            }
            if (lineFill[i] > 2) {
                hasFullLine = true;
            }
        }

        if (hasEmptyLine && hasFullLine) {
            lineFill[0] = 0;
            lineFill[1] = 0;
            lineFill[2] = 0;

            return emptyLine;
        } else {
            return -2;
        }
    }

    /// <summary>
    /// Adds one to lane index 0 to 2 (xAxis + 1), first clearing all counts if every lane already
    /// has one. For example, [1, 2, 1] plus index 0 becomes [1, 0, 0].
    /// </summary>
    private void incLineFill(int lineIndex) {
        if (lineFill[0] > 0 && lineFill[1] > 0 &&  lineFill[2] > 0) {
            lineFill[0] = 0;
            lineFill[1] = 0;
            lineFill[2] = 0;
        }
        lineFill[lineIndex]++;
    }
}
