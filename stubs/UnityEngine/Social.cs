// Stand-in for Unity's UnityEngine.Social: no social platform; nobody is signed in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new SocialPlatforms.Impl.LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }

		public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }

		public static void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
	}
}
