// Stand-in for the game's Playscape popup manager (PopupManagerButton): no popup or ad is shown.
public class PopupManagerButton
{
	public static readonly PopupManagerButton Instance = new PopupManagerButton();

	public void ShowPopup(string popupId, string textKey, int n) { }
}
