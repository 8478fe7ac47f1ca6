using UnityEngine;

/// <summary>
/// Turns the object to face its 2D velocity while moving.
/// </summary>
public class CustomPhysics : MonoBehaviour {
	
	Transform gravity;
	Vector3 lastPos;
	// Use this for initialization
	void Start () {
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        
        if (GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().velocity != Vector2.zero)
		{
            transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody2D>().velocity);
            // The -90 yaw corrects the orientation produced by LookRotation.
            transform.Rotate(0, -90, 0);
		}
	}
}
