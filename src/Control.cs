using UnityEngine;

/// <summary>
/// Marks input and control colliders, which projectiles pass through.
/// </summary>
public class Control : MonoBehaviour {
}
