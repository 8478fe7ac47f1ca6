using UnityEngine;

/// <summary>
/// A daily-reward chest: a tap grants rewardList, moves the streak on and closes the window.
/// </summary>
public class GetRewardButton : Activatable {

	public RewardList rewardList;

	public override void Activate () {
		AddGold.Add(rewardList.goldCount, "DailyReward", string.Empty, string.Empty);
		foreach (RewardItem reward in rewardList.items) {
			InGameAdd.Add(reward.item, reward.count);
		}

		DailyReward dailyReward = GetComponentInParent<DailyReward>();
		dailyReward.UpdateTime();
		PlayerPrefs.SetInt("DailyReward.level", dailyReward.GetRewardLevel() + 1);
		dailyReward.GetComponent<PauseObjects>().UnPause();
		dailyReward.gameObject.SetActive(false);
	}
}
