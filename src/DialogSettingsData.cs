using System;
using UnityEngine;

/// <summary>
/// Placement and sizing of a dialog window, plus its show/hide flags.
/// </summary>
[Serializable]
public class DialogSettingsData
{
	public Vector2[] definedPositions = new Vector2[0];
	public float heightStep = 5f;
	public float timeToHide;
	public bool isShowed;
	public bool isHiden;
}
