/*
 * Tracks daily reward timing and progress in PlayerPrefs. CheckReward counts the minutes since the
 * stored time in periods, where period is multiplied by 60 to give minutes. UpdateTime stores the
 * current time. GetRewardLevel reads the day index and wraps it to 0 past the last list,
 * GetDayRewardLists returns that day's lists, and Reset clears both keys.
 */
using UnityEngine;
using System;

[Serializable]
public class RewardList
{
    public int goldCount;
    public RewardItem[] items;
}

[Serializable]
public class RewardItem
{
    public Transform item;
    public int count;
}

[Serializable]
public class DayRewardLists
{
    public RewardList[] rewardLists;
}

public class DailyReward : MonoBehaviour {
	
	public DayRewardLists[] dayRewardLists;
    public float period = 0.016f;
	
    // Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    public int CheckReward()
    {        
        // Integer division of local ticks gives whole minutes.
        double currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMinute;

        double elapsedTime;
        if (PlayerPrefs.HasKey("DailyReward.time"))
        {
            double lastTime = Convert.ToDouble(PlayerPrefs.GetString("DailyReward.time"));
            elapsedTime = currentTime - lastTime;
        }
        else
        {
            // With no stored time, the elapsed time is exactly one period, so the first check
            // returns 1.
            elapsedTime = period * 60;
        }

        // The result is 0 before one period, 1 from one period up to two, and 2 at two periods or
        // more. With period 24 that means 0 below 1440 minutes, 1 from 1440 to 2879, and 2 from
        // 2880 on.
        if (elapsedTime < period * 60)
        {
            return 0;
        }
        else if (elapsedTime >= period * 120)
        {
            return 2;
        }
        else
        {
            return 1;
        }        
    }

    public int GetRewardLevel()
    {
		// A missing key reads as 0, and an index past the last list is wrapped to 0 and saved.
		int pos = PlayerPrefs.GetInt("DailyReward.level");
		if (pos >= dayRewardLists.Length)
		{
			pos = 0;
			PlayerPrefs.SetInt("DailyReward.level", 0);
		}
		return pos;
    }

    public void UpdateTime()
    {
        double currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMinute;
        PlayerPrefs.SetString("DailyReward.time", currentTime.ToString());
    }

    public DayRewardLists GetDayRewardLists()
    {

        int level = GetRewardLevel();
        if (level > dayRewardLists.Length)
        {
            level = 0;
        }
        if (level >= 0 && level < dayRewardLists.Length)
        {
            return dayRewardLists[level];
        }
        return null;       
    }
    
    public void Reset()
    {
		PlayerPrefs.SetInt("DailyReward.level", 0);
        PlayerPrefs.DeleteKey("DailyReward.time");
    }
}
