namespace Achievements
{
	using UnityEngine;

	/// <summary>
	/// An achievement with levels reached one at a time. The reached level is kept in PlayerPrefs
	/// under "&lt;Id&gt;.level", counted from 1 as the platform ids are (0: none reached yet).
	/// </summary>
	public abstract class AbstractAchievement : MonoBehaviour
	{
		/// <summary>
		/// Localization id and platform id prefix.
		/// </summary>
		public string Id;
		public AchievementLevel[] levels;

		public int CurrentLevelIndex
		{
			get { return PlayerPrefs.GetInt (Id + ".level"); }
			protected set { PlayerPrefs.SetInt (Id + ".level", value); }
		}

		public AchievementLevel GetAchievedLevel ()
		{
			return (CurrentLevelIndex > 0) ? levels[CurrentLevelIndex - 1] : null;
		}

		public int GetIntAchievedLevel ()
		{
			return CurrentLevelIndex;
		}

		/// <summary>
		/// Takes a game event; true when it made the achievement reach its next level.
		/// </summary>
		public abstract bool OnEvent (string eventName, object data);
	}
}
