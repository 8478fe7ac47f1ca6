/*
 * Adds nothing to Charge; it is the same charge under another type.
 */
using UnityEngine;

public class Projectile : Charge
{
}
