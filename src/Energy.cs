/*
 * Keeps a persistent energy value from 0 to 6 that refills with real time. Below 1 it regains one
 * unit per minToRestoreMainSector minutes; above that, one unit per minToRestoreSubSector minutes.
 * Every read or write first credits the time since the saved timestamp, then stamps the current
 * time.
 */
using System;
using UnityEngine;

public static class Energy {

	static Energy() {
		minToRestoreMainSector = 6;
		minToRestoreSubSector = 10;
		CheckEnergy();
	}
	
	private static double value;

	public static float minToRestoreMainSector;
	public static float minToRestoreSubSector;

	public static double Value {
		get {
			CheckEnergy();
			return value;
		}
		set {
			CheckEnergy();
			Energy.value = value;
			if ( Energy.value < 0 ) Energy.value = 0;
			PlayerPrefs.SetFloat ("Energy", float.Parse(Energy.value.ToString()));
		}
	}
	
	public static void CheckEnergy() {
		// Whole seconds, since long division truncates the ticks.
		double currentTime = DateTime.Now.Ticks/TimeSpan.TicksPerSecond;
		if ( PlayerPrefs.HasKey("Energy") ) {
			value = PlayerPrefs.GetFloat ("Energy");
			double prevTime = currentTime;
			if ( PlayerPrefs.HasKey("Time") ) { // if prev exit time record exist
				prevTime = Convert.ToDouble( PlayerPrefs.GetString("Time") );
			} else prevTime = currentTime;
			
			if ( value < 6 ) {
				double restored = 0;
				double timeToRestore = Math.Max(0, currentTime - prevTime);
				// For example, 0.5 after 3600 s: the first stage caps at 1 and returns 9.5×360 =
				// 3420 s, which adds 5.7 at 600 s per unit, capped at 6.
				if ( value < 1 ) {
					restored = timeToRestore / (minToRestoreMainSector*60);
					value += restored;
					timeToRestore -= restored * (minToRestoreMainSector*60);
					if ( value > 1 ) {
						double diff = value-1;
						value = 1;
						timeToRestore += diff * (minToRestoreMainSector*60);
					}
				} 

				restored = timeToRestore / (minToRestoreSubSector*60);
				if ( restored > 0 ) restored += 0.001f;
				value += restored;
				if ( value > 6 ) value = 6;
				PlayerPrefs.SetFloat ("Energy", float.Parse(value.ToString()));
			}
			PlayerPrefs.SetString("Time", currentTime.ToString());
		} else {
			value = 6;
			PlayerPrefs.SetFloat ("Energy", float.Parse(value.ToString()));
			PlayerPrefs.SetString("Time", currentTime.ToString());
		}
	}

}
