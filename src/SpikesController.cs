/*
 * Restores saved spike copies for the item named by obj from PlayerPrefs, and writes their state
 * back when the game ends. Start reads the level, the count and a '|'-separated list of hp
 * fractions, all under keys built from obj.name. It then clones prototype under this transform and
 * gives each clone that level's stats. Update waits until global reports Ended, then saves the
 * surviving count and hp fractions once, and unequips the item when none remain.
 */
using UnityEngine;
using System;

public class SpikesController : MonoBehaviour {

	public SpikesLevel[] levels;
	public Transform obj;
	public Transform prototype;

	private int currentLevel;
	private Global global;
	private bool savedState;

	void  Start () {

		if(GameObject.Find("global")){
			global = GameObject.Find("global").GetComponent<Global>();
		}

		if(levels != null){
			if(PlayerPrefs.HasKey(obj.name + ".level"))
			{
				int expectedLevel = PlayerPrefs.GetInt(obj.name + ".level");
				// A saved level outside levels falls back to 0, and with no saved key currentLevel
				// keeps its default 0.
				if(expectedLevel >= 0 && expectedLevel < levels.Length){
					currentLevel = PlayerPrefs.GetInt(obj.name + ".level");
				}
				else{
					currentLevel = 0;
				}
			}
		
			int count = 0;
			if(PlayerPrefs.HasKey(obj.name + ".count")){
				count = PlayerPrefs.GetInt(obj.name + ".count");
			}

			string states = null;
			string[] stateSplitted = null;

			if(PlayerPrefs.HasKey(obj.name + ".state")){
				states = PlayerPrefs.GetString(obj.name + ".state");
				stateSplitted = states.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
			}


			Item item = obj.GetComponent<Item>();

			// The number of clones is capped by both the saved count and the item's countLimit,
			// and each clone sits 10 x units further right than the one before.
			for(int i=0; i < count && i < item.countLimit; i++){
				Transform newObj = Instantiate(prototype);
				newObj.name = obj.name;
				newObj.transform.parent = this.transform;

				Spikes spikes = newObj.GetComponent<Spikes>();
				if(spikes){
					spikes.initialDamageMin = levels[currentLevel].initialDamageMin;
					spikes.initialDamageMax = levels[currentLevel].initialDamageMax;
					spikes.periodicDamageMin = levels[currentLevel].periodicDamageMin;
					spikes.periodicDamageMax = levels[currentLevel].periodicDamageMax;
					spikes.startHP = levels[currentLevel].hp;
					float coeff = 1f;
					// Saved entry i is clone i's hp as a fraction of startHP; without that entry
					// coeff stays 1, giving full hp.
					if(states != null && stateSplitted != null && i < stateSplitted.Length){
						try{
							float.TryParse(stateSplitted[i], out coeff);
						}catch(UnityException ex){
							print(ex.Message);
						}
					}
					spikes.hp = spikes.startHP * coeff; 

				}




				RelativePositioning rp = newObj.GetComponent<RelativePositioning>();
				if(rp){
					rp.x = rp.x + (i*10);
				}
			}

			prevSpikesCount = transform.childCount;

			// These are stored units not placed as children; a saved count of 5 with countLimit 3
			// gives 3 children and prevTotalCount 2.
			prevTotalCount = PlayerPrefs.GetInt(obj.name + ".count") - prevSpikesCount;

		}
	}

	int prevSpikesCount;
	int prevTotalCount;


	void  Update ()
	{

		int curSpikesCount = GetSpikesCount();
		if(prevSpikesCount != curSpikesCount){
			prevSpikesCount = curSpikesCount;
		}


		if(global && global.state == GameState.Ended && !savedState){
			
			string state = string.Empty;
			Spikes[] spikes = transform.GetComponentsInChildren<Spikes>();
			// Exactly three entries are written; a missing or inactive clone writes 1, so hp 30 of
			// startHP 60 followed by two gaps gives 0.5|1|1|.
			for (int i = 0; i < 3; i++)
			{
				if(i < spikes.Length && spikes[i].gameObject.activeInHierarchy){
					state += spikes[i].hp / spikes[i].startHP + "|";
				}
				else{
					state += "1" + "|";
				}

			}

			// Survivors plus unplaced units; in the example above, losing one clone saves 2 + 2 =
			// 4.
			int total = prevTotalCount + curSpikesCount;
			PlayerPrefs.SetInt(obj.name + ".count", total);


			if(total == 0){
				EquipItem.Unequip(obj);
			}

			PlayerPrefs.SetString(obj.name + ".state", state);

			savedState = true;

		}

	}

	int GetSpikesCount(){
		int count = 0;
		foreach(Transform tr in transform){
			Spikes spikes = tr.GetComponent<Spikes>();
			if((spikes && tr.gameObject.activeInHierarchy)){
				count++;
			}
		}
		return count;
	}
}
