/*
 * Shows its sprite fully opaque only when PlayerPrefs holds a positive "<level>.stars" value for
 * the level named by the first LoadLevel under its parent, otherwise fully transparent; a missing
 * key counts as zero stars, and the check runs once, in Start.
 */
using UnityEngine;

public class VisibleWhenLevelCompleted : MonoBehaviour {

    void Start() {
        string levelName = string.Empty;
        if (transform.parent) {
            LoadLevel levelBtn = transform.parent.GetComponentInChildren<LoadLevel>();
            if (levelBtn) {
                levelName = levelBtn.levelName;
            }
        }

        int stars = 0;
        if (PlayerPrefs.HasKey(levelName + ".stars")) {
            stars = PlayerPrefs.GetInt(levelName + ".stars");
        }

        if(stars > 0) {
            Color temp = GetComponent<SpriteRenderer>().color;
            temp.a = 1;
            GetComponent<SpriteRenderer>().color = temp;
        } else {
            Color temp = GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            GetComponent<SpriteRenderer>().color = temp;
        }
    }
}
