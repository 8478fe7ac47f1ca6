/*
 * When activated, sends OnDeselect to every child of its grandparent, its own parent included, and
 * dims its sprite to alpha 0.3. It then writes the item's info lines into the TextMesh children of
 * "Info", blanking any child beyond the available lines.
 */
using UnityEngine;

public class ShowSkillInfo : Activatable
{
	private SpriteRenderer sprite;
	private Transform info;
	private Item item;
	private bool started;
	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SpriteRenderer>();
		// "Info" is looked up under the great-grandparent, and the parent must carry a
		// SkillListItem.
		info = transform.parent.parent.parent.FindChild("Info");
		item = transform.parent.GetComponent<SkillListItem>().GetItem();
		started = true;
	}

	public override void Activate()
	{
		if (!started)
		{
			// Start runs here if Activate is called before Unity has called Start.
			Start();
		}

		foreach(Transform t in transform.parent.parent)
		{
			t.gameObject.SendMessage("OnDeselect", SendMessageOptions.DontRequireReceiver);
		}
		Color color = sprite.color;
		color.a = 0.3f;
		sprite.color = color;
		for(int i = 0; i < info.childCount; i++)
		{
			if (i < item.info.Length)
			{
				info.GetChild(i).GetComponent<TextMesh>().text = item.info[i];
			}
			else
			{
				info.GetChild(i).GetComponent<TextMesh>().text = string.Empty;
			}
		}
	}
}
