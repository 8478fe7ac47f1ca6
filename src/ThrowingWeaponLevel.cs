/*
 * Serializable Level subclass that holds a min and max damage range and a divergence value.
 */
using UnityEngine;

[System.Serializable]
public class ThrowingWeaponLevel : Level
{
	public float minDamage;
	public float maxDamage;
	public float divergence;
}
