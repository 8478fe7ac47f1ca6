/*
 * Reports a level start to Playscape analytics with "Level" removed from the scene name, so
 * "Level7" becomes "7", and an empty parameter set.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelStartedEvent : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Dictionary<string, double> param = new Dictionary<string, double>();
		Playscape.Analytics.Report.Instance.ReportLevelStarted(Application.loadedLevelName.Replace("Level", string.Empty), param);
	}

}
