/*
 * Keeps the renderer's shared material showing the chosen texture, setting it again whenever it
 * differs. The component removes itself if the texture or the renderer is missing.
 */
using UnityEngine;

public class SetTexture : MonoBehaviour 
{
	private Renderer renderer;
	public Texture2D texture;

	void Start () 
	{
		renderer = GetComponent<Renderer>();
		if (texture == null || renderer == null)
		{
			enabled = false;
			Destroy(this);
		}
	}
	
	void Update () 
	{
		if (renderer.sharedMaterial.mainTexture != texture)
		{
			// Because sharedMaterial is assigned, every renderer that uses this material shows the
			// texture.
			renderer.sharedMaterial.mainTexture = texture;
		}
	}
}
