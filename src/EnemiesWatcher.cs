/*
 * Every three seconds, ends the level by pressing the EndWindowActivator button once waves are
 * finished and no active Enemy remains below this object.
 */
using UnityEngine;

public class EnemiesWatcher : MonoBehaviour {

	private float _secondsToUpdateTimer;
	private float secondsToUpdate = 3;
	private WavesControl wavesControl;

	void Start () {
		_secondsToUpdateTimer = secondsToUpdate;
		wavesControl = GetComponentInChildren<WavesControl>();
	}
	
	void LateUpdate () {
		if ( _secondsToUpdateTimer > 0 ) _secondsToUpdateTimer -= Time.deltaTime;
		else {
			if ( isNoEnemies() ) {
				EndGame();
			}
			_secondsToUpdateTimer = secondsToUpdate;
		}
	}
	
	private bool isNoEnemies() {
		// Without a WavesControl, only the live enemies decide.
		if ( wavesControl && !wavesControl.WavesEnded() ) return false;
		foreach ( Enemy enemy in GetComponentsInChildren<Enemy>() ) {
			if ( enemy.gameObject.activeSelf ) {
				return false;
			}
		}
		return true;
	}
	
	void EndGame () {
		GameObject obj = GameObject.Find("EndWindowActivator");
		if ( obj ) obj.GetComponent<Button>().Press();
	}
	
}
