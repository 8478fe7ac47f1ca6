/*
 * On activation, asks a DialogManager on the direct parent to close its dialogue window, and does
 * nothing if there is no parent or no manager.
 */
using UnityEngine;

public class CloseDialogueWindow : Activatable {

	// Use this for initialization
	public override void Activate() {
        
        if (transform.parent)
        {
            DialogManager dialogManager = transform.parent.GetComponent<DialogManager>();
            if (dialogManager)
            {
                dialogManager.CloseDialogueWindow();
            }
        }
	}
}
