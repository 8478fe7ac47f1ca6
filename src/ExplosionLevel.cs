/*
 * Serializable per-level settings for explosion damage and its radius in cells.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionLevel : Level {
	public float explosionDamage;
	public float cellRadius;


}
