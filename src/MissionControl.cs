/*
 * Tracks three active missions, each with a type, a progress value and a finished flag, persisted
 * per slot in PlayerPrefs along with a level for each mission type. A mission's target is a base
 * value plus a fixed step times its type's level, so raising a level through IncMissionLevel makes
 * that type harder next time. Gameplay code reports progress through the static CheckMission. A
 * first completion sets a static flag and text that Update hands to the mission board, which is
 * shown, filled and animated, then hidden when its animation ends. generateMission refills a slot
 * with a type no slot holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionControl : MonoBehaviour {

	public GameObject missionBoard;

	//mission targets
	private const int COIN_COLLECT_TARGET = 50;
	private const int X2_COLLECT_TARGET = 3;
	private const int MAGNET_COLLECT_TARGET = 5;
	private const int HEADSTART_COLLECT_TARGET = 2;
	private const int ZIPZIP_COLLECT_TARGET = 3;
	private const int DISTANCE_TARGET = 1000;
	private const int COIN_UNUSAGE_TARGET = 250;
	private const int PLAYCOUNT_TARGET = 3;
	private const int DONTJUMP_TARGET = 250;

	//mission levels
	private static int COIN_COLLECT_LEVEL = 0;
	private static int X2_COLLECT_LEVEL = 0;
	private static int MAGNET_COLLECT_LEVEL = 0;
	private static int HEADSTART_COLLECT_LEVEL = 0;
	private static int ZIPZIP_COLLECT_LEVEL = 0;
	private static int DISTANCE_LEVEL = 0;
	private static int COIN_UNUSAGE_LEVEL = 0;
	private static int PLAYCOUNT_LEVEL = 0;
	private static int DONTJUMP_LEVEL = 0;

	/// <summary>
	/// Static and shared by all instances; Awake only fills it while it is empty, so later loads
	/// reuse the in-memory missions rather than reading PlayerPrefs again. Slot i holds the Mission
	/// built with index i.
	/// </summary>
	public static List<Mission> missionList = new List<Mission>();

	// Use this for initialization
	void Awake () {
		if (missionList.Count == 0) {
			COIN_COLLECT_LEVEL = PlayerPrefs.GetInt("COIN_COLLECT_LEVEL", 0);
			X2_COLLECT_LEVEL = PlayerPrefs.GetInt("X2_COLLECT_LEVEL", 0);
			MAGNET_COLLECT_LEVEL = PlayerPrefs.GetInt("MAGNET_COLLECT_LEVEL", 0);
			HEADSTART_COLLECT_LEVEL = PlayerPrefs.GetInt("HEADSTART_COLLECT_LEVEL", 0);
			DISTANCE_LEVEL = PlayerPrefs.GetInt("DISTANCE_LEVEL", 0);
			COIN_UNUSAGE_LEVEL = PlayerPrefs.GetInt("COIN_UNUSAGE_LEVEL", 0);
			PLAYCOUNT_LEVEL = PlayerPrefs.GetInt("PLAYCOUNT_LEVEL", 0);
			DONTJUMP_LEVEL = PlayerPrefs.GetInt("DONTJUMP_LEVEL", 0);
			ZIPZIP_COLLECT_LEVEL = PlayerPrefs.GetInt("ZIPZIP_COLLECT_LEVEL", 0);
			
			// All three slots are created before any is filled because generateMission scans three
			// slots for duplicates and would index past the end of a shorter list.
			for (int i = 0; i < 3; i++) {
				missionList.Add (new Mission (i));
			}
			for (int i = 0; i < 3; i++) {
				if (missionList [i].type == MissionTypes.NONE) {
					generateMission (i);
				}
			}
		}
		// Runs on every Awake, writing the slots back and flushing PlayerPrefs even when nothing
		// was loaded.
		SaveAll ();
	}

	// Update is called once per frame
	void Update () {
		if (missionBoard) {
			// The flag is set by the static CheckMission, which has no board to touch; clearing it
			// here makes each completion play the board once.
			if (isNewMissionComplete) {
				isNewMissionComplete = false;
				if(!missionBoard.activeSelf) {
					missionBoard.SetActive(true);
				}
				missionBoard.GetComponent<MissionPanelControl>().setDescText(newMissionText);
				missionBoard.GetComponent<Animation>().Play();
			} else if(missionBoard.activeSelf && !missionBoard.GetComponent<Animation>().isPlaying) {
				missionBoard.SetActive(false);
			}
		}
	}

	#region aux functions
	public static void generateMission (int missionIndex) 
	{
		// Walks type numbers upward from the stored last type, wrapping from 9 back to 1, and
		// takes the first one no slot holds; for example, last type 8 with 9 and 1 in use yields
		// 2. The slot being replaced is scanned too, so its old type is skipped.
		bool dont = true;
		int lastGeneratedType = PlayerPrefs.GetInt("missionLastType", 0);
		while (dont) {
			dont = false;
			lastGeneratedType++;
			if (lastGeneratedType > 9) {
				lastGeneratedType = 1;
			}
			for (int looks = 0; looks < 3; looks++) {
					if ((int)missionList[looks].type == lastGeneratedType) {
						dont = true;
						break;
					}
			}
			if (!dont) {
				missionList [missionIndex].type = (MissionTypes)lastGeneratedType;
				missionList [missionIndex].val = 0;
				missionList [missionIndex].isFinished = false;	
			}
		}

		// Stored so the next call continues after this type instead of starting again from 1; it
		// is not flushed here, so it persists with the next PlayerPrefs.Save.
		PlayerPrefs.SetInt("missionLastType", lastGeneratedType);
	}

	/// <summary>
	/// Returns the slot holding the type, or -1 when no active mission has it; the callers below
	/// use -1 to ignore inactive types.
	/// </summary>
	public static int getIndexOfMissionFromType (MissionTypes type) {
		for (int i = 0; i < 3; i++) {
			if (missionList [i].type == type)
				return i;
		}
		return -1;
	}

	private static bool isNewMissionComplete = false;
	private static string newMissionText = string.Empty;
	
	public static void CheckMission (MissionTypes type, int val) {	//val is fixed value is look as a bool flag(isFinished Flag), but for aggressive missions, it add the value to the existing val
		int index = getIndexOfMissionFromType (type);
		if (index > -1) {
			// COIN_COLLECT, COIN_UNUSAGE, DISTANCE and DONTJUMP overwrite val with the caller's
			// value, while the other five add val to it. For example, PLAYCOUNT at level 1 has
			// target 3+2*1=5 and finishes on the call that brings its total to 5. Finished
			// missions ignore further calls, so the board is triggered only on the first
			// completion.
			switch (type) {
			case MissionTypes.COIN_COLLECT:
				if (!missionList[index].isFinished) {
					missionList[index].val = val;		//this is the type of mission that only high total collect, not more added.
													//no need to create bool variable for checking its finish flag
					if (missionList[index].val >= COIN_COLLECT_TARGET+10*MissionControl.COIN_COLLECT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.COIN_UNUSAGE:
				if (!missionList[index].isFinished) {
					missionList[index].val = val;
					if (missionList[index].val >= COIN_UNUSAGE_TARGET+50*MissionControl.COIN_UNUSAGE_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.DISTANCE:
				if (!missionList[index].isFinished) {
					missionList[index].val = val;
					if (missionList[index].val >= DISTANCE_TARGET+50*MissionControl.DISTANCE_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.DONTJUMP:
				if (!missionList[index].isFinished) {
					missionList[index].val = val;
					if (missionList[index].val >= DONTJUMP_TARGET+50*MissionControl.DONTJUMP_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.PLAYCOUNT:
				if (!missionList[index].isFinished) {
					missionList[index].val+=val;
					if (missionList[index].val >= PLAYCOUNT_TARGET+2*MissionControl.PLAYCOUNT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.X2_COLLECT:
				if (!missionList[index].isFinished) {
					missionList[index].val+=val;
					if (missionList[index].val >= X2_COLLECT_TARGET+2*MissionControl.X2_COLLECT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.MAGNET_COLLECT:
				if (!missionList[index].isFinished) {
					missionList[index].val+=val;
					if (missionList[index].val >= MAGNET_COLLECT_TARGET+2*MissionControl.MAGNET_COLLECT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.HEADSTART_COLLECT:
				if (!missionList[index].isFinished) {
					missionList[index].val+=val;
					if (missionList[index].val >= HEADSTART_COLLECT_TARGET+2*MissionControl.HEADSTART_COLLECT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			case MissionTypes.ZIPZIP_COLLECT:
				if (!missionList[index].isFinished) {
					missionList[index].val+=val;
					if (missionList[index].val >= ZIPZIP_COLLECT_TARGET+2*MissionControl.ZIPZIP_COLLECT_LEVEL) {
						missionList[index].isFinished = true;
						isNewMissionComplete = true;
						newMissionText = GetMissionText(missionList[index].type, missionList[index].val);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns 0 for a type not in the three slots, even if its stored level is higher.
	/// </summary>
	public static int GetMissionLevel (MissionTypes type) {
		int index = getIndexOfMissionFromType (type);
		if (index > -1) {
			switch (type) {
			case MissionTypes.COIN_COLLECT:
				return COIN_COLLECT_LEVEL;
			case MissionTypes.COIN_UNUSAGE:
				return COIN_UNUSAGE_LEVEL;
			case MissionTypes.DISTANCE:
				return DISTANCE_LEVEL;
			case MissionTypes.DONTJUMP:
				return DONTJUMP_LEVEL;
			case MissionTypes.PLAYCOUNT:
				return PLAYCOUNT_LEVEL;
			case MissionTypes.X2_COLLECT:
				return X2_COLLECT_LEVEL;
			case MissionTypes.MAGNET_COLLECT:
				return MAGNET_COLLECT_LEVEL;
			case MissionTypes.HEADSTART_COLLECT:
				return HEADSTART_COLLECT_LEVEL;
			case MissionTypes.ZIPZIP_COLLECT:
				return ZIPZIP_COLLECT_LEVEL;
			}
		}
		return 0;
	}

	/// <summary>
	/// Only raises the level of a type currently in a slot, but flushes PlayerPrefs in every case.
	/// </summary>
	public static void IncMissionLevel (MissionTypes type) {
		int index = getIndexOfMissionFromType (type);
		if (index > -1) {
			switch (type) {
			case MissionTypes.COIN_COLLECT:
				COIN_COLLECT_LEVEL++;
				PlayerPrefs.SetInt("COIN_COLLECT_LEVEL", COIN_COLLECT_LEVEL);
				break;
			case MissionTypes.COIN_UNUSAGE:
				COIN_UNUSAGE_LEVEL++;
				PlayerPrefs.SetInt("COIN_UNUSAGE_LEVEL", COIN_UNUSAGE_LEVEL);
				break;
			case MissionTypes.DISTANCE:
				DISTANCE_LEVEL++;
				PlayerPrefs.SetInt("DISTANCE_LEVEL", DISTANCE_LEVEL);
				break;
			case MissionTypes.DONTJUMP:
				DONTJUMP_LEVEL++;
				PlayerPrefs.SetInt("DONTJUMP_LEVEL", DONTJUMP_LEVEL);
				break;
			case MissionTypes.PLAYCOUNT:
				PLAYCOUNT_LEVEL++;
				PlayerPrefs.SetInt("PLAYCOUNT_LEVEL", PLAYCOUNT_LEVEL);
				break;
			case MissionTypes.X2_COLLECT:
				X2_COLLECT_LEVEL++;
				PlayerPrefs.SetInt("X2_COLLECT_LEVEL", X2_COLLECT_LEVEL);
				break;
			case MissionTypes.MAGNET_COLLECT:
				MAGNET_COLLECT_LEVEL++;
				PlayerPrefs.SetInt("MAGNET_COLLECT_LEVEL", MAGNET_COLLECT_LEVEL);
				break;
			case MissionTypes.HEADSTART_COLLECT:
				HEADSTART_COLLECT_LEVEL++;
				PlayerPrefs.SetInt("HEADSTART_COLLECT_LEVEL", HEADSTART_COLLECT_LEVEL);
				break;
			case MissionTypes.ZIPZIP_COLLECT:
				ZIPZIP_COLLECT_LEVEL++;
				PlayerPrefs.SetInt("ZIPZIP_COLLECT_LEVEL", ZIPZIP_COLLECT_LEVEL);
				break;
			}
		}
		PlayerPrefs.Save ();
	}

	public static void SaveAll () {
		for (int i = 0; i < 3; i++) {
			missionList[i].save ();
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The target grows by 10 per level for COIN_COLLECT, by 50 for COIN_UNUSAGE, DISTANCE and
	/// DONTJUMP, and by 2 for the counted types; any other type gives 0.
	/// </summary>
	public static int getTargetValueFromType (MissionTypes type) {
		int targetVal = 0;
		switch (type) {
		case MissionTypes.COIN_COLLECT:
			targetVal = COIN_COLLECT_TARGET+10*MissionControl.COIN_COLLECT_LEVEL;
			break;
		case MissionTypes.COIN_UNUSAGE:
			targetVal = COIN_UNUSAGE_TARGET+50*MissionControl.COIN_UNUSAGE_LEVEL;
			break;
		case MissionTypes.DISTANCE:
			targetVal = DISTANCE_TARGET+50*MissionControl.DISTANCE_LEVEL;
			break;
		case MissionTypes.DONTJUMP:
			targetVal = DONTJUMP_TARGET+50*MissionControl.DONTJUMP_LEVEL;
			break;
		case MissionTypes.PLAYCOUNT:
			targetVal = PLAYCOUNT_TARGET+2*MissionControl.PLAYCOUNT_LEVEL;
			break;
		case MissionTypes.X2_COLLECT:
			targetVal = X2_COLLECT_TARGET+2*MissionControl.X2_COLLECT_LEVEL;
			break;
		case MissionTypes.MAGNET_COLLECT:
			targetVal = MAGNET_COLLECT_TARGET+2*MissionControl.MAGNET_COLLECT_LEVEL;
			break;
		case MissionTypes.HEADSTART_COLLECT:
			targetVal = HEADSTART_COLLECT_TARGET+2*MissionControl.HEADSTART_COLLECT_LEVEL;
			break;
		case MissionTypes.ZIPZIP_COLLECT:
			targetVal = ZIPZIP_COLLECT_TARGET+2*MissionControl.ZIPZIP_COLLECT_LEVEL;
			break;
		}
		return targetVal;
	}

	/// <summary>
	/// Unlike the other loops, this one counts over the list's actual length.
	/// </summary>
	public static int finishedMissionCount () {
		int count = 0;
		for (int i = 0; i < missionList.Count; i++) {
			if (missionList [i].isFinished)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Counted missions get a progress suffix, for example "PLAY 5 TIMES (2/5)"; the others show
	/// only the target, and an unlisted type yields an empty string.
	/// </summary>
	public static string GetMissionText (MissionTypes type, int val) {
		int targetVal = getTargetValueFromType(type);
		string missionText = string.Empty;
		switch (type) {
		case MissionTypes.COIN_COLLECT:
			missionText = "COLLECT "+targetVal+" COIN IN ONE GAME ";
			break;
		case MissionTypes.COIN_UNUSAGE:
			missionText = "REACH "+targetVal+"M WITHOUT COLLECT COIN ";
			break;
		case MissionTypes.DISTANCE:
			missionText = "REACH "+targetVal+"M IN ONE GAME ";
			break;
		case MissionTypes.DONTJUMP:
			missionText = "REACH "+targetVal+"M WITHOUT JUMP ";
			break;
		case MissionTypes.PLAYCOUNT:
			missionText = "PLAY "+targetVal+" TIMES ("+val+"/"+targetVal+")";
			break;
		case MissionTypes.X2_COLLECT:
			missionText = "COLLECT "+targetVal+" X2 ("+val+"/"+targetVal+")";
			break;
		case MissionTypes.MAGNET_COLLECT:
			missionText = "COLLECT "+targetVal+" MAGNET ("+val+"/"+targetVal+")";
			break;
		case MissionTypes.HEADSTART_COLLECT:
			missionText = "COLLECT "+targetVal+" HEADSTART ("+val+"/"+targetVal+")";
			break;
		case MissionTypes.ZIPZIP_COLLECT:
			missionText = "COLLECT "+targetVal+" ZIPZIP ("+val+"/"+targetVal+")";
			break;
		}
		return missionText;
	}
	#endregion

	#region classes
	/// <summary>
	/// One mission slot; index fixes its PlayerPrefs keys, so slot 0 uses mission0_val,
	/// mission0_type and mission0_finished.
	/// </summary>
	public class Mission {
		public int index, val;
		public bool isFinished;
		public MissionTypes type;
		
		public Mission (int index) {
			this.index = index;

			this.val = PlayerPrefs.GetInt("mission"+index+"_val", 0);
			this.type = (MissionTypes) PlayerPrefs.GetInt("mission"+index+"_type", 0);
			// Any stored value other than 0 reads as finished.
			this.isFinished = PlayerPrefs.GetInt("mission"+index+"_finished", 0)==0?false:true;
		}
		
		/// <summary>
		/// Writes the fields without flushing; SaveAll calls PlayerPrefs.Save afterwards.
		/// </summary>
		public void save () {
			PlayerPrefs.SetInt("mission"+index+"_val", val);
			PlayerPrefs.SetInt("mission"+index+"_type", (int)type);
			PlayerPrefs.SetInt("mission"+index+"_finished", isFinished?1:0);
		}
	}	
	#endregion
}
