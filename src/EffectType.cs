/*
 * Lists the two status effects, freeze and oiled.
 */
using UnityEngine;

public enum EffectType
{
	Freeze,
	Oiled
}
