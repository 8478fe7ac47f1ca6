/*
 * Stat bonuses applied to spawned enemies once the given seconds of play have passed.
 */
using UnityEngine;
using System;



[Serializable]
public class EnemyParams {
	
	public float seconds;
	public float speed;
	public float damage;
	public float hp;
	
}
