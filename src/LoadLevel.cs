/*
 * An Activatable whose Activate loads the scene named by levelName.
 */
using UnityEngine;

public class LoadLevel : Activatable {

	public string levelName;

	public override void Activate () {
		Application.LoadLevel(levelName);
	}
}
