using UnityEngine;

/// <summary>
/// A daily-reward chest that grants rewardList.
/// </summary>
public class GetRewardButton : MonoBehaviour {

	public RewardList rewardList;
}
