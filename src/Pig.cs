/*
 * Watches a linked enemy each frame, reports a one-time achievement event when it dies, and
 * switches itself off once its hp drops below zero.
 */
using UnityEngine;

public class Pig : MonoBehaviour 
{
	public Enemy enemy;

	private bool isAchieveChecked = false;
	
	// Update is called once per frame
	void Update () 
	{
		if (this.enemy.IsDead && !this.isAchieveChecked)
		{
			if(this.enemy.enableAchievments)
			{
				this.isAchieveChecked = true;
				if(Achievements.AchievementsController.Instance != null)
				{
					Achievements.AchievementsController.Instance.OnEvent("OnGhostHunted", null);
				}
			}
		}
		
		if(this.enemy.hp < 0)
		{
			this.enabled = false;
		}
	}
}
