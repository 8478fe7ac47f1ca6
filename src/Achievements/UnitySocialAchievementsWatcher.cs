/*
 * Forwards unlocked achievements to analytics and to the Unity Social API. A successful
 * OnAuthCallback starts loading the server's achievement list, which the load callback stores.
 * OnAchieve reports the unlock and its level to Playscape analytics. It then reports 100% progress
 * for the achieved level's achievementID if the local user is authenticated. Finally, once the
 * list is loaded, it looks up and logs the matching server entry.
 */
namespace Achievements
{
	using UnityEngine;
	using UnityEngine.SocialPlatforms;
	using System;
	using System.Collections.Generic;

	public class UnitySocialAchievementsWatcher : MonoBehaviour
	{		
		#region Variables
		
		/// <summary>
		/// Stays null until OnLoadAchievementsCallback runs; until then OnAchieve returns before
		/// the server lookup.
		/// </summary>
		private IAchievement[] _serverAchievements;
		#endregion

		#region MonoBehaviour
		
		/// <summary>
		/// Monobehaviour callbacks
		/// </summary>
		
		
		private void Awake ()
		{
			Debug.Log("Awaking Social Platform Service");
		}

        private void OnAuthCallback (bool success)
        {
            if (success){
                Social.LoadAchievements (OnLoadAchievementsCallback);
                Debug.Log ("Unity Social Platform Was Initialized !!!");
            }
            else
            {
                Debug.Log ("Error !!! Social Platform Service not Initialize ");
            }
        }
        
        private void OnLoadAchievementsCallback (IAchievement[] achievements)
        {
            _serverAchievements = achievements;
        }
        
		private void OnAchieve(AbstractAchievement achievement)
		{
		    if (achievement == null) return;
		    
			var parameters = new Dictionary<string,double> ();
            parameters.Add ("Level", achievement.GetIntAchievedLevel ());

            Playscape.Analytics.Report.Instance.ReportAchievementUnlocked (achievement.Id.ToString (), parameters);
			
			if (Social.localUser.authenticated)
			{
				// A progress of 100 marks the level's achievement complete; the callback takes no
				// action on failure.
				Social.ReportProgress (achievement.GetAchievedLevel().achievementID, 100.0f, (bool success) => {
					if (!success) 
                    {
					}
				});
			}
            

            if (_serverAchievements == null) 
            {
                return;
            }

            // The server id is expected to be the achievement Id's text followed directly by the
            // level index, so index 2 appends "2" with no separator. If several entries match,
            // FindLast keeps the last one.
            var serverAchievment = Array.FindLast (_serverAchievements, 
                                                   a => a.id == achievement.Id + achievement.CurrentLevelIndex.ToString ());
            
            if (serverAchievment != null)
            {
                Debug.Log ("Find Achievement : " + serverAchievment.id);
            }


            
		}
	
		private void OnProgressReportedCallback (bool success)
		{
			if (success)
			{
				Debug.Log ("Progress With Game Center Sync Success!");
			}
		}
		#endregion
	}
}
