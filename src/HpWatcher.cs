using UnityEngine;

/// <summary>
/// Hp bar above a character: shows the parent GameCharacter's share of hp through PartTransparency.
/// </summary>
public class HpWatcher : MonoBehaviour {

	private GameCharacter character;
	private PartTransparency partTransparency;

	void Start () {
		character = GetComponentInParent<GameCharacter>();
		partTransparency = GetComponent<PartTransparency>();
	}

	void Update () {
		if (character && partTransparency && character.GetMaxHp() > 0) {
			partTransparency.percent = character.hp / character.GetMaxHp();
		}
	}
}
