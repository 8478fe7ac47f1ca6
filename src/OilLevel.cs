/*
 * Serializable per-level oil settings, adding bonus fire damage, bonus time and unholy damage to
 * DurationLevel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class OilLevel : DurationLevel {
	public float bonusFireDamage;
	public float bonusTime;
	public float unholyDamage;


}
