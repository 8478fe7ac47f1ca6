/*
 * Shows a Shield's state as a PartTransparency percent, finding the shield by the prototype's
 * name. DelayedStart waits one second and hides the bar when the saved count is 0. If no shield
 * exists, it either hides the bar or shows the saved '.state' value, then removes this component.
 * While the component remains, LateUpdate copies the shield's GetState every frame and searches
 * again every two seconds while the shield is missing.
 */
using UnityEngine;
using System.Collections;

public class shieldBar : MonoBehaviour
{
	public Shield prototype;
	public bool disableWhenNoInstance = true;
	
	private PartTransparency partTransparency;
	private float instanceUpdateInterval = 2f;
	
	private float currPercents;
	private string keyPath;
	private Shield instance;
	
	private bool started = false;
	
	/// <summary>
	/// Starts at 0, so the first LateUpdate searches at once; later searches wait
	/// instanceUpdateInterval seconds of frame time.
	/// </summary>
	private float _instanceUpdateInterval;
	
	// Use this for initialization
	void Start ()
	{
		partTransparency = GetComponent<PartTransparency>();
		StartCoroutine(DelayedStart());
	}
	
	/// <summary>
	/// Started by Start; it waits one second so the shield object has time to appear.
	/// </summary>
	private IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(1);
		GameObject instanceObj = GameObject.Find(prototype.name);
		if (instanceObj) instance = instanceObj.GetComponent<Shield>();
		
		int count = 0;
		if (PlayerPrefs.HasKey(prototype.name + ".count")) count = PlayerPrefs.GetInt(prototype.name + ".count");
		if (count == 0)
		{
			partTransparency.percent = 0;
			gameObject.SetActive(false);
		}
		
		if (instance == null)
		{
			if (disableWhenNoInstance)
			{
				gameObject.SetActive(false);
			}
			else
			{
				float percent = 0;
				if (PlayerPrefs.HasKey(prototype.name + ".state")) percent = PlayerPrefs.GetFloat(prototype.name + ".state");
				partTransparency.percent = percent;
			}
			Destroy(this);
		}
	}
	
	private float GetState()
	{
		float result = 0;
		if (instance == null)
		{
			_instanceUpdateInterval -= Time.deltaTime;
			if (_instanceUpdateInterval <= 0)
			{
				GameObject instanceObj = GameObject.Find(prototype.name);
				if (instanceObj) instance = instanceObj.GetComponent<Shield>();
				_instanceUpdateInterval = instanceUpdateInterval;
			}
		}
		// While no shield is found, the bar reads 0.
		if (instance) result = instance.GetState();
		
		return result;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		partTransparency.percent = GetState();
	}
}
