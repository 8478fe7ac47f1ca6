/*
 * On activation, subtracts value from energy unless the result would be negative.
 */
using UnityEngine;

public class ReduceEnergy : Activatable {

	public double value;

	public override void Activate()
	{
		var energy = Energy.Value;
		
		if(energy - value >= 0)
		{
			Energy.Value = energy - value;
		}
	}
}
