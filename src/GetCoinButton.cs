using UnityEngine;

/// <summary>
/// A dropped coin: chance is its drop probability; a tap adds its gold once, while its
/// DropAnimationActivatable flies it to the gold display.
/// </summary>
public class GetCoinButton : Activatable {

	public float chance = 0.25f;
	public float value = 1;

	private bool taken;

	public override void Activate () {
		if (taken) {
			return;
		}
		taken = true;
		AddGold.Add(value, string.Empty, string.Empty, string.Empty);
	}
}
