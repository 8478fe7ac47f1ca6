namespace Achievements
{
	using UnityEngine;

	/// <summary>
	/// One level of an achievement: its rewards, popup icon and platform id.
	/// </summary>
	[System.Serializable]
	public class AchievementLevel
	{
		public AchievementBounty[] bounties;
		public Sprite icon;
		public string achievementID;
	}
}
