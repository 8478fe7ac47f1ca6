/*
 * Lists the two damage kinds, fire and physical.
 */
using UnityEngine;

public enum DamageType
{
	Fire,
	Physic
}
