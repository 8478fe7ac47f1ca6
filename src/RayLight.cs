/*
 * Gives this renderer its own copy of its material at start, then writes color and intensity into
 * it every frame, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RayLight : MonoBehaviour {

	public Color color;
	public float intensity;

	void Start()
	{
		var m = new Material(GetComponent<Renderer>().sharedMaterial);
		m.name = (Random.value * 100).ToString();
		GetComponent<Renderer>().material  = m ;
	}

	void Update () 
	{
		GetComponent<Renderer>().sharedMaterial.SetColor("_Color", color);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Intensity", intensity);
	}
}
