/// <summary>
/// Debug trace strings written by spawners and events.
/// </summary>
public static class GUIDebug {

	public static string message = "";
	public static string debugValue = "";
}
