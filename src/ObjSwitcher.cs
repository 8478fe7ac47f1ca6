/*
 * Activate turns on each listed object and then turns off the others, skipping empty entries, so
 * an object in both lists ends inactive.
 */
using UnityEngine;

public class ObjSwitcher : Activatable 
{
	public Transform[] objsToActivate;
	public Transform[] objsToDeactivate;

	public override void Activate()
	{
		foreach(Transform obj in objsToActivate)
		{
			if(obj)
			{
				obj.gameObject.SetActive(true);
			}
		}

		foreach(Transform obj in objsToDeactivate)
		{
			if(obj)
			{
				obj.gameObject.SetActive(false);
			}
		}
	}
}
