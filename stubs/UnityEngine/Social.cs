// Stand-in for Unity's Social API: it prints its calls.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("social: ReportScore(" + score + ", " + board + ")");
			if (callback != null) callback(true);
		}

		public static void ShowAchievementsUI() { Debug.Log("social: ShowAchievementsUI"); }
	}
}
