/*
 * Shows a one-time help prompt and removes it once it has been seen or its goal has been met.
 * Start uses PlayerPrefs to decide whether the prompt may appear at all, and records that it has
 * been shown. Update then watches a condition chosen by helpNum and destroys the object when that
 * condition holds. OnPause and OnResume, such as the messages CheckHP sends, stop the animator and
 * hide the children until play resumes.
 */
using UnityEngine;

public class CheckHelp : MonoBehaviour
{		
    bool paused = false;
    public int helpNum;
	Animator animator;
	
	Quiver quiver;
	int currentAmmo;
    // Use this for initialization
    void Start()
    {
        // Any prompt already shown is removed before it can appear, and so is every prompt once a
        // weapon has been unlocked.
        if (PlayerPrefs.HasKey("Help" + helpNum.ToString()) || PlayerPrefs.HasKey("WeaponUnlocked"))
        {
            Destroy(gameObject);
            return;
        }

        // Prompts numbered 3 and above appear only when the stored menu message matches "Help",
        // then the number, then "Activate", e.g. "Help4Activate" for helpNum 4. A missing key
        // removes them as well.
        if (helpNum >= 3)
        {
            if (PlayerPrefs.HasKey("GameMenu.msg"))
            {
                string msg = PlayerPrefs.GetString("GameMenu.msg");
                if(msg != "Help" + helpNum.ToString() + "Activate")
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }


        // The prompt is marked as shown at once, so the next scene load removes it in Start even
        // if its goal was never met.
        PlayerPrefs.SetInt("Help" + helpNum.ToString(), 1);
		animator = GetComponent<Animator>();
        
        if (GameObject.Find("Hero"))
        {
            quiver = GameObject.Find("Hero").GetComponentInChildren<Quiver>();
        }
        if (quiver)
        {
            // Case 0 compares against this snapshot, so any change in ammo dismisses the prompt.
            currentAmmo = quiver.currentAmmo;
        }       
    }

    // Update is called once per frame
    void Update()
    {
        // For helpNum values without a case, Update never removes the prompt.
        switch (helpNum)
        {
            case 0:
                if(quiver && currentAmmo != quiver.currentAmmo)
                {
                    Destroy(gameObject);
                }
                break;
            case 4:
                int bowLevel = 0;
                if(PlayerPrefs.HasKey("Simple bow.level"))
                {
                    bowLevel = PlayerPrefs.GetInt("Simple bow.level");
                }
                if(bowLevel > 0)
                {
                    Destroy(gameObject);
                }
                break;
            case -1:
                int torchCount = 0;
                if (PlayerPrefs.HasKey("Torch.count"))
                {
                    torchCount = PlayerPrefs.GetInt("Torch.count");
                }
                if (torchCount > 0)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }
		
	void OnPause()
	{
		paused = true;
		if (animator)
		{
			animator.enabled = false;
		}
		
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		
	}
	
	void OnResume()
	{
		paused = false;
		if (animator)
		{
			animator.enabled = true;
		}
		
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
	}
}
