using UnityEngine;

public class SetItemIndex : Activatable
{
	public Transform target;
	public int itemIndex = -1;
	public bool isOnPanelButton = true;

	/// <summary>
	/// Falls back to a scene-wide lookup by name only when no target was assigned in the inspector.
	/// </summary>
	void Start()
	{
		if (target == null)
		{
			GameObject panel = GameObject.Find("NavigationPanel");
			if (panel != null)
			{
				target = panel.transform;
			}
		}
	}

	public override void Activate()
	{
		// Target may still be null if no "NavigationPanel" object existed at Start; then
		// activation does nothing.
		if (target)
		{
			if (isOnPanelButton)
			{
				// Panel buttons send their parent transform, not an index; the panel reads the
				// index from the socket under that parent.
				target.SendMessage("OnSetItemIndex", transform.parent, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// Other buttons send itemIndex as a step for the panel to move by, then the selected
				// socket is pressed.
				target.SendMessage("OnSetIndexAndPress", itemIndex, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
