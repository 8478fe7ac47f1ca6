/*
 * On activation, presses the Button on each object named in buttonNames, skipping names that have
 * no object or no Button.
 */
using UnityEngine;

public class PressButton : Activatable {

	public string[] buttonNames;

	GameObject button;

	public override void Activate()
	{
		foreach(string s in buttonNames)
		{
			button = GameObject.Find(s);
			if(button && button.GetComponent<Button>())
			{
				button.GetComponent<Button>().Press();
			}
		}
	}
}
