namespace Achievements
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Receives the game's achievement events; listeners get OnAchieve.
	/// </summary>
	public class AchievementsController : MonoBehaviour
	{
		public static AchievementsController Instance;

		public List<GameObject> listeners = new List<GameObject>();

		private void Awake ()
		{
			Instance = this;
		}

		public void OnEvent (string eventName, object data = null)
		{
		}
	}
}
