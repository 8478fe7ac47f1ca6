/*
 * Serializable per-level settings for damage dealt per tick over a total time.
 */
using UnityEngine;

[System.Serializable]
public class DamageOverTimeLevel : Level {
	public float damagePerTick;
	public float totalTime;


}
