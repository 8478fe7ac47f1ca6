/*
 * Drives a section-complete animation on objs from PlayerPrefs flags. In debug it loops at once.
 * With clearOnSceneComplete and saved stars for the scene, the objects are hidden. Otherwise the
 * played flag selects Loop. A pending ".completed" flag plays FirstAnimation once and is replaced
 * by the played flag, so later loads loop. With neither flag, the objects are hidden.
 */
using UnityEngine;

public class SectionFinishAnimationHandler : MonoBehaviour 
{
	public Transform[] objs;
	public string sectionName;
    public string sceneName;

    public bool clearOnSceneComplete;
    
	public bool debug;

	void Start () 
	{
		if(debug)
        {
            LoopAnimation();
            return;
        }

        if (PlayerPrefs.HasKey(sceneName+".stars")&&clearOnSceneComplete)
        {
            foreach (var item in objs)
            {
                item.gameObject.SetActive(false);
            }
        }
        else if(PlayerPrefs.HasKey (sectionName + ".complete.firstAnimationPlayed"))
		{
			LoopAnimation();
		}
		else
		{
			if(!PlayerPrefs.HasKey(sectionName + ".completed"))
			{
				Clear();
			}
			else
			{
				PlayFirstAnimation();	
			}
		}
	}

	void PlayFirstAnimation()
	{
		// Swapping the flags makes the first animation play only once.
		PlayerPrefs.DeleteKey(sectionName + ".completed");
		PlayerPrefs.SetInt(sectionName + ".complete.firstAnimationPlayed",1);
		SetTriggerForObjs(objs, "FirstAnimation");
	}

	void Clear()
	{
		foreach(var item in objs)
		{
			if(item.gameObject.activeInHierarchy)
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	void LoopAnimation()
	{
		SetTriggerForObjs(objs, "Loop");
	}

	void SetTriggerForObjs(Transform[] objs, string triggerName)
	{
		foreach(var item in objs)
		{
			if(item)
			{
				// Objects are reactivated because Clear or the stars check may have hidden them.
				if(!item.gameObject.activeInHierarchy)
				{
					item.gameObject.SetActive(true);
				}
				
				Animator animator = item.GetComponent<Animator>();
				if(animator)
				{
					animator.SetTrigger(triggerName);	
				}
			}
		}
	}
}
