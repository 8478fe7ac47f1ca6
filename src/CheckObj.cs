/*
 * Shows its children only once the stored count for obj's name reaches requiredCount. Otherwise it
 * hides them, deactivates itself, or destroys the object. Without useUpdate the check runs once in
 * Start; with it, the check runs every frame until the count is reached.
 */
using UnityEngine;

public class CheckObj : MonoBehaviour {
		
	public Transform obj;
	public int requiredCount;
	public bool destroyOnFalse = false;
    public bool started { get; set; }
	public bool useUpdate;
	
	string key;
	
	// Use this for initialization
	public void Start () {		
		
		// For example, an obj named "Torch" reads the key "Torch.count".
		key = obj.name + ".count";
		Check();		
		
		if(!useUpdate)
		{
			Destroy(this);
		}
        // Destroy takes effect after the current frame, so this line still runs even when Start
        // removed the component.
        started = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!useUpdate)
		{
			return;
		}
		Check();
	}
	
	void Check()
	{
		int currentCount = 0;
		
		if (PlayerPrefs.HasKey(key))
		{
			currentCount = PlayerPrefs.GetInt(key);
		}
		
		if (currentCount >= requiredCount)
		{
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
			// Once the count is met, the component removes itself and the children stay active.
			useUpdate = false;
			Destroy(this);			
		}
		else
		{
			if(destroyOnFalse)
			{
				DestroyImmediate(this.gameObject);
			}
			else
			{
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }

                // With per-frame checking the object stays active so Update keeps running;
                // otherwise the whole object is deactivated.
                if (!useUpdate)
                {
                    this.gameObject.SetActive(false);
                }
                
			}
		}
	}
}
