/*
 * Serializable enum of animator parameter kinds, with Invalid as the default zero value.
 */
using UnityEngine;

#region Animator holder
[System.Serializable]
public enum AnimatorParameters
{
	Invalid,
	Bool,
	Trigger,
	Int
}
#endregion
