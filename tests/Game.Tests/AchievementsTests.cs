/*
 * Runs the achievement chain end to end. Each test resets the host and builds a pyromancer
 * CounterAchievement counting OnFlamedEnemy, with the bounty dispatcher, the platform watcher and
 * the controller on one object. Events then come either from a burning IgniteDot or straight from
 * OnEvent. Results are read back from PlayerPrefs keys, the popup's TextMesh and sprite, and the
 * analytics Report. A popup only moves on to the next level once its Animator has played
 * AchievementViewData.finishedKey.
 */
using Achievements;
using Playscape.Analytics;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 26: the game's events reach the achievements, whose levels are kept in PlayerPrefs and
/// sent to the popup, the bounty dispatcher and the platform watcher.
/// </summary>
public class AchievementsTests
{
	// The scene's achievements object: the pyromancer counting burnt enemies, the controller, and
	// the dispatcher and watcher that the inspector lists as the controller's listeners.
	static AchievementsController Scene(params AchievementLevel[] levels)
	{
		GameObject obj = new GameObject("Achievements");
		CounterAchievement pyromancer = obj.AddComponent<CounterAchievement>();
		pyromancer.Id = "pyromancer";
		pyromancer.countedEvent = "OnFlamedEnemy";
		pyromancer.levels = levels;
		obj.AddComponent<AchievementBountiesDispatcher>();
		obj.AddComponent<UnitySocialAchievementsWatcher>();
		AchievementsController controller = obj.AddComponent<AchievementsController>();
		controller.listeners.Add(obj);
		return controller;
	}

	static AchievementLevel Level(int goal, params AchievementBounty[] bounties)
	{
		// Every level gets the same platform id whatever its goal, so only goal and bounties tell
		// the levels apart.
		return new AchievementLevel { goal = goal, bounties = bounties, achievementID = GPGSIds.achievement_pyromancer_1 };
	}

	static AchievementBounty Bounty(BountyType type, int count)
	{
		return new AchievementBounty { type = type, count = count };
	}

	internal static AchievementsViewPopup Popup()
	{
		GameObject obj = new GameObject("AchievementsPopup");
		obj.AddComponent<Animator>();
		AchievementsViewPopup popup = obj.AddComponent<AchievementsViewPopup>();
		popup.data = new AchievementViewData
		{
			icon = new GameObject("Icon").AddComponent<SpriteRenderer>(),
			text = new GameObject("Text").AddComponent<TextMesh>(),
			textWidthLimit = 40,
			localizationGroupId = "Achievements"
		};
		return popup;
	}

	[Fact]
	public void ABurntEnemyReachesTheFirstLevelThePopupShowsItAndItsBountiesArePaid()
	{
		Host.Reset();
		// The language is set and a LocalizationManager is created before anything is shown, so
		// the popup gets the English "Pyromancer, level 1". The other tests create no manager and
		// get the fallback "localization obj not found" text with the level number.
		PlayerPrefs.SetString("Language", "en");
		new GameObject("Localization").AddComponent<LocalizationManager>();
		// The potion bounty is credited under the prefab's name, so naming it "ExplosionPotion" is
		// what makes the ExplosivePotion bounty of 2 show up as "ExplosionPotion.count" = 2.
		GameObject potion = Host.Prefab("ExplosionPotion");
		potion.AddComponent<Consumable>();
		// Goal 1 means a single burnt enemy completes the level, so one frame has to pay both
		// bounties: 100 gold and 2 potions.
		AchievementLevel first = Level(1, Bounty(BountyType.Gold, 100), Bounty(BountyType.ExplosivePotion, 2));
		first.icon = new Sprite();
		AchievementsController controller = Scene(first);
		controller.GetComponent<AchievementBountiesDispatcher>().prototypes = new AchievementBountyPrototypes { explosivePotion = potion.transform };
		AchievementsViewPopup popup = Popup();

		// A fire effect on an enemy sends OnFlamedEnemy when it starts.
		GameObject burn = new GameObject("IgniteDot");
		// The fire effect is parented under an "Enemy" object before the IgniteDot is added, and
		// one Host.Frame is enough for its OnFlamedEnemy to reach the popup, PlayerPrefs and the
		// Report.
		burn.transform.SetParent(new GameObject("Enemy").transform);
		burn.AddComponent<IgniteDot>().levels = new[] { new DamageOverTimeLevel { totalTime = 3 } };
		Host.Frame();

		Assert.Equal("Pyromancer, level 1", popup.data.text.text);
		Assert.Same(first.icon, popup.data.icon.sprite);
		Assert.Equal(100f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(2, PlayerPrefs.GetInt("ExplosionPotion.count"));
		// Exactly one report is expected, so the level is reported once, not once per bounty or
		// listener.
		Assert.Equal(new[] { "AchievementUnlocked pyromancer Level=1" }, Report.Instance.reports);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnEventReachesOneLevelAtMostAndThePopupShowsOneAtATime()
	{
		Host.Reset();
		// Both levels have goal 1 but pay different gold (1 and 10), so the gold total shows which
		// levels an event completed.
		AchievementsController controller = Scene(Level(1, Bounty(BountyType.Gold, 1)), Level(1, Bounty(BountyType.Gold, 10)));
		AchievementsViewPopup popup = Popup();
		Host.Frame();

		controller.OnEvent("OnFlamedEnemy", null);
		// One event pays 1, not 11, so it completed only the first level even though the second
		// level's goal is also met.
		Assert.Equal(1f, PlayerPrefs.GetFloat("gold"));
		Host.Frame();
		Assert.Equal("localization obj not found 1", popup.data.text.text);

		controller.OnEvent("OnFlamedEnemy", null);
		controller.OnEvent("OnFlamedEnemy", null);
		// Two more events add the second level's 10 (1 + 10 = 11), and the index reaches 2, past
		// both levels. The third event pays nothing further.
		Assert.Equal(11f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(2, controller.GetComponent<CounterAchievement>().CurrentLevelIndex);
		Host.Frame();
		// The second level is already reached, but the popup still shows level 1 until its
		// animation reports finished, so only one level is shown at a time.
		Assert.Equal("localization obj not found 1", popup.data.text.text);
		popup.GetComponent<Animator>().Play(AchievementViewData.finishedKey);
		Host.Frame();
		Assert.Equal("localization obj not found 2", popup.data.text.text);
	}

	[Fact]
	public void ProgressIsKeptAcrossARestartAndOtherEventsDoNotCount()
	{
		Host.Reset();
		// The goal of 2 needs two OnFlamedEnemy events. The OnHeadShot and OnLevelCompleted sent
		// here must not add to the count.
		AchievementsController controller = Scene(Level(2, Bounty(BountyType.Gold, 50)));
		controller.OnEvent("OnFlamedEnemy", null);
		controller.OnEvent("OnHeadShot", null);
		controller.OnEvent("OnLevelCompleted", new PostLevelData());
		Object.DestroyImmediate(controller.gameObject);

		// A fresh scene stands for a restart: the index starts at 0 again, but one more event
		// completes the level and pays 50. That is only possible if the first event's count (1 + 1
		// = 2) survived in PlayerPrefs.
		controller = Scene(Level(2, Bounty(BountyType.Gold, 50)));
		Assert.Equal(0, controller.GetComponent<CounterAchievement>().CurrentLevelIndex);
		controller.OnEvent("OnFlamedEnemy", null);
		Assert.Equal(1, controller.GetComponent<CounterAchievement>().CurrentLevelIndex);
		Assert.Equal(50f, PlayerPrefs.GetFloat("gold"));
	}
}
