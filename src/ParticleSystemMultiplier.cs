/*
 * Only stores a public multiplier value, and its Start does nothing.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour {
	public float multiplier = 1;
	void Start () {
	
	}
	
}
