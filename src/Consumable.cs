using UnityEngine;

/// <summary>
/// Base for items whose Consume does nothing unless a subclass overrides it.
/// </summary>
public class Consumable : Item {

	public virtual void Consume() {}
}
