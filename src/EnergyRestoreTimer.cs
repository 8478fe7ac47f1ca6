/*
 * Counts down, as mm:ss, the time until energy reaches 1. The start value comes from Energy once;
 * after that, FixedUpdate ticks it down locally each second.
 */
using UnityEngine;
using System;

public class EnergyRestoreTimer : MonoBehaviour {

	private TextMesh textMesh;
	
	private double minutes;
	private double seconds;
	
	private double secondTimer = 1;
	
	void Start() {
		textMesh = GetComponent<TextMesh>();
		UpdateTime();
	}
	
	void FixedUpdate() {
		if ( secondTimer <= 0 ) {
			seconds -= 1;
			if ( seconds < 0 ) {
				seconds = 60;
				minutes -= 1;
			}
			UpdateText();
			secondTimer = 1;
		} else secondTimer -= Time.deltaTime;
	}
	
	private void UpdateTime() {
		seconds = GetSeconds();
		minutes = GetMinutes(seconds);
		seconds = seconds - minutes*60;
	}
	
	private int GetMinutes(double seconds) {
		// Exactly 60 gives 0 minutes and 60 seconds, which the display turns into 59.
		if ( seconds > 60 ) {
			return (int)(seconds/60);
		} else return 0;
	}
	
	/// <summary>
	/// Remaining seconds are the main-sector span minus the part already filled: 0.25 with 6
	/// minutes gives 360 − 90 = 270, shown as 04:30.
	/// </summary>
	private double GetSeconds() {
		double value = Energy.Value;
		double seconds = 0;
		if ( value < 1 ) {
			seconds += value * (Energy.minToRestoreMainSector*60);
		} else {
			seconds = 0;
		}
		seconds = Energy.minToRestoreMainSector*60 - seconds;
		return seconds;
	}
	
	private void UpdateText() {
		if ( GameObject.Find("EnergyTooltip") ) {
			textMesh = GameObject.Find("EnergyTooltip").transform.FindChild("Timer").GetComponent<TextMesh>();
		}
		if ( textMesh ) {
			// The text is blank once the countdown ends or energy is above 1.
			if (  (minutes <= 0 && seconds <= 0) || Energy.Value > 1 ) {
				textMesh.text = string.Empty;
			} else {
				string minuteStr = "00";
				if ( minutes >= 1 ) {
					if ( minutes < 10 ) minuteStr = "0"+Convert.ToInt32(minutes).ToString();
					else minuteStr = Convert.ToInt32(minutes).ToString();
				}
				
				if ( seconds == 60 ) seconds = 59;
				string secondStr;
				if ( seconds < 10 ) {
					secondStr = "0"+((int)seconds).ToString();
				} else secondStr = ((int)seconds).ToString();
				textMesh.text = minuteStr +":"+secondStr;
			}
			
		}
	}
	
}
