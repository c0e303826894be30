using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests
{
	[Fact]
	public void SavedGameDataSurvivesAFreshLoad()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gamedata-" + System.Guid.NewGuid());
		Host.DataPath = dir;
		GameData.LoadGameData();
		GameData.BestScore = 1234;
		GameData.SaveGameData();
		GameData.BestScore = 0;
		Host.DataPath = dir;
		GameData.LoadGameData();
		Assert.Equal(1234, GameData.BestScore);
	}
}
