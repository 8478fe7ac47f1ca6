using UnityEngine;

public class EnergyBar : MonoBehaviour {

	public float value;
	
	private PartTransparency bar;

	private float delay = 1;
	private float _delay = 1;
	
	void Start() {
		bar = transform.GetComponentInChildren<PartTransparency>();
		if ( bar ) {
			CheckEnergy();
		}
	}
		
	private void CheckEnergy() {
		// Fill fraction is energy out of 6, refreshed once a second.
		bar.percent = (float)Energy.Value / 6;
	}
	
	void Update () {
		_delay -= Time.deltaTime;
		if ( _delay <= 0 && bar ) {
			_delay = delay;
			CheckEnergy();
		}
	}
}
