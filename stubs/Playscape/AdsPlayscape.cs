// Stand-in for the game's Playscape ads wrapper (AdsPlayscape): no ad is ever shown, so double gold stays off
// unless a test calls SetGoldX2(true).
public class AdsPlayscape
{
	public static readonly AdsPlayscape Instance = new AdsPlayscape();

	bool goldX2;

	// Test hook only.
	public void SetGoldX2(bool value) { goldX2 = value; }

	public bool IsGoldX2() { return goldX2; }

	public void ResetGoldX2() { goldX2 = false; }
}
