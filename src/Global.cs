using UnityEngine;

/// <summary>
/// The level's state and statistics, on the scene object "global".
/// </summary>
public class Global : MonoBehaviour {

	public static Global Instance;

	public GameState state = GameState.Running;

	// Grid cell size in percent of the screen width.
	public float cellSize = 10;
	public float scale = 1;
	public string nextLevel;
	public string currentLevelName;
	public float goldReward;
	public bool useTempItems;
	public bool dropGold = true;

	public float goldEarned;
	public float bonusGold;
	public int shotsCount;
	public int succsessShotsCount;
	public int kills;

	void Awake () {
		Instance = this;
	}
}
