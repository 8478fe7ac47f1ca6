using UnityEngine;

/// <summary>
/// An action run by a Button press, the back key or a trigger.
/// </summary>
public abstract class Activatable : MonoBehaviour {

	public abstract void Activate();
}
