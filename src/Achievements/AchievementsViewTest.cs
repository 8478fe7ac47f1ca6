/*
 * Lets achievement events be fired by hand from the inspector. Ticking a box sends the matching
 * event name to AchievementsController.Instance.OnEvent on the next Update and then clears the
 * box, so each tick fires once. Level completion also sends a PostLevelData with the entered
 * accuracy and level name, and a wound sends the entered HP. The reset box wipes all PlayerPrefs.
 */
namespace Achievements
{
	using UnityEngine;

	public class AchievementsViewTest : MonoBehaviour
	{
		#region Inspector variables
		/// <summary>
		/// Each flag works as a one-shot button and is reset by Update after use.
		/// </summary>
		public bool onHeadShot;	
		public bool onFlamedEnemy;
		public bool onPotionUsed;
		public bool onTrade;
		public bool onItemUpgradedMaximum;
		public bool onItemUnlocked;
		
		public bool onPlayerDied;
		public bool onLevelCompleted;
		/// <summary>
		/// Read only when onLevelCompleted is ticked, together with onLevelCompletedLevelName.
		/// </summary>
		public float onLevelCompletedAccuracy;
		public string onLevelCompletedLevelName;
		public bool onPlayerWounded;
		public float onPlayerWoundedCurrentHP;
		public bool onGhostHunted;
		
		public bool onResetPrefs;
		#endregion

		#region MonoBehaviour
		
		/// <summary>
		/// Monobehaviour callbacks
		/// </summary>
		/// 
		private void Update ()
		{
			// Flags are checked in this order, so several ticked in the same frame all fire within
			// that frame, in this sequence.
			if (onHeadShot)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnHeadShot");					
				}
				
				// The flag is cleared even when no controller instance exists, so the event is
				// dropped, not retried.
				onHeadShot = false;
			}

			if (onFlamedEnemy)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnFlamedEnemy");					
				}
				
				onFlamedEnemy = false;
			}
			
			if (onPotionUsed)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnPotionUsed");					
				}
				
				onPotionUsed = false;
			}
			
			if (onTrade)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnTrade");					
				}
				
				onTrade = false;
			}
			
			if (onItemUpgradedMaximum)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnItemUpgradedMaximum");					
				}
				
				onItemUpgradedMaximum = false;
			}
			
			if (onItemUnlocked)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnItemUnlocked");					
				}
				
				onItemUnlocked = false;
			}
			
					
			if (onPlayerDied)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnPlayerDied");					
				}
				
				onPlayerDied = false;
			}
											
			if (onLevelCompleted)
			{
				var levelData = new PostLevelData();
				levelData.accuracy = onLevelCompletedAccuracy;
				levelData.levelName = onLevelCompletedLevelName;
				
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnLevelCompleted", levelData);					
				}
				
				onLevelCompleted = false;
			}
								
			if (onPlayerWounded)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnPlayerWounded", onPlayerWoundedCurrentHP);					
				}
				
				onPlayerWounded = false;
			}
								
			if (onGhostHunted)
			{
				if (AchievementsController.Instance != null)
				{
					AchievementsController.Instance.OnEvent ("OnGhostHunted");					
				}
				
				onGhostHunted = false;
			}
			
			if (onResetPrefs)
			{
				// This erases every saved key, including the "gold" total used by AddGold and
				// AllGoldDisplay and the weapon ".level" keys read by AddWeaponDamage.
				PlayerPrefs.DeleteAll ();
				onResetPrefs = false;
			}
		}
		#endregion
	}
}
