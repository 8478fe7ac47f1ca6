/*
 * Keeps a 0/1 flag in PlayerPrefs under key, flipping it on each activation and announcing it
 * through OnGetKeyValue.
 */
using UnityEngine;

public class KeyValueSwitch : Activatable {
  public string key;
  public int value = 1;

  /// <summary>
  /// Loads before sending, so listeners start with the saved flag rather than the inspector
  /// default.
  /// </summary>
  public void Start () {
    GetValue();
    SendValue();
  }

  public override void Activate () {
    SwitchValue();
    SendValue();
  }

  void GetValue () {
    if (PlayerPrefs.HasKey(key)) {
      value = PlayerPrefs.GetInt(key);
    }
  }
  
  void SwitchValue () {
    // Any value other than 1, including a stored 5, switches to 1.
    if (value == 1) {
      value = 0;
    } else {
      value = 1;
    }
    PlayerPrefs.SetInt(key, value);
  }

  void SendValue () {
    gameObject.SendMessage("OnGetKeyValue", value, SendMessageOptions.DontRequireReceiver);
  }
  
}
