/*
 * Runs a carousel of item sockets for the shop. The sockets are the "ImageButton" children under
 * "Sockets", each parent named by its offset from the centre: "0", "1", "-1" and so on. On load,
 * the centre socket shows the start item, and sockets to either side show the next and previous
 * items, wrapping around the list. Lists longer than seven recentre on every move; shorter lists
 * stay put and only the highlight moves. Each selection is reported to itemsController with
 * OnSetItemIndex, and the info button is refreshed when it is active.
 */
using UnityEngine;

public class ShopItemNavigationPanel : MonoBehaviour
{
	public Transform itemsController;
	private Transform[] items;

	/// <summary>
	/// The "ImageButton" of each child of "Sockets", in child order.
	/// </summary>
	private Transform[] sockets;
	private bool started;

	/// <summary>
	/// The highlighted socket has width 6.5 and alpha 1; the others get width 5 and alpha 0.65.
	/// </summary>
	private Transform selectedSocket;
	/// <summary>
	/// The item index shown in the centre socket "0".
	/// </summary>
	private int startIndex;

	private int categoryIndex;

	/// <summary>
	/// The selected item index for lists of seven or fewer items.
	/// </summary>
	private int index;

	public GameObject infoButton;

	/// <summary>
	/// OnItemsLoad also calls this when a message arrives before Start, so that sockets exist.
	/// </summary>
	void Start()
	{
		started = true;

		var socketsParent = transform.FindChild("Sockets");
		if (socketsParent)
		{
			sockets = new Transform[socketsParent.childCount];
			for(int i = 0; i < socketsParent.childCount; i++)
			{
				sockets[i] = socketsParent.GetChild(i).FindChild("ImageButton");
			}
		}
	}

	/// <summary>
	/// args holds the item Transforms, then the category index, as sent by ShopItemsController.
	/// </summary>
	void OnItemsLoad(object[] args)
	{
		if (!started)
		{
			Start();
		}

		items = args[0] as Transform[];
		categoryIndex = (int)args[1];
		ClearSockets();
		LoadSockets();
	}

	void LoadSockets()
	{
		LoadSockets(0);
	}

	void LoadSockets(int startIndex)
	{
		if (sockets == null)
		{
			return;
		}

		// Wraps by one step only: -1 becomes the last item, and items.Length becomes 0.
		if (startIndex < 0)
		{
			startIndex = items.Length - 1;
		}
		if (startIndex >= items.Length)
		{
			startIndex = 0;
		}
		this.startIndex = startIndex;

		Transform socket = GetSocketByIndex(0);
		FillSocket(socket, startIndex);

		if (!selectedSocket)
		{
			selectedSocket = socket;
		}
		else
		{
			SwapSelection(ref selectedSocket, socket);
		}

		// With at least as many items as sockets, each side gets half of the remaining sockets, so
		// 9 sockets give 4 per side. With fewer items, each item appears once: 6 items fill 3
		// sockets right and 2 left, and 5 items fill 2 on each side.
		if (items.Length >= sockets.Length)
		{
			FillSockets(1, startIndex, (sockets.Length - 1) / 2);
			FillSockets(-1, startIndex, (sockets.Length - 1) / 2);
		}
		else
		{
			if (items.Length % 2 == 0)
			{
				FillSockets(1, startIndex, items.Length / 2);
				FillSockets(-1, startIndex, items.Length / 2 - 1);
			}
			else
			{
				FillSockets(1, startIndex, (items.Length - 1) / 2);
				FillSockets(-1, startIndex, (items.Length - 1) / 2);
			}
		}

		// For seven or fewer items, the highlight moves to socket "-3" below, and item 4 is
		// reported to the controller.
		if (items.Length <= 7)
		{
			index = 4;
		}
		else
		{
			index = 0;
		}

		if (items.Length <= 7)
		{
			SwapSelection(ref selectedSocket, GetSocketByIndex(-3));
			itemsController.SendMessage("OnSetItemIndex", 4);
		}
	}

	/// <summary>
	/// Handles a socket press, where sender is the socket's parent and the pressed ImageButton's
	/// item index becomes the selection. Longer lists recentre on that item; shorter lists only
	/// move the highlight.
	/// </summary>
	void OnSetItemIndex(Transform sender)
	{
		if (sender == null)
		{
			return;
		}

		var socket = sender.FindChild("ImageButton");
		index = socket.GetComponent<SetItemIndex>().itemIndex;
		itemsController.SendMessage("OnSetItemIndex", index);

		if (items.Length > 7)
		{
			ClearSockets();
			LoadSockets(index);
		}
		else
		{
			if (selectedSocket)
			{
				selectedSocket.GetComponent<SpriteSizing>().width = 5;
				var selectedRenderer = selectedSocket.GetComponent<SpriteRenderer>();
				Color selectedColor = selectedRenderer.color;
				selectedColor.a = 0.65f;
				selectedRenderer.color = selectedColor;

			}

			socket.GetComponent<SpriteSizing>().width = 6.5f;
			var socketRenderer = socket.GetComponent<SpriteRenderer>();
			Color socketColor = socketRenderer.color;
			socketColor.a = 1f;
			socketRenderer.color = socketColor;

			selectedSocket = socket;
		}

		if (infoButton != null)
		{
			if (infoButton.activeInHierarchy)
			{
				infoButton.SendMessage("OnRefresh");
			}
		}
	}


	void SelectSocket(int index)
	{
	}

	/// <summary>
	/// Dims and shrinks the old socket and enlarges and brightens the new one. The ref then makes
	/// the new socket the selection, so passing selectedSocket updates the field. oldSelected must
	/// not be null.
	/// </summary>
	void SwapSelection(ref Transform oldSelected, Transform newSelected)
	{
		oldSelected.GetComponent<SpriteSizing>().width = 5;
		SpriteRenderer sr = oldSelected.GetComponent<SpriteRenderer>();
		Color color = sr.color;
		color.a = 0.65f;
		sr.color = color;

		newSelected.GetComponent<SpriteSizing>().width = 6.5f;
		sr = newSelected.GetComponent<SpriteRenderer>();
		color = sr.color;
		color.a = 1f;
		sr.color = color;

		oldSelected = newSelected;
	}

	/// <summary>
	/// Moves the selection by value steps. Longer lists recentre at startIndex + value, which
	/// LoadSockets wraps once. Shorter lists wrap index to the other end and highlight the socket
	/// holding it; for example, with 5 items, index 4 plus 1 gives 0.
	/// </summary>
	void OnSetIndex(int value)
	{
		if (items.Length > 7)
		{
			ClearSockets();
			LoadSockets(startIndex + value);
		}
		else
		{
			int newIndex = index + value;
			if (newIndex >= items.Length)
			{
				newIndex = 0;
			}
			else if (newIndex < 0)
			{
				newIndex = items.Length - 1;
			}

			print (newIndex);

			index = newIndex;
			Transform socket = null;
			// If no socket holds newIndex, the highlight stays where it was.
			foreach(var s in sockets)
			{
				if (s.GetComponent<SetItemIndex>().itemIndex == newIndex)
				{
					socket = s;
					break;
				}
			}

			if (socket)
			{
				SwapSelection(ref selectedSocket, socket);
			}
		}


		if (infoButton != null)
		{
			if (infoButton.activeInHierarchy)
			{
				infoButton.SendMessage("OnRefresh");
			}
		}
	}

	void OnSetIndexAndPress(int value)
	{
		OnSetIndex(value);
		// After moving, the selected socket is the one pressed: the centre "0" once a longer list
		// has recentred, the highlighted one in a list of seven or fewer.
		Transform socket = selectedSocket;
		if (socket != null)
		{
			// Presses the first Button found on the socket or its children; a socket without one
			// is not pressed.
			Button button = socket.GetComponentInChildren<Button>();
			if (button != null)
			{
				button.Press();
			}
		}
	}

	/// <summary>
	/// The controller sends the items again only if its category differs from the one this panel
	/// last loaded.
	/// </summary>
	public void UpdateItems()
	{
		itemsController.SendMessage("OnRequestPanelUpdate", categoryIndex, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Sets every socket's sprite to empty and its item index to -1; requires the sockets to have
	/// been found.
	/// </summary>
	void ClearSockets()
	{
		foreach (var s in sockets)
		{
			s.GetComponent<SpriteRenderer>().sprite = null;
			s.GetComponent<SetItemIndex>().itemIndex = -1;
		}
	}

	/// <summary>
	/// Matches on the parent's name, so an index of 2 finds the child of "2". Returns null when no
	/// socket matches.
	/// </summary>
	Transform GetSocketByIndex(int index)
	{
		foreach(var socket in sockets)
		{
			if (socket.parent.gameObject.name == index.ToString())
			{
				return socket;
			}
		}

		print("socket was not found! Index : " + index.ToString());
		return null;
	}

	void FillSocket(Transform socket, int itemIndex)
	{
		// The index stored here is the one the socket's SetItemIndex reports when it is pressed.
		socket.GetComponent<SetItemIndex>().itemIndex = itemIndex;
		socket.localScale = new Vector3(0, 0);
		socket.GetComponent<SpriteRenderer>().sprite = items[itemIndex].GetComponent<Item>().image;
	}

	/// <summary>
	/// Fills sockets 1 to n steps away in the given direction with consecutive items from
	/// startIndex, wrapping at either end. For example, with 5 items, start 4, direction 1 and n 2,
	/// sockets "1" and "2" get items 0 and 1.
	/// </summary>
	void FillSockets(int direction, int startIndex, int n)
	{
		int distance = 1;
		int newIndex = startIndex + direction;
		while (distance <= n)
		{
			var currSocket = GetSocketByIndex(distance * direction);

			if (newIndex >= items.Length)
			{
				newIndex = 0;
			}
			if (newIndex < 0)
			{
				newIndex = items.Length - 1;
			}
			FillSocket(currSocket, newIndex);

			distance++;
			newIndex += direction;
		}
	}
}
