using UnityEngine;
using Achievements;

/// <summary>
/// Holds an achievement id set in the inspector; Start does nothing.
/// </summary>
public class AchievmentInfoLoader : MonoBehaviour {
	public string achievment_id;
	// Use this for initialization
	void Start () {

	}
}
