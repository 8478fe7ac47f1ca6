/*
 * Passes the configured string value with the named message to each non-null target object.
 */
using UnityEngine;

public class MessageSender : Activatable {

  public GameObject[] objs;
  public string message;
  public string value;

  public override void Activate () {
    foreach (GameObject obj in objs) {
      if (obj) {
        obj.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
      }
    }
  }
}
