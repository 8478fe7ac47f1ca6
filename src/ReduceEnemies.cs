/*
 * Holds a prototype list, two chance values and a money flag, with no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReduceEnemies : MonoBehaviour {

	public List<Transform> prototypes;
	Global global;

	public float startChance = 20;
	public float additionalChance = 10;

	float chance;

	public bool addMoney = true;
}
