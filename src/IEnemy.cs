/*
 * Declares a single Move method for enemy implementations.
 */
using UnityEngine;

public interface IEnemy
{
	void Move();
}
