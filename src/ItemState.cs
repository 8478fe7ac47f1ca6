using UnityEngine;

/// <summary>
/// One visual state of a placed item: its object is shown while the state is current.
/// </summary>
public class ItemState : MonoBehaviour {
}
