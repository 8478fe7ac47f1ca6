namespace Achievements
{
	using UnityEngine;
	using System.Collections.Generic;
	using Achievements.Actions;

	/// <summary>
	/// Passes the game's achievement events to the achievements on this object and its children;
	/// each one that reaches its next level is sent to every listener with OnAchieve.
	/// </summary>
	public class AchievementsController : MonoBehaviour
	{
		public static AchievementsController Instance;

		/// <summary>
		/// Objects set in the inspector (bounties, platform watcher); the popup adds itself.
		/// </summary>
		public List<GameObject> listeners = new List<GameObject>();

		private AbstractAchievement[] achievements;

		private void Awake ()
		{
			Instance = this;
			achievements = GetComponentsInChildren<AbstractAchievement> ();
		}

		public void OnEvent (string eventName, object data = null)
		{
			foreach (var achievement in achievements)
			{
				if (achievement.OnEvent (eventName, data))
				{
					foreach (var listener in listeners)
					{
						listener.SendMessage (AchievementEvents.OnAchieve, achievement, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
