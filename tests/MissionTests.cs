/*
 * Checks MissionControl's three mission slots. FreshSlots points the data folder at a new
 * temporary path and fills the slots with the given types, of which at least three must be passed.
 * The tests then drive mission generation, progress checks and level raises.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MissionTests
{
	private static void FreshSlots(params MissionTypes[] types)
	{
		Host.DataPath = Path.Combine(Path.GetTempPath(), "missions-" + System.Guid.NewGuid());
		MissionControl.missionList.Clear();
		for (int i = 0; i < 3; i++)
		{
			MissionControl.missionList.Add(new MissionControl.Mission(i));
			MissionControl.missionList[i].type = types[i];
		}
	}

	[Fact]
	public void GenerateMissionSkipsHeldTypesAndContinuesTheSavedRotation()
	{
		FreshSlots(MissionTypes.PLAYCOUNT, MissionTypes.COIN_COLLECT, MissionTypes.NONE);
		// With last type 9 saved and PLAYCOUNT and COIN_COLLECT held, the new mission is DISTANCE
		// and the stored last type becomes 3.
		PlayerPrefs.SetInt("missionLastType", 9);
		MissionControl.generateMission(2);
		Assert.Equal(MissionTypes.DISTANCE, MissionControl.missionList[2].type);
		Assert.Equal(3, PlayerPrefs.GetInt("missionLastType", 0));
	}

	[Fact]
	public void ACoinMissionTakesTheRunsTotalNotASum()
	{
		FreshSlots(MissionTypes.PLAYCOUNT, MissionTypes.COIN_COLLECT, MissionTypes.DISTANCE);
		int target = MissionControl.getTargetValueFromType(MissionTypes.COIN_COLLECT);
		// Two reports one short of the target do not add up; only a single report reaching it
		// finishes the mission.
		MissionControl.CheckMission(MissionTypes.COIN_COLLECT, target - 1);
		MissionControl.CheckMission(MissionTypes.COIN_COLLECT, target - 1);
		Assert.False(MissionControl.missionList[1].isFinished);
		MissionControl.CheckMission(MissionTypes.COIN_COLLECT, target);
		Assert.True(MissionControl.missionList[1].isFinished);
		Assert.Equal(1, MissionControl.finishedMissionCount());
	}

	[Fact]
	public void IncMissionLevelRaisesTheTarget()
	{
		FreshSlots(MissionTypes.DISTANCE, MissionTypes.NONE, MissionTypes.NONE);
		int before = MissionControl.getTargetValueFromType(MissionTypes.DISTANCE);
		MissionControl.IncMissionLevel(MissionTypes.DISTANCE);
		// One level raise adds 50 to the target, so the old target no longer finishes it.
		Assert.Equal(before + 50, MissionControl.getTargetValueFromType(MissionTypes.DISTANCE));
		MissionControl.CheckMission(MissionTypes.DISTANCE, before);
		Assert.False(MissionControl.missionList[0].isFinished);
	}
}
