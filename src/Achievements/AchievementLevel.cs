namespace Achievements
{
	using UnityEngine;

	/// <summary>
	/// One level of an achievement: the progress that reaches it, its rewards, popup icon and
	/// platform id.
	/// </summary>
	[System.Serializable]
	public class AchievementLevel
	{
		public int goal;
		public AchievementBounty[] bounties;
		public Sprite icon;
		public string achievementID;
	}
}
