/*
 * Shows unlocked achievements one at a time. Start looks up the LocalizationManager on the object
 * named "Localization" and adds this GameObject to AchievementsController's listeners, and
 * OnDestroy removes it. OnAchieve only queues an achievement. Update dequeues the next one while
 * no popup is showing, and clears the showing flag once the Animator reaches the finished state.
 * ShowAchievement sets the icon and the localized, word-wrapped text.
 */
namespace Achievements
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Text;

	public class AchievementsViewPopup : MonoBehaviour
	{
		#region Inspector variables
		
		public AchievementViewData data;
		#endregion

		#region Variables
		
		/// <summary>
		/// True from the moment an achievement is dequeued until the Animator reports the finished
		/// state; while it is set, queued achievements wait.
		/// </summary>
		private bool isShowed;
		/// <summary>
		/// First in, first out, so popups appear in the order the achievements arrived.
		/// </summary>
		private Queue<AbstractAchievement> _achievemetsQueue = new Queue<AbstractAchievement>();
		private LocalizationManager localization;
		#endregion

		#region MonoBehaviour
		
		/// <summary>
		/// Monobehaviour callbacks
		/// </summary>
		
		
		private void Start()
		{
            FindLocalizationManager();
            AttachAchievementsController();
            
		}
		
        private void OnDestroy()
        {
            DetachAchievementsController();
        }
		
        private void FindLocalizationManager()
        {
		    GameObject localizationObj = GameObject.Find ("Localization");
            localization = (localizationObj != null) ? localizationObj.GetComponent<LocalizationManager>() : null;
            
		    if (localization == null) {
                Debug.Log("Localization Manager is Null");
            }

        }
        
        private void AttachAchievementsController()
        {
            if (AchievementsController.Instance != null)
            {
                AchievementsController.Instance.listeners.Add (gameObject);		
            }
        }
        
        private void DetachAchievementsController()
        {
            if (AchievementsController.Instance != null)
            {
                AchievementsController.Instance.listeners.Remove (gameObject);
            }
        }
        
        private void OnAchieve(AbstractAchievement achievement)
        {
            _achievemetsQueue.Enqueue(achievement);
        }
        
		private void Update ()
		{
			// The finished check runs before the dequeue, so in the frame the animation ends the
			// next queued achievement is already shown. An Animator on this same object is
			// required.
			if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash (AchievementViewData.finishedKey))
			{
				isShowed = false;
			}
            
			if (_achievemetsQueue.Count > 0 && !isShowed)
			{
				isShowed = true;
                ShowAchievement (_achievemetsQueue.Dequeue ());
			}
		}

        private void ShowAchievement(AbstractAchievement achievement) 
        {
            var level = achievement.GetAchievedLevel ();
            // The fallback text keeps a {0} placeholder, so string.Format below still succeeds
            // without localization and shows the level index.
            string rawAchievementText = (localization != null) ? localization.Text(data.localizationGroupId, achievement.Id) : "localization obj not found {0}";	
			
			// A null achieved level falls back to unknownIcon instead of failing.
			data.icon.sprite = (level != null) ? level.icon : data.unknownIcon;
			data.text.text = ProcessStringForTextArea (string.Format(rawAchievementText, achievement.CurrentLevelIndex));
		}
		
		/// <summary>
		/// Word-wraps on single spaces. With textWidthLimit 10, "Kill ten enemies fast" becomes
		/// "Kill ten \nenemies \nfast", because each line's length counts its trailing space. An
		/// empty input returns an empty string.
		/// </summary>
		private string ProcessStringForTextArea (string text) 
		{
		    var sb = new StringBuilder(150);
			var line = new StringBuilder(15);
			var delim = " ";
			
			var newLine = "\n";
			var words = text.Split(delim.ToCharArray());
			
			for( int i = 0; i < words.Length; ++i )
			{
			    // An empty line always takes the next word, so a word longer than the limit still
			    // gets a line of its own instead of looping.
			    if (line.Length == 0 || line.Length + words[i].Length < data.textWidthLimit) {
			        line.Append (words [i]);
			    } else {
            		sb.Append (line.ToString ());
            		sb.Append (newLine);

					line = new StringBuilder(15);
					line.Append (words [i]);
				}		
				
				// The last line is flushed before its delimiter is appended, so the result ends
				// without a trailing space.
				if (i == words.Length - 1 ) {
					sb.Append(line.ToString ());
				}
				
				line.Append(delim);
			}

			return sb.ToString();
		}
		#endregion
	}
}
