/*
 * Sets Unity's global Time.timeScale to the configured value on activation. A value of 0 freezes
 * scaled time.
 */
using UnityEngine;

public class SetTimeScale : Activatable 
{
	public float value;

	public override void Activate()
	{
		Time.timeScale = value;
	}
}
