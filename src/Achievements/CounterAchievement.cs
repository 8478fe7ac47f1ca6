namespace Achievements
{
	using UnityEngine;

	/// <summary>
	/// Counts the events of one name (kept in PlayerPrefs under "&lt;Id&gt;.count"); a level is
	/// reached when the count gets to its goal, one level per event.
	/// </summary>
	public class CounterAchievement : AbstractAchievement
	{
		public string countedEvent;

		public override bool OnEvent (string eventName, object data)
		{
			if (eventName != countedEvent || CurrentLevelIndex >= levels.Length)
			{
				return false;
			}

			int count = PlayerPrefs.GetInt (Id + ".count") + 1;
			PlayerPrefs.SetInt (Id + ".count", count);

			if (count < levels[CurrentLevelIndex].goal)
			{
				return false;
			}

			CurrentLevelIndex++;
			return true;
		}
	}
}
