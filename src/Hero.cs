using UnityEngine;

/// <summary>
/// The player character on the scene object "Hero".
/// </summary>
public class Hero : GameCharacter {

	public int bowStringMode;

	public void UpdateWeapon () {
	}
}
