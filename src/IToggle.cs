/*
 * Declares a two-method contract for objects switched on and off.
 */
using UnityEngine;

public interface IToggle
{
	void Activate();
	void Deactivate();
}
