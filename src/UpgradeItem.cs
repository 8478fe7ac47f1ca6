using UnityEngine;

/// <summary>
/// Shop button that raises "&lt;itemName&gt;.level" to nextLevel for cost gold.
/// </summary>
public class UpgradeItem : MonoBehaviour {

	public string itemName;
	public int nextLevel;
	public float cost;
}
