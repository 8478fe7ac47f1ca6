/*
 * On activation, sends value as an OnAddIndex message to obj, if one is set; the message needs no
 * receiver.
 */
using UnityEngine;

public class AddIndex : Activatable {

	public int value;
	public Transform obj;

	public override void Activate()
	{
		if (obj)
		{
			obj.SendMessage("OnAddIndex", this.value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
