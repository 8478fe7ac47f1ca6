using UnityEngine;

/// <summary>
/// Marks the last level's map button, which NavigationWindow leaves pointing where it is.
/// </summary>
public class FinalLevelCheck : MonoBehaviour {
}
