/*
 * Relays 2D trigger enter, stay and exit events to every listener, each event only when its flag
 * is set. Each relay uses the same message name and passes the collider, skipping null or
 * destroyed listeners and ignoring listeners that have no handler.
 */
using UnityEngine;

public class ColliderMsgSender : MonoBehaviour {
	
	public GameObject[] listeners;
	public bool onTriggerEnter;
	public bool onTriggerExit;
	public bool onTriggerStay;

    void OnTriggerEnter2D(Collider2D collider)
    {
	    if(onTriggerEnter)
		{
			SendMsg("OnTriggerEnter2D", collider);
		}
	}

    void OnTriggerStay2D(Collider2D collider)
    {
        if (onTriggerStay)
        {
            SendMsg("OnTriggerStay2D", collider);
        }
    }

	void OnTriggerExit2D(Collider2D collider)
    {
	    if(onTriggerExit)
		{
			SendMsg("OnTriggerExit2D", collider);
		}
	}

	void SendMsg(string msg, Collider2D value)
	{
		foreach(GameObject obj in listeners)
		{
			if(obj)
			{
				obj.SendMessage(msg, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
