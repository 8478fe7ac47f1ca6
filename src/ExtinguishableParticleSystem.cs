/*
 * Gathers the particle systems on this object and its children so Extinguish can stop them all
 * from emitting.
 */
using UnityEngine;

public class ExtinguishableParticleSystem: MonoBehaviour {
	private ParticleSystem[] systems;
	public float multiplier = 1;
	// Use this for initialization
	void Start () {
		systems = GetComponentsInChildren<ParticleSystem>();
	}
	
	/// <summary>
	/// Relies on Start having already filled systems.
	/// </summary>
	public void Extinguish (){
		foreach(ParticleSystem s in systems){
			s.enableEmission = false;
		}
	}
}
