/*
 * Fades a sprite out or in while moving the parent up by moveSpeed each frame, until alpha reaches
 * its limit.
 */
using UnityEngine;

public class MoveAndFade : Activatable {

  public SpriteRenderer spriteToFade;
  public float fadeSpeed;
  public float moveSpeed;
  public bool isActivated = false;
  public enum Mode { Out = 0, In = 1 }
  public Mode mode;

  void Start () {
	
  }
	
  // Update is called once per frame
  void Update () {
    // Steps are per frame, not scaled by time. Fading out uses four times fadeSpeed: with
    // fadeSpeed 0.05 the alpha drops 0.2 per frame, so 1 reaches 0 in five frames.
    if (isActivated) {
      Color color = spriteToFade.color;
      if (mode == Mode.Out) {
        color.a -= fadeSpeed * 4;
        // Clamping alpha and clearing isActivated stops both the fade and the movement on the same
        // frame.
        if (color.a <= 0) {
          color.a = 0;
          isActivated = false;
        }
        spriteToFade.color = color;
        if (transform.parent) {
          transform.parent.Translate(0, moveSpeed, 0);
        }
      } else {
        color.a += fadeSpeed;
        if (color.a >= 1) {
          color.a = 1;
          isActivated = false;
        }
        spriteToFade.color = color;
        if (transform.parent) {
          transform.parent.Translate(0, moveSpeed, 0);
        }
      }
    }
  }

  public override void Activate () {
    isActivated = true;
  }

  /// <summary>
  /// Sets alpha directly, for example to prepare a fade-in from 0.
  /// </summary>
  public void SetTransparency (float value) {
    Color color = spriteToFade.color;
    color.a = value;
    spriteToFade.color = color;
  }
}
