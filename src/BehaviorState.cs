/*
 * Internal behavior states, with Undefined as the default zero value.
 */
using UnityEngine;

internal enum BehaviorState
{
	Undefined,
	Attacking,
	Moving,
	Assembling
}
