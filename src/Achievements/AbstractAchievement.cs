namespace Achievements
{
	/// <summary>
	/// An achievement with levels; its platform id is Id + CurrentLevelIndex.
	/// </summary>
	public abstract class AbstractAchievement
	{
		public string Id { get; protected set; }
		public int CurrentLevelIndex { get; protected set; }

		public abstract AchievementLevel GetAchievedLevel ();
		public abstract int GetIntAchievedLevel ();
	}
}
