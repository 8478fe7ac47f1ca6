/*
 * Ties a saved PlayerPrefs string to a cyclic position in the values list. Start restores the
 * position and reports it through OnSetIndex, or seeds the first value when nothing is saved.
 * OnNext and OnPrev step with wrap-around and save the new string.
 */
using UnityEngine;

public class KeyValueList : MonoBehaviour {
  int index;
  public string key;
  public string[] values;

  void Start () {
    // If the saved string matches no entry, index stays 0 and no OnSetIndex message is sent.
    if (PlayerPrefs.HasKey(key)) {
      string currentValue = PlayerPrefs.GetString(key);
      for (int i = 0; i < values.Length; i++) {
        if (values[i] == currentValue) {
          index = i;
          gameObject.SendMessage("OnSetIndex", index, SendMessageOptions.DontRequireReceiver);
          break;
        }
      }
    } else {
      if (values.Length > 0) {
        PlayerPrefs.SetString(key, values[0]);
      }
      gameObject.SendMessage("OnSetIndex", 0, SendMessageOptions.DontRequireReceiver);
      index = 0;
    }
  }

  void OnNext() {
    // Wraps past the end back to 0; for example, with three values, index 2 becomes 0.
    index++;
    if (index >= values.Length) {
      index = 0;
    }
    PlayerPrefs.SetString(key, values[index]);
  }

  void OnPrev() {
    index--;
    if (index < 0) {
      index = values.Length - 1;
    }
    print(values[index]);
    PlayerPrefs.SetString(key, values[index]);
  }

}
