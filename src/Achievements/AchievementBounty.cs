namespace Achievements
{
	/// <summary>
	/// One reward of an achievement level: gold, or count copies of the item its type names.
	/// </summary>
	[System.Serializable]
	public class AchievementBounty
	{
		public BountyType type;
		public int count;
	}
}
