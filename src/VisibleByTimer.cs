/*
 * Hides a sprite group, then reveals it after a delay. Start makes each child not tagged
 * "Optional" transparent when fading is set and inactive when disable is set. Once time seconds
 * have passed, Update reactivates those children and raises their alpha by 0.2 per frame, removing
 * this component at full alpha.
 */
using UnityEngine;

public class VisibleByTimer : MonoBehaviour {

    public float time;
    float timer;
    public bool disable = false;
    public bool fading = false;

    void Start() {
        foreach(Transform child in transform) {
            // Every child not tagged "Optional" needs a SpriteRenderer.
            SpriteRenderer s = child.GetComponent<SpriteRenderer>();
            if (child.tag == "Optional") {
                continue;
            }

            if (fading) {
                Color tempc = s.color;
                tempc.a = 0;
                s.color = tempc;
            }

            if (disable) {
                s.gameObject.SetActive(false);
            }
        }

        timer = time;
    }

    void Update() {
        if (timer >= 0) {
            timer -= Time.deltaTime;
        } else {
            Color color = new Color(1, 1, 1, 1);

            foreach (Transform child in transform) {
                SpriteRenderer s = child.GetComponent<SpriteRenderer>();
                if (child.tag == "Optional") {
                    continue;
                }

                if (disable) {
                   s.gameObject.SetActive(true);
                }

                if (fading) {
                    color = s.color;
                    color.a += 0.2f;
                    s.color = color;
                }
            }

            if (disable) {
                disable = false;
            }

            // Only the last child's alpha is checked; without fading, color keeps its opaque start
            // value, so the component removes itself on the first frame after the delay.
            if (color.a >= 1) {
                Destroy(this);
            }
        }
    }

}
