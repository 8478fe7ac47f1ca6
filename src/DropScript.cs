/*
 * Base for objects that act when released, through Drop.
 */
using UnityEngine;

public abstract class DropScript : MonoBehaviour {

	public abstract void Drop();

}
