/*
 * Swaps menus by hiding the parent menu and showing the target menu.
 */
using UnityEngine;

public class MoveToMenu : Activatable {

  public GameObject targetMenu;

  public override void Activate () {
    transform.parent.gameObject.SetActive(false);
    targetMenu.SetActive(true);
  }
}
