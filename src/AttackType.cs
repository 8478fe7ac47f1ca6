/*
 * Lists attack kinds; None sits mid-list, so it is not the zero default.
 */
using UnityEngine;

public enum AttackType
{
	Melee,
	Ranged,
	Siege,
	None,
	Platform
}
