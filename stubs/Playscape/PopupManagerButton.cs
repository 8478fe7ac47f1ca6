// Stand-in for the game's Playscape popup manager (PopupManagerButton): popups are recorded, no ad is shown.
using System.Collections.Generic;

public class PopupManagerButton
{
	public static readonly PopupManagerButton Instance = new PopupManagerButton();

	public readonly List<string> popups = new List<string>();

	public void ShowPopup(string popupId, string textKey, int n) { popups.Add(popupId + " " + textKey + " " + n); }
}
