/*
 * Drives the _TransparentPoint shader value on this renderer in play mode and, while
 * executeInEditor is set, in the editor. Start gives the renderer its own copy of the material so
 * changes don't reach the shared asset, and Update pushes percent only when it has changed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PartTransparency : MonoBehaviour 
{
	public float percent = 0f;
	private float _percent = 0f;
	public float multiplier = 1f;
	public bool executeInEditor = true;

	void Start()
	{
		if(!Application.isPlaying && !executeInEditor)
			return;

		_percent = -1f;

		Material material = null;

		if(GetComponent<Renderer>().sharedMaterial)
			material = new Material(GetComponent<Renderer>().sharedMaterial);
		else
			material = new Material(Resources.Load<Material>("Materials/PartTransparency2"));

		GetComponent<Renderer>().sharedMaterial = material;

		if(_percent != percent)
		{
			float temp = percent;
			// Maps percent around 0.5: percent 0.8 with multiplier 2 gives 0.5 + 0.3 * 2 = 1.1,
			// while a multiplier of 1 leaves it unchanged.
			temp = 0.5f + (temp - 0.5f) * multiplier;
			GetComponent<Renderer>().sharedMaterial.SetFloat("_TransparentPoint", temp);
			_percent = percent;
		}
	}
	
	void Update () 
	{
		if(!Application.isPlaying && !executeInEditor)
			return;

		if(_percent != percent)
		{
			float temp = percent;
			temp = 0.5f + (temp - 0.5f) * multiplier;
			GetComponent<Renderer>().sharedMaterial.SetFloat("_TransparentPoint", temp);
			_percent = percent;
		}
	}

	public void SetTransparency(float value)
	{
		percent = value;
		float temp = percent;
		temp = 0.5f + (temp - 0.5f) * multiplier;
		GetComponent<Renderer>().sharedMaterial.SetFloat("_TransparentPoint", temp);
	}
}
