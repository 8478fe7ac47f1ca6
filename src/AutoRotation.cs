/*
 * Declares empty Start and Update, so the component does nothing.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
