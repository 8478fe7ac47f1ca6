/*
 * Plays one randomly chosen extinguish sound on this object's AudioSource when it starts.
 */
using UnityEngine;

public class SmokeParticles : MonoBehaviour {
	
	public AudioClip[] extinguishSounds;
	
	void Start () {
		GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
		GetComponent<AudioSource>().Play();
		
	}
	
}
