/*
 * Declares the contract for characters that attack and take float damage.
 */
using UnityEngine;

public interface ICharacter
{
	void Attack();
	void ReceiveDamage(float damage);
}
