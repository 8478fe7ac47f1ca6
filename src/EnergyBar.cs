/*
 * Once a second, sets the child bar's fill to the current energy over its maximum of 6, so 3 shows
 * half.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour {

	public float value;
	
	private PartTransparency bar;

	private float delay = 1;
	private float delayLeft = 1;
	
	void Start() {
		bar = transform.GetComponentInChildren<PartTransparency>();
		if ( bar ) {
			CheckEnergy();
		}
	}
		
	private void CheckEnergy() {
		bar.percent = (float)Energy.Value / 6;
	}
	
	void Update () {
		delayLeft -= Time.deltaTime;
		if ( delayLeft <= 0 && bar ) {
			delayLeft = delay;
			CheckEnergy();
		}
	}
}
