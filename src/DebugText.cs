using UnityEngine;

/// <summary>
/// Holds a shared text buffer and copies it into this object's TextMesh every frame.
/// </summary>
public class DebugText : MonoBehaviour 
{
    public static string text;

	// Use this for initialization
	void Awake ()
    {
        // Awake clears any text appended before this object loaded.
        text = string.Empty;
	}
	
	// Update is called once per frame
	void Update ()
    {
        GetComponent<TextMesh>().text = text;
	}
}
