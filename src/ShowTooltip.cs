/*
 * When activated, passes msg to the TooltipProcessor on tooltipProc; nothing happens if
 * tooltipProc is unset.
 */
using UnityEngine;

public class ShowTooltip : Activatable 
{
	public GameObject tooltipProc;
	public string msg;

	public override void Activate()
	{
		if (tooltipProc)
		{
			TooltipProcessor tPro = tooltipProc.GetComponent<TooltipProcessor>();
			tPro.ShowMessage(msg);
		}
	}
}
