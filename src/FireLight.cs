/*
 * Makes a light flicker and drift around a point one unit above its parent using Perlin noise,
 * until Extinguish switches it off for good.
 */
using UnityEngine;

public class FireLight : MonoBehaviour {
	
	private float rnd;
	private bool burning = true;
	
	void Start () 
	{
		// Random offset so that each light samples a different stretch of noise.
		rnd = Random.value * 100;
	}
	
	void Update () 
	{
		
		if(burning){
		GetComponent<Light>().intensity = 2f * (Mathf.PerlinNoise(rnd+Time.time, rnd+1 + Time.time*1f));
		// Subtracting 0.5 centres each axis offset on zero.
		float rx = Mathf.PerlinNoise(rnd + (Time.time*2.0f), rnd+1 + (Time.time*2.0f)) - 0.5f;
		float ry = Mathf.PerlinNoise(rnd + 2.0f + (Time.time*2.0f), rnd + 3.0f + (Time.time*2.0f))-0.5f;
		float rz = Mathf.PerlinNoise(rnd + 4.0f + (Time.time*2.0f), rnd+5.0f + (Time.time*2.0f)) - 0.5f;
		transform.localPosition = Vector3.up + new Vector3(rx, ry, rz) * 1f;
		}
			
	}
	
	public void Extinguish()
	{
		burning = false;
		GetComponent<Light>().enabled = false;
	}
}
