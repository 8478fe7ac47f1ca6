/*
 * Shows the daily reward window. On the very first run it only records a PlayerPrefs flag and
 * hides itself. On later runs DailyReward.CheckReward picks the outcome: 0 locks the chests and
 * hides the window, 1 fills the chests with reward lists, and 2 calls DailyReward.Reset first and
 * then fills them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardWnd : MonoBehaviour {
	private DailyReward dailyReward;
	private Transform chests;
	private RewardList[] rewardLists;

	void Start () {
		if (!PlayerPrefs.HasKey("NotFirstEnter")){
			PlayerPrefs.SetInt("NotFirstEnter", 1);
			GetComponent<PauseObjects>().UnPause();
			gameObject.SetActive(false);
		} else {
			dailyReward = GetComponent<DailyReward>();
			chests = transform.FindChild("Chests");
			ProcessReward();
		}
	}

	void Update () {
	
	}

	private void ProcessReward() {
		int answer = dailyReward.CheckReward();
		switch (answer) {
			//Cannot apply reward.
			case 0: {
				LockChests();
				// Case 0 passes the level minus one, so a GetRewardLevel of 3 reads "3 / n" here
				// but "4 / n" in the other cases.
				UpdateDayLabel(dailyReward.GetRewardLevel()-1);
				GetComponent<PauseObjects>().UnPause();
				gameObject.SetActive(false);
				break;
			}
			//Can apply reward
			case 1: {
				LoadChests();
				UpdateDayLabel(dailyReward.GetRewardLevel());
				break;
			}
			//Reset and apply reward
			case 2: {
				dailyReward.Reset();
				LoadChests();
				UpdateDayLabel(dailyReward.GetRewardLevel());
				break;
			}
		}	
	}

	private void LockChests() {
		foreach (Transform child in chests) {
			transform.FindChild("DisableTrigger").gameObject.SetActive(true);
		}
	}

	private void UpdateDayLabel(int rewardLevel) {
		TextMesh label = transform.FindChild("DayNumberLabel").GetComponent<TextMesh>();
		// The shown day is one-based: level 2 with 7 day lists gives "3 / 7".
		label.text = (rewardLevel+1).ToString() + " / " + dailyReward.dayRewardLists.Length.ToString();
	}

	private void LoadChests() {
		// This is a copy, so removing picked lists leaves the day's own array intact. Each chest
		// gets a different list, so with 3 chests and 5 lists two lists stay unused.
		List<RewardList> rewardLists = new List<RewardList>(dailyReward.GetDayRewardLists().rewardLists);
		for (int chestIndex = 0; chestIndex < chests.childCount && rewardLists.Count > 0; chestIndex ++) {
			Transform chest = chests.GetChild(chestIndex);
			int i = Random.Range(0, rewardLists.Count);
			GetRewardButton button = chest.gameObject.AddComponent<GetRewardButton>();
			button.rewardList = rewardLists[i];
			rewardLists.RemoveAt(i);
		}
	}
}
