/*
 * Sets the application's target frame rate to value when this object starts.
 */
using UnityEngine;

public class SetApplicationTargetFPS : MonoBehaviour 
{
	public int value;

	void Start ()
	{
		Application.targetFrameRate = value;
	}
}
