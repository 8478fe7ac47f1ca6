using UnityEngine;

public class ApplicationInit : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		// Keeps the screen on during play without touch input.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
