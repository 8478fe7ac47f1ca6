/*
 * When activated, asks the TooltipProcessor on tooltipProc to show the message for group and id;
 * nothing happens if tooltipProc is unset.
 */
using UnityEngine;

public class ShowToolTipLocal : Activatable 
{
	public GameObject tooltipProc;
	public string group;
	public string id;

	public override void Activate()
	{
		if (tooltipProc)
		{
			TooltipProcessor tPro = tooltipProc.GetComponent<TooltipProcessor>();
			tPro.ShowLocalMessage(group, id);
		}
	}
}
