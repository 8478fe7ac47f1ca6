/*
 * Launches a Rigidbody2D upward with a random horizontal velocity that points inward near the
 * screen edges. Once vertical speed reaches exactly zero, it clears any sideways drift.
 */
using UnityEngine;

public class Rocket : MonoBehaviour 
{
    public float Yforce;
    public float XRandLimitForce;
    /// <summary>
    /// These bounds are fractions of screen width, from 0 to 1, compared with the object's screen
    /// x.
    /// </summary>
    public float leftBoundX, rightBoundX;

    /// <summary>
    /// Кэшированный RigidBody2D.
    /// </summary>
    private Rigidbody2D rdBody;
    // Use this for initialization
    void Start()
    {
        rdBody = GetComponent<Rigidbody2D>();
        Vector3 PosFromScreen = Camera.main.WorldToScreenPoint(transform.position);
        
        // Left of leftBoundX, only rightward x velocity is picked. Example: at 0.05 with
        // leftBoundX 0.1, x is between 0 and XRandLimitForce.
        if ((PosFromScreen.x / Screen.width) <= leftBoundX)
        {
            rdBody.velocity = new Vector2(Random.Range(0, XRandLimitForce), Yforce);
        }
        else if ((PosFromScreen.x / Screen.width) >= rightBoundX)
        {
            rdBody.velocity = new Vector2(Random.Range(-XRandLimitForce, 0), Yforce); 
        }
        else
        {
            rdBody.velocity = new Vector2(Random.Range(-XRandLimitForce, XRandLimitForce), Yforce);
        }
            
        
    }

    // Update is called once per frame
    void Update()
    {
        // A vertical velocity of exactly zero also zeroes the horizontal velocity.
        if (rdBody.velocity.y == 0)
        {
            if (rdBody.velocity.x != 0)
            {
                rdBody.velocity = new Vector2(0,0); 
            }
        }
    }
}
