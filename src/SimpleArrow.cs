using UnityEngine;

/// <summary>
/// A Projectile subclass that adds nothing of its own.
/// </summary>
public class SimpleArrow : Projectile {
}
