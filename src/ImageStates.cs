/*
 * Shows one sprite from a list by state index on this object's SpriteRenderer; out-of-range
 * indices are ignored.
 */
using UnityEngine;

[System.Serializable]
public class ImageStates : MonoBehaviour {

    public Sprite[] images;
    SpriteRenderer spriteRenderer;

	void Start () {
	  
	}
	
    public void SwitchState(int stateIndex)
    {
        // The renderer is fetched again on every call.
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (stateIndex >= 0 && stateIndex < images.Length)
        {
            spriteRenderer.sprite = images[stateIndex];
        }
    }
}
