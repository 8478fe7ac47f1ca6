/*
 * Data component that pairs a DamageType with a resistance value and has no logic.
 */
using UnityEngine;

public class Resist : MonoBehaviour {
	public DamageType type;
	public float value;
}
