/*
 * Covers energy, consumable items and rewards, kept in PlayerPrefs and driven by buttons and
 * windows. Energy lives under "Energy" with a "Time" stamp in whole seconds, and Energy.Value
 * refills it from the time passed, up to 6. Items keep their stock under name + ".count", which
 * PlusEnergy, IncreaseEnergy, InGameAdd, AddValue and DailyReward read and change. The daily
 * reward stores its streak under "DailyReward.level" and its last claim in minutes under
 * "DailyReward.time". Each test starts from Host.Reset and builds only the objects it needs.
 */
using System;
using UnityEngine;
using Xunit;
using static Scene;

public class EnergyTests
{
	/// <summary>
	/// The object is parented only when a parent is given; the new component is returned.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Empty lists, so this PauseObjects names no objects, names or tags to pause.
	/// </summary>
	static PauseObjects Pauser(GameObject go)
	{
		PauseObjects pause = go.AddComponent<PauseObjects>();
		pause.objectsToPause = new GameObject[0];
		pause.objectNamesToPause = new string[0];
		pause.objectTagsToPause = new string[0];
		return pause;
	}

	static void SetEnergy(float value, long secondsAgo)
	{
		PlayerPrefs.SetFloat("Energy", value);
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds; the stamp is
		// set secondsAgo before now.
		PlayerPrefs.SetString("Time", (DateTime.Now.Ticks / 10000000 - secondsAgo).ToString());
	}

	static Consumable Item(string name, int count)
	{
		Consumable item = Make<Consumable>(name);
		// Sets the item's stock under name + ".count".
		PlayerPrefs.SetInt(name + ".count", count);
		return item;
	}

	// Shop scene: "+" opens the consume window over the paused game, "use" refills to 6 and closes it.
	[Fact]
	public void PlusEnergyOpensTheConsumeWindowAndAContainerRefills()
	{
		Host.Reset();
		Global global = Make<Global>("global");
		// Energy 1 out of 6, stamped now.
		SetEnergy(1, 0);
		Consumable container = Item("EnergyContainer", 2);
		Transform window = new GameObject("ConsumeWindowContainer").transform;
		ConsumeWindow consume = Make<ConsumeWindow>("ConsumeWindow", window);
		Pauser(consume.gameObject);
		Make<Button>("UseButton", consume.transform).gameObject.AddComponent<IncreaseEnergy>().energyContainerItem = container;
		consume.gameObject.SetActive(false);
		PlusEnergy plus = Make<Button>("PlusButton").gameObject.AddComponent<PlusEnergy>();
		plus.energyContainerItem = container;
		PartTransparency bar = Make<SpriteRenderer>("Bar", Make<EnergyBar>("EnergyBar").transform).gameObject.AddComponent<PartTransparency>();
		Host.Frame();
		// The bar shows 1 of 6 as 1/6, checked to 2 decimals.
		Assert.Equal(1f / 6, bar.percent, 2);

		plus.GetComponent<Button>().Press();
		Assert.True(consume.gameObject.activeSelf);
		// Opening the window pauses the global state.
		Assert.Equal(GameState.Paused, global.state);

		GameObject.Find("UseButton").GetComponent<Button>().Press();
		// The run of 1.1 s lets the use take effect and the window close.
		Host.Run(1.1f);
		Assert.Equal(6, Energy.Value);
		// Refilling spends one container: 2 → 1.
		Assert.Equal(1, PlayerPrefs.GetInt("EnergyContainer.count"));
		Assert.False(consume.gameObject.activeSelf);
		Assert.Equal(GameState.Running, global.state);
		Assert.Equal(1f, bar.percent);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EnergyRefillsByElapsedTimeUpToSix()
	{
		Host.Reset();
		// With nothing saved, Value starts at the full 6.
		Assert.Equal(6, Energy.Value); // first run
		SetEnergy(0.5f, 8 * 60);
		// Starting at 0.5 with 8 minutes gone: 3 minutes bring it to 1, and the other 5 minutes
		// add 0.5, giving 1.5.
		Assert.Equal(1.5, Energy.Value, 2); // 1 per 6 minutes below 1, then 1 per 10 minutes
		SetEnergy(0, 2 * 60 * 60);
		Assert.Equal(6, Energy.Value);
		// A stamp an hour in the future adds nothing, and the value stays 3.
		SetEnergy(3, -60 * 60); // the clock was set back an hour since the last check
		Assert.Equal(3, Energy.Value, 2);
	}

	[Fact]
	public void ReduceEnergySpendsOnlyWhatThereIs()
	{
		Host.Reset();
		SetEnergy(3, 0);
		Button start = Make<Button>("Play");
		start.gameObject.AddComponent<ReduceEnergy>().value = 2;
		start.Press();
		// 3 − 2 = 1.
		Assert.Equal(1, Energy.Value, 2);
		start.Press();
		// A second spend of 2 with only 1 left is refused and leaves 1.
		Assert.Equal(1, Energy.Value, 2);
	}

	[Fact]
	public void ContainerIsUsedOnlyWhenOneIsStored()
	{
		Host.Reset();
		SetEnergy(1, 0);
		Consumable container = Item("EnergyContainer", 0);
		ConsumeWindow consume = Make<ConsumeWindow>("ConsumeWindow");
		PlusEnergy plus = Make<PlusEnergy>("PlusButton");
		plus.energyContainerItem = container;
		plus.consumeWindow = consume.gameObject;
		plus.buyButton = plus.gameObject.AddComponent<BuyInAppItem>();
		consume.gameObject.SetActive(false);
		// Activate is called directly, without a Button press.
		plus.Activate();
		Assert.False(consume.gameObject.activeSelf); // none stored: the purchase is offered instead

		consume.gameObject.SetActive(true);
		IncreaseEnergy use = Make<IncreaseEnergy>("UseButton", consume.transform);
		use.energyContainerItem = container;
		// With 0 stored, the use adds nothing, the count stays 0, and the window still closes.
		use.Activate();
		Assert.Equal(1, Energy.Value, 2);
		Assert.Equal(0, PlayerPrefs.GetInt("EnergyContainer.count"));
		Assert.False(consume.gameObject.activeSelf);
	}

	[Fact]
	public void RestoreTimerShowsTheTimeLeftToOneEnergy()
	{
		Host.Reset();
		// 0.95 of a unit at 6 minutes each is 342 s, shown as 05:42.
		SetEnergy(0.05f, 0); // 342 s left: 5:42, one second later 5:41 (5:40 if the wall clock ticked)
		TextMesh text = Make<TextMesh>("Timer");
		text.gameObject.AddComponent<EnergyRestoreTimer>();
		Host.Run(1.1f);
		Assert.Matches("^05:4[01]$", text.text);
	}

	static DailyRewardWnd RewardWindow(long minutesAgo, int level)
	{
		PlayerPrefs.SetInt("NotFirstEnter", 1);
		PlayerPrefs.SetInt("DailyReward.level", level);
		// 600,000,000 ticks are one minute. With minutesAgo 0 no time is stored, which the tap
		// test uses as a first claim.
		if (minutesAgo > 0) PlayerPrefs.SetString("DailyReward.time", (DateTime.Now.Ticks / 600000000 - minutesAgo).ToString());
		GameObject wnd = new GameObject("DailyReward");
		DailyReward reward = wnd.AddComponent<DailyReward>();
		reward.period = 24;
		// Three days of rewards; day d gives 100 × (d + 1) gold and 2 potions.
		reward.dayRewardLists = new DayRewardLists[3];
		// The one "Potion" item starts with 1 in stock and is shared by all three days.
		RewardItem[] items = { new RewardItem { item = Item("Potion", 1).transform, count = 2 } };
		for (int day = 0; day < 3; day++)
		{
			RewardList list = new RewardList { goldCount = 100 * (day + 1), items = items };
			reward.dayRewardLists[day] = new DayRewardLists { rewardLists = new[] { list } };
		}
		Pauser(wnd);
		Transform chests = new GameObject("Chests").transform;
		chests.SetParent(wnd.transform);
		// The single chest is a button with a collider under "Chests".
		Make<BoxCollider2D>("Chest", chests).gameObject.AddComponent<Button>();
		Make<TextMesh>("DayNumberLabel", wnd.transform);
		new GameObject("DisableTrigger").transform.SetParent(wnd.transform);
		// "DisableTrigger" starts inactive.
		GameObject.Find("DisableTrigger").SetActive(false);
		return wnd.AddComponent<DailyRewardWnd>();
	}

	// Menu scene: the window's Start offers the day's chest; a tap on it grants the reward and closes it.
	[Fact]
	public void TappingTheChestGrantsTheDailyReward()
	{
		Host.Reset();
		Make<Camera>("Camera").gameObject.tag = "MainCamera";
		Make<TouchHandler>("TouchHandler");
		DailyRewardWnd wnd = RewardWindow(0, 0);
		Host.Frame();
		// The label shows day 1 of the 3 days.
		Assert.Equal("1 / 3", wnd.transform.Find("DayNumberLabel").GetComponent<TextMesh>().text);

		// A tap at the world origin reaches the chest's collider through the TouchHandler.
		Tap(Vector3.zero);
		// Day 0 grants 100 gold, and the potion stock goes 1 + 2 = 3.
		Assert.Equal(100f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(3, PlayerPrefs.GetInt("Potion.count"));
		Assert.Equal(1, PlayerPrefs.GetInt("DailyReward.level"));
		// Straight after a claim, CheckReward returns 0.
		Assert.Equal(0, wnd.GetComponent<DailyReward>().CheckReward());
		Assert.False(wnd.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(60, 1, false, "1 / 3", 1)]   // not due: chests locked, label on the day claimed
	[InlineData(1500, 1, true, "2 / 3", 1)]  // due: the next day's chest
	[InlineData(3000, 2, true, "1 / 3", 0)]  // two periods missed: the streak starts over
	public void DailyRewardIsDueOncePerPeriod(long minutesAgo, int level, bool open, string label, int levelAfter)
	{
		Host.Reset();
		DailyRewardWnd wnd = RewardWindow(minutesAgo, level);
		Host.Frame();
		Assert.Equal(open, wnd.gameObject.activeSelf);
		// A GetRewardButton is present only when the window is open.
		Assert.Equal(open, wnd.GetComponentInChildren<GetRewardButton>() != null);
		Assert.Equal(label, wnd.transform.Find("DayNumberLabel").GetComponent<TextMesh>().text);
		Assert.Equal(levelAfter, PlayerPrefs.GetInt("DailyReward.level"));
		Assert.Empty(Host.errors);
	}

	// A level's reward panel: "+" picks the amount, the add button grants it; gold shows on the display.
	[Fact]
	public void ChosenAmountIsGrantedAndGoldIsShown()
	{
		Host.Reset();
		InGameAdd add = Make<Button>("AddButton").gameObject.AddComponent<InGameAdd>();
		add.prototype = Item("Potion", 1);
		TextMesh amount = Make<TextMesh>("Amount");
		amount.text = "0";
		AddValue plus = Make<Button>("Plus").gameObject.AddComponent<AddValue>();
		plus.textMesh = amount;
		plus.value = 1;
		plus.max = 2;
		plus.receivers = new[] { add.gameObject };
		// Three presses with max 2 stop at 2.
		for (int i = 0; i < 3; i++) plus.GetComponent<Button>().Press();
		add.GetComponent<Button>().Press();
		// The add button grants the chosen 2: 1 → 3.
		Assert.Equal("2", amount.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Potion.count"));

		TextMesh gold = Make<TextMesh>("AllGold");
		gold.gameObject.AddComponent<AllGoldDisplay>();
		Make<Button>("GoldButton").gameObject.AddComponent<AddGold>().value = 50;
		GameObject.Find("GoldButton").GetComponent<Button>().Press();
		Host.Frame();
		// The 50 gold shows after one frame.
		Assert.Equal("50", gold.text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InGameAddKeepsTheCountLimitAndTempKeys()
	{
		Host.Reset();
		Consumable potion = Item("Potion", 8);
		potion.countLimit = 10;
		// With the limit flag, 8 + 5 is capped at countLimit: 10.
		InGameAdd.Add(potion.transform, 5, true);
		Assert.Equal(10, PlayerPrefs.GetInt("Potion.count"));
		// Without the flag the limit is ignored: 10 + 5 = 15.
		InGameAdd.Add(potion.transform, 5);
		Assert.Equal(15, PlayerPrefs.GetInt("Potion.count"));

		// With useTempItems on, the add goes to "Potion.tempCount" instead, and ".count" stays 15.
		Make<Global>("global").useTempItems = true;
		InGameAdd add = Make<InGameAdd>("AddButton");
		add.prototype = potion;
		add.count = 2;
		add.Activate();
		Assert.Equal(2, PlayerPrefs.GetInt("Potion.tempCount"));
		Assert.Equal(15, PlayerPrefs.GetInt("Potion.count"));
	}
}
