/*
 * Exercises the shop by building each screen's object tree by hand, with the child names the
 * components look up, then pressing or tapping buttons and checking PlayerPrefs and labels. Items
 * sit on host prefabs; their keys are the prefab object's name plus a suffix such as .charges,
 * .count, .level or .locked, while the item's name field holds an id that an unlocalized Name
 * label shows. Lists are built by ItemList, which clones a row prototype per item, and detail
 * panels receive items by an OnLoad message. Gold purchases read and write the gold float;
 * real-money purchases go through an IABController and the OpenIAB stub, which grants nothing
 * unless SucceedNextPurchase was called first.
 */
using Achievements;
using IAB;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The shop's jobs: browse, unlock, buy with gold, upgrade, buy with real money, the item lists, the loadout.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Creates a named child under parent; the helpers below build trees from it because the
	/// components find their parts by these names.
	/// </summary>
	static Transform Child(Transform parent, string name)
	{
		Transform child = new GameObject(name).transform;
		child.SetParent(parent);
		return child;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Reads the TextMesh text at a slash path below root, such as
	/// Unlocked/BuyChargesButton/CostLabel.
	/// </summary>
	static string Text(Transform root, string path)
	{
		return root.Find(path).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// The id goes into the item's name field, and image and icon share one new sprite, so tests
	/// can compare either by reference.
	/// </summary>
	static T Item<T>(string objectName, string id, float cost) where T : Item
	{
		T item = Host.Prefab(objectName).AddComponent<T>();
		item.name = id;
		item.cost = cost;
		item.image = item.icon = new Sprite();
		return item;
	}

	// A bow whose arrows cost arrowCost each (no arrows: its charges are free).
	static Bow Weapon(string objectName, float arrowCost)
	{
		// The id is the object name without spaces, so Long bow shows as Longbow where nothing
		// localizes it; the bow itself costs 0.
		Bow bow = Item<Bow>(objectName, objectName.Replace(" ", ""), 0);
		bow.categoryName = "Weapon";
		// With arrowCost 0 no charge prototype is set; the Simple bow in the buy test is built
		// this way, and the display hides its buy button.
		if (arrowCost > 0)
			bow.chargePrototype = Item<Projectile>("Arrow", "Arrow", arrowCost).transform;
		return bow;
	}

	/// <summary>
	/// A button with a CostLabel text child, a Button for Press, and the Activatable T that does
	/// the shop action; T is returned so the caller can set its fields.
	/// </summary>
	static T ShopButton<T>(Transform parent, string name) where T : Activatable
	{
		Transform button = Child(parent, name);
		Add<TextMesh>(button, "CostLabel");
		button.gameObject.AddComponent<Button>();
		return button.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Calls the Button's Press directly, so pressed buttons need no collider; buttons that tests
	/// tap instead are given a BoxCollider2D.
	/// </summary>
	static void Press(Transform button)
	{
		button.GetComponent<Button>().Press();
	}

	// The camera the rows are placed through and the taps read, the localization the labels read, the tooltip window.
	static void Scene()
	{
		TouchCamera();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		// The no-gold window prototype has a Label and an uprise animation; the gold test expects
		// a NoGoldWindow object after each refused purchase.
		GameObject window = Host.Prefab("NoGoldWindow");
		Add<TextMesh>(window.transform, "Label");
		window.AddComponent<UpriseAnimation>();
		new GameObject("TooltipProcessor").AddComponent<TooltipProcessor>().prototype = window.transform;
	}

	// The achievements that count the shop's events, each under "<id>.count" (the trader's id is "trader"), with a first level at one.
	static void AchievementCounters()
	{
		GameObject obj = new GameObject("Achievements");
		foreach (string name in new[] { "OnTrade", "OnItemUpgraded", "OnItemUpgradedMaximum" })
		{
			CounterAchievement counter = obj.AddComponent<CounterAchievement>();
			counter.countedEvent = name;
			counter.Id = name == "OnTrade" ? "trader" : name;
			// A goal of 1 lets the first event complete level one, which raises the popup the buy
			// test reads; the goal of 100 is never reached.
			counter.levels = new[] { new AchievementLevel { goal = 1 }, new AchievementLevel { goal = 100 } };
		}
		obj.AddComponent<AchievementsController>();
	}

	/// <summary>
	/// ItemList clones the row per item and the clones are found by the item's object name; the
	/// frame lets the list build and the rows load.
	/// </summary>
	static ItemList List(Transform row, params Component[] items)
	{
		ItemList list = new GameObject("List").AddComponent<ItemList>();
		list.containerPrototype = row;
		list.list = System.Array.ConvertAll(items, i => i.transform);
		Host.Frame();
		return list;
	}

	/// <summary>
	/// WeaponListItem shows one of the Locked and Unlocked parts from the item's lock state, each
	/// holding the button for that state.
	/// </summary>
	static Transform WeaponRow()
	{
		Transform row = Host.Prefab("WeaponRow").transform;
		Add<SpriteRenderer>(row, "WeaponImage");
		Add<TextMesh>(row, "WeaponCountLabel");
		Add<TextMesh>(row, "WeaponName").gameObject.AddComponent<Localization>();
		Add<TextMesh>(Child(row, "Info"), "Label1");
		Transform locked = Child(row, "Locked");
		foreach (string label in new[] { "UnlockLabel", "UnlockLabel1", "UnlockLabel2" })
			Add<TextMesh>(locked, label);
		ShopButton<Unlock>(locked, "UnlockWeaponButton");
		ShopButton<BuyBasicCharges>(Child(row, "Unlocked"), "BuyChargesButton");
		row.gameObject.AddComponent<WeaponListItem>();
		return row;
	}

	// The shop's detail panel, with the children ItemDisplay reads: its buy button at (0, 0), its upgrade button at (2, 0).
	static Transform Display()
	{
		Transform display = new GameObject("ItemDisplay").transform;
		foreach (string label in new[] { "Name", "NameBonus", "CountLabel", "OtherItemInfo" })
			Add<TextMesh>(display, label);
		Add<SpriteRenderer>(display, "Image");
		// The description goes to the text named 0 under Info, which tests read as Info/0.
		Add<TextMesh>(Child(display, "Info"), "0").gameObject.AddComponent<WordWrapper>();
		Child(display, "ItemPackList");
		Child(display, "EquipButton");
		Transform unlocked = Child(display, "Unlocked");
		Transform locked = Child(display, "Locked");
		// Both buttons get colliders because the tests tap them rather than pressing them.
		foreach (Transform button in new[] { Child(unlocked, "BuyButton"), Child(locked, "UnlockButton") })
		{
			foreach (string part in new[] { "Cost", "GoldIcon", "Label" })
				Add<TextMesh>(button, part);
			button.gameObject.AddComponent<Button>();
			button.gameObject.AddComponent<BoxCollider2D>();
		}
		// The upgrade button sits apart from the buy button at the origin, so a tap reaches only
		// one of them.
		ShopButton<UpgradeItem>(unlocked, "UpgradeButton").gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(2, 0, 0);
		Transform dots = Child(unlocked, "UpgradeProgress");
		// Three progress dots, 0 to 2, each with an on child; a level is shown by the on children,
		// and dots beyond an item's levels are hidden.
		for (int i = 0; i < 3; i++)
			Child(Child(dots, i.ToString()), "on");
		Add<TextMesh>(Child(locked, "UnlockInfo"), "UnlocksAt");
		new GameObject("InfoButton");
		display.gameObject.AddComponent<ItemDisplay>();
		return display;
	}

	[Fact]
	public void ACategoryMessageShowsItsFirstItemAndTheArrowsAndSocketsBrowseIt()
	{
		Host.Reset();
		Bow hunter = Weapon("Hunter bow", 3);
		Bow longBow = Weapon("Long bow", 3);
		// With unlockCost -1 the display shows the Unlocked part for both bows, as checked below.
		hunter.unlockCost = longBow.unlockCost = -1;
		// Only the Hunter bow has charges stored, so the count label tells the bows apart: 7 for
		// it, 0 for the Long bow.
		PlayerPrefs.SetInt("Hunter bow.charges", 7);
		Transform display = Display();
		ShopItemsController controller = new GameObject("ShopItemsController").AddComponent<ShopItemsController>();
		// One Weapon category holding the two bows in order; the Next button and the sockets step
		// through this list.
		controller.categories = new[] { new CategoryItems { caregory = "Weapon", items = new[] { hunter.transform, longBow.transform } } };
		controller.itemDisplay = display;
		Transform panel = new GameObject("NavigationPanel").transform;
		controller.navigationPanel = panel;
		Transform sockets = Child(panel, "Sockets");
		// Seven sockets, -3 to 3, around the selected item; socket 1 is the next item, so it shows
		// the Long bow's image while the Hunter bow is selected.
		for (int i = -3; i <= 3; i++)
		{
			Transform socket = Child(Child(sockets, i.ToString()), "ImageButton");
			socket.gameObject.AddComponent<SpriteRenderer>();
			socket.gameObject.AddComponent<SpriteSizing>().DestroyOnStart = false;
			socket.gameObject.AddComponent<Button>();
			socket.gameObject.AddComponent<SetItemIndex>().target = panel;
		}
		panel.gameObject.AddComponent<ShopItemNavigationPanel>().itemsController = controller.transform;
		// AddIndex with value 1 moves the controller one item on; two presses from the Hunter bow
		// reach the Long bow and then wrap back.
		AddIndex next = new GameObject("Next").AddComponent<AddIndex>();
		next.gameObject.AddComponent<Button>();
		next.value = 1;
		next.obj = controller.transform;

		// Loads the category's first item into the display, which fills its name, count and info
		// and shows its Unlocked part.
		controller.SendMessage("OnSelectCategory", "Weapon");
		Assert.Equal("Hunterbow", Text(display, "Name"));
		Assert.Equal("7", Text(display, "CountLabel"));
		Assert.Equal("info", Text(display, "Info/0"));
		Assert.True(display.Find("Unlocked").gameObject.activeSelf);
		Assert.False(display.Find("Locked").gameObject.activeSelf);
		Assert.Same(longBow.image, sockets.Find("1/ImageButton").GetComponent<SpriteRenderer>().sprite);

		Press(next.transform);
		Assert.Equal("Longbow", Text(display, "Name"));
		Press(next.transform);
		Assert.Equal("Hunterbow", Text(display, "Name"));
		// Socket 1 selects the item one place after the current one.
		Press(sockets.Find("1/ImageButton"));
		Assert.Equal("Longbow", Text(display, "Name"));
		Assert.Equal("0", Text(display, "CountLabel"));

		// A step button moves the highlight and presses the socket it lands on.
		SetItemIndex step = new GameObject("Step").AddComponent<SetItemIndex>();
		step.gameObject.AddComponent<Button>();
		step.target = panel;
		// With isOnPanelButton false and itemIndex 1 the step wraps from the Long bow to the
		// Hunter bow and then moves on to the Long bow.
		step.isOnPanelButton = false;
		step.itemIndex = 1;
		Press(step.transform);
		Assert.Equal("Hunterbow", Text(display, "Name"));
		Press(step.transform);
		Assert.Equal("Longbow", Text(display, "Name"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheUnlockButtonOfALockedRowPaysUnlocksAndEquipsIntoTheFirstEmptySlotOnce()
	{
		Host.Reset();
		Scene();
		// 150 gold against an unlock cost of 100 leaves 50, and the second press below must not
		// charge again.
		PlayerPrefs.SetFloat("gold", 150);
		Bow longBow = Weapon("Long bow", 3);
		longBow.unlockCost = 100;
		Transform row = List(WeaponRow(), longBow).transform.Find("Long bow");
		Assert.True(row.Find("Locked").gameObject.activeSelf);

		Press(row.Find("Locked/UnlockWeaponButton"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(0, PlayerPrefs.GetInt("Long bow.locked"));
		// EquippedWeapon holds three slots, each a prefab path or empty, each followed by a bar;
		// the unlock put the bow into the first empty slot.
		Assert.Equal("Prefabs/Weapons/Long bow|empty|empty|", PlayerPrefs.GetString("EquippedWeapon"));
		Assert.False(row.Find("Locked").gameObject.activeSelf);
		Assert.True(row.Find("Unlocked").gameObject.activeSelf);
		// 30 is ten arrows at 3 each; in the buy test a pack at this price adds 10 charges.
		Assert.Equal("30", Text(row, "Unlocked/BuyChargesButton/CostLabel"));

		// The Locked part is inactive now, but its button is still pressed directly; gold stays at
		// 50, so an unlocked item is not paid for twice.
		Press(row.Find("Locked/UnlockWeaponButton"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("gold"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InGameUnlockGrantsItsCountAndEquipsOnlyOnce()
	{
		Host.Reset();
		Bow longBow = Weapon("Long bow", 3);
		// The Simple bow already fills slot one, so the auto-equip lands in the second slot.
		PlayerPrefs.SetString("EquippedWeapon", "Prefabs/Weapons/Simple bow|empty|empty|");
		InGameUnlock unlock = new GameObject("Chest").AddComponent<InGameUnlock>();
		unlock.gameObject.AddComponent<Button>();
		unlock.item = longBow;
		unlock.count = 5;
		unlock.autoEquip = true;

		// Two presses: the unlock, the 5 charges and the equip each happen once, so charges stay
		// at 5 and the bow fills one slot.
		Press(unlock.transform);
		Press(unlock.transform);
		Assert.Equal(0, PlayerPrefs.GetInt("Long bow.locked"));
		Assert.Equal(5, PlayerPrefs.GetInt("Long bow.charges"));
		Assert.Equal("Prefabs/Weapons/Simple bow|Prefabs/Weapons/Long bow|empty|", PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TooLittleGoldShowsTheTooltipAndBuysNothing()
	{
		Host.Reset();
		Scene();
		// 10 gold is below every price here: unlock 100, pack 30, potion 20, upgrade 50.
		PlayerPrefs.SetFloat("gold", 10);
		Bow longBow = Weapon("Long bow", 3);
		longBow.unlockCost = 100;
		Unlock unlock = new GameObject("Unlock").AddComponent<Unlock>();
		unlock.item = longBow;
		BuyBasicCharges charges = new GameObject("BuyCharges").AddComponent<BuyBasicCharges>();
		charges.item = longBow;
		charges.chargePackCost = 30;
		BuyCharge potion = new GameObject("BuyPotion").AddComponent<BuyCharge>();
		potion.item = Item<Consumable>("Oil potion", "OilPotion", 20);
		UpgradeItem upgrade = new GameObject("Upgrade").AddComponent<UpgradeItem>();
		upgrade.itemName = "Long bow";
		upgrade.nextLevel = 1;
		upgrade.cost = 50;
		Host.Frame();

		// Each refused action must open a NoGoldWindow; destroying it at once makes the next find
		// see only the window of the next action.
		foreach (Activatable button in new Activatable[] { unlock, charges, potion, upgrade })
		{
			button.Activate();
			Host.Frame();
			GameObject window = GameObject.Find("NoGoldWindow");
			Assert.NotNull(window);
			Object.DestroyImmediate(window);
		}
		Assert.Equal(10f, PlayerPrefs.GetFloat("gold"));
		// None of the keys these purchases would write exist, so a refusal writes nothing, not
		// even zeros.
		foreach (string key in new[] { "Long bow.locked", "Long bow.charges", "Oil potion.count", "Long bow.level" })
			Assert.False(PlayerPrefs.HasKey(key));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBuyButtonsPayForAPackOfChargesAndForPotionsUpToTheLimit()
	{
		Host.Reset();
		// Ukrainian makes the localized labels show translated names and info, and the popup shows
		// the trader achievement's text.
		PlayerPrefs.SetString("Language", "ua");
		Scene();
		AchievementCounters();
		AchievementsViewPopup popup = AchievementsTests.Popup();
		PlayerPrefs.SetFloat("gold", 100);
		Bow arbalest = Weapon("Arbalest", 3);
		Bow simple = Weapon("Simple bow", 0);
		simple.name = "Simple bow";
		// A default weapon with no arrows: the display hides both its buy button and its equip
		// button.
		simple.categoryName = "DefaultWeapon";
		arbalest.unlockCost = simple.unlockCost = -1;
		Transform display = Display();
		display.SendMessage("OnLoad", arbalest.transform);
		Assert.Equal("Арбалет", Text(display, "Name"));
		Transform buy = display.Find("Unlocked/BuyButton");
		Assert.Equal("30", Text(buy, "Cost"));
		// One pack: 100 minus 30 leaves 70 gold and adds 10 charges; as the first trade it
		// completes the trader achievement's first level.
		Tap(buy.gameObject);
		Assert.Equal(70f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(10, PlayerPrefs.GetInt("Arbalest.charges"));
		Assert.Equal("10", Text(display, "CountLabel"));
		Assert.Equal("Торговець, рівень 1", popup.data.text.text);
		display.SendMessage("OnLoad", simple.transform);
		Assert.False(buy.gameObject.activeSelf);
		Assert.False(display.Find("EquipButton").gameObject.activeSelf); // the default weapon is never equipped by hand

		// A pack on the display adds only up to the potion's limit, and is paid for only so far.
		Consumable freeze = Item<Consumable>("FreezePotion", "FreezePotion", 5);
		freeze.countLimit = 5;
		freeze.unlockCost = -1;
		// Two taps can add at most the 3 that fit under the limit of 5; 55 gold afterwards is 70
		// minus 3 × 5, so only the potions added were paid for.
		PlayerPrefs.SetInt("FreezePotion.count", 2);
		display.SendMessage("OnLoad", freeze.transform);
		Assert.Equal("Заморожує ворогів", Text(display, "Info/0"));
		Tap(buy.gameObject);
		Tap(buy.gameObject);
		Assert.Equal(5, PlayerPrefs.GetInt("FreezePotion.count"));
		Assert.Equal("5", Text(display, "CountLabel"));
		Assert.Equal(55f, PlayerPrefs.GetFloat("gold"));

		Consumable potion = Item<Consumable>("Oil potion", "OilPotion", 20);
		// The row's button buys one potion per press at 20; with a limit of 2 it is hidden once
		// the count reaches 2, leaving 55 minus 40 = 15 gold.
		potion.countLimit = 2;
		Transform row = Host.Prefab("MiscRow").transform;
		Add<SpriteRenderer>(row, "Image");
		Add<TextMesh>(row, "CountLabel");
		Add<TextMesh>(row, "CountLabel2");
		Add<TextMesh>(row, "Name").gameObject.AddComponent<Localization>();
		Add<TextMesh>(Child(row, "Info"), "Label1");
		ShopButton<BuyCharge>(Child(row, "Unlocked"), "BuyButton");
		row.gameObject.AddComponent<MiscListItem>();
		row = List(row, potion).transform.Find("Oil potion");
		Transform buyPotion = row.Find("Unlocked/BuyButton");
		Press(buyPotion);
		Press(buyPotion);
		Assert.Equal("2", Text(row, "CountLabel"));
		Assert.False(buyPotion.gameObject.activeSelf);
		// Activating the hidden button directly still buys nothing: the count stays 2 and gold
		// stays 15.
		buyPotion.GetComponent<BuyCharge>().Activate();
		Assert.Equal(2, PlayerPrefs.GetInt("Oil potion.count"));
		Assert.Equal(15f, PlayerPrefs.GetFloat("gold"));
		// Four trades: the charge pack, one freeze purchase and the two oil potions; the taps and
		// activation that added nothing were not counted.
		Assert.Equal(4, PlayerPrefs.GetInt("trader.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheUpgradeButtonPaysRaisesTheLevelAndIsHiddenAtTheTopLevel()
	{
		Host.Reset();
		Scene();
		AchievementCounters();
		PlayerPrefs.SetFloat("gold", 200);
		Bow bow = Weapon("ThrowingKnives", 3);
		// Level 0 is the start, so the top level is 2; the upgrades cost 50 and then 80, taking
		// 200 gold to 150 and then 70.
		bow.levels = new[] { new WeaponLevel(), new WeaponLevel { cost = 50 }, new WeaponLevel { cost = 80 } };
		Transform row = Host.Prefab("UpgradeRow").transform;
		Add<TextMesh>(row, "Name").gameObject.AddComponent<Localization>();
		Add<SpriteRenderer>(row, "Image");
		Add<TextMesh>(row, "Level");
		ShopButton<UpgradeItem>(row, "UpgradeButton");
		row.gameObject.AddComponent<UpgradeListItem>();
		row = List(row, bow).transform.Find("ThrowingKnives");
		// The label is the current level over the top level.
		Assert.Equal("0 / 2", Text(row, "Level"));

		Press(row.Find("UpgradeButton"));
		Assert.Equal(150f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(1, PlayerPrefs.GetInt("ThrowingKnives.level"));
		Assert.Equal("1 / 2", Text(row, "Level"));
		// After the first upgrade the cost label shows level 2's cost.
		Assert.Equal("80", Text(row, "UpgradeButton/CostLabel"));
		Press(row.Find("UpgradeButton"));
		Assert.Equal(70f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal("2 / 2", Text(row, "Level"));
		Assert.False(row.Find("UpgradeButton").gameObject.activeSelf);

		// The display's upgrade button, hidden for an item at its top level, takes the next shown item's next level; its dots show the new level.
		Bow arbalest = Weapon("Arbalest", 3);
		arbalest.unlockCost = bow.unlockCost = -1;
		arbalest.levels = new[] { new WeaponLevel(), new WeaponLevel { cost = 40 }, new WeaponLevel { cost = 60 } };
		// At level 1 the Arbalest's next upgrade, to level 2 for 60, is its last: 70 minus 60
		// leaves 10 gold.
		PlayerPrefs.SetInt("Arbalest.level", 1);
		Transform display = Display();
		display.SendMessage("OnLoad", bow.transform);
		// ThrowingKnives are already at their top level, so the display hides its upgrade button.
		Assert.False(display.Find("Unlocked/UpgradeButton").gameObject.activeSelf);
		display.SendMessage("OnLoad", arbalest.transform);
		Transform dots = display.Find("Unlocked/UpgradeProgress");
		Assert.False(dots.Find("1/on").gameObject.activeSelf);
		Tap(display.Find("Unlocked/UpgradeButton").gameObject);
		Assert.Equal(10f, PlayerPrefs.GetFloat("gold"));
		Assert.Equal(2, PlayerPrefs.GetInt("Arbalest.level"));
		Assert.True(dots.Find("0/on").gameObject.activeSelf && dots.Find("1/on").gameObject.activeSelf);
		// Dot 2 is hidden: with three levels the top is 2, so only two dots are used.
		Assert.False(dots.Find("2").gameObject.activeSelf);
		Assert.False(display.Find("Unlocked/UpgradeButton").gameObject.activeSelf);
		// All three upgrades were counted, and two reached a top level: the second row upgrade and
		// the Arbalest's.
		Assert.Equal(3, PlayerPrefs.GetInt("OnItemUpgraded.count"));
		Assert.Equal(2, PlayerPrefs.GetInt("OnItemUpgradedMaximum.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ASkillWithoutLevelsShowsAFullBarAndAnInventoryCellUnlockedInPlayShowsItsCharges()
	{
		Host.Reset();
		new GameObject("Localization").AddComponent<LocalizationManager>();
		Transform skill = new GameObject("SkillRow").transform;
		Add<SpriteRenderer>(skill, "SkillImage");
		Add<TextMesh>(skill, "SkillName").gameObject.AddComponent<Localization>();
		Child(skill, "Locked");
		Add<TextMesh>(Child(skill, "Unlocked"), "LevelLabel");
		Child(skill.Find("Unlocked"), "UpgradeButton");
		// The bar's percent is its filled share; an item with no levels shows it full at 1.
		Add<SpriteRenderer>(skill, "ProgressBar").gameObject.AddComponent<PartTransparency>();
		Consumable oil = Item<Consumable>("Oil potion", "OilPotion", 20);
		PlayerPrefs.SetInt("Oil potion.locked", 0);
		// LoadItem is called directly, with no list, after the potion is unlocked by its key.
		skill.gameObject.AddComponent<SkillListItem>().LoadItem(oil.transform);
		Assert.Equal(1f, skill.Find("ProgressBar").GetComponent<PartTransparency>().percent);

		Transform cell = new GameObject("Cell").transform;
		Add<BoxCollider2D>(cell, "Image").gameObject.AddComponent<SpriteRenderer>();
		Add<TextMesh>(cell, "CountLabel");
		Child(cell, "CountImage");
		InventoryListItem slot = cell.gameObject.AddComponent<InventoryListItem>();
		slot.item = Weapon("Long bow", 3);
		slot.noItemList = true;
		// The first frame runs with the bow still locked; the keys are set between frames and the
		// next frame shows 5, so the cell rereads them while it runs.
		Host.Frame();
		PlayerPrefs.SetInt("Long bow.locked", 0);
		PlayerPrefs.SetInt("Long bow.charges", 5);
		Host.Frame();
		Assert.Equal("5", Text(cell, "CountLabel"));
		Assert.Empty(Host.errors);
	}

	static void IABController()
	{
		GameObject iab = new GameObject("IABController");
		// The object is inactive while configured and activated last, so the controller's
		// activation already sees the product ids and store data; the tag lets it be found by tag.
		iab.SetActive(false);
		iab.tag = "IABController";
		IABControllerData data = iab.AddComponent<IABController>().data;
		data.productIDs = new[] { "energy", "starter" };
		data.androidStoreData = new[] { new AndroidStoreData { type = AndroidMarketType.GooglePlay, publicKey = "key", appSKU = "game" } };
		iab.SetActive(true);
	}

	[Fact]
	public void PlusEnergyBuysAContainerOnlyWhenTheStoreReportsItPaid()
	{
		Host.Reset();
		IABController();
		AchievementCounters();
		// The container costs no gold; its item_id matches the energy product, so it is bought
		// through the store.
		Consumable container = Item<Consumable>("EnergyContainer", "EnergyContainer", 0);
		container.item_id = "energy";
		GameObject window = new GameObject("ConsumeWindow");
		window.AddComponent<ConsumeWindow>();
		window.SetActive(false);
		PlusEnergy plus = new GameObject("PlusEnergy").AddComponent<PlusEnergy>();
		plus.gameObject.AddComponent<Button>();
		plus.energyContainerItem = container;
		plus.consumeWindow = window;
		plus.buyButton = Add<BuyInAppItem>(plus.transform, "BuyEnergy");
		plus.buyButton.itemObj = container.transform;

		// Without an armed stub the purchase fails: nothing is granted, the window stays inactive
		// and no trade is counted.
		Press(plus.transform);
		Assert.False(PlayerPrefs.HasKey("EnergyContainer.count"));
		Assert.False(window.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("trader.count"));

		// With the next purchase armed, one press grants one container, opens the consume window
		// and counts one trade.
		OnePF.OpenIAB.SucceedNextPurchase();
		Press(plus.transform);
		Assert.Equal(1, PlayerPrefs.GetInt("EnergyContainer.count"));
		Assert.True(window.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("trader.count"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APaidPackGrantsEachOfItsItems()
	{
		Host.Reset();
		Scene();
		IABController();
		Consumable starter = Item<Consumable>("Starter pack", "StarterPack", 0);
		starter.item_id = "starter";
		// A paid pack grants each entry by its own key: 3 to the potion's count, 20 to the bow's
		// charges.
		starter.gameObject.AddComponent<ItemPack>().pack = new[] {
			new PackItem { obj = Item<Consumable>("Oil potion", "OilPotion", 20).transform, count = 3 },
			new PackItem { obj = Weapon("Long bow", 3).transform, count = 20 } };
		Transform row = Host.Prefab("OtherRow").transform;
		Add<SpriteRenderer>(row, "Image");
		Add<TextMesh>(row, "Name").gameObject.AddComponent<Localization>();
		Add<TextMesh>(Child(row, "Info"), "Label1");
		Child(row, "BuyButton").gameObject.AddComponent<Button>();
		row.Find("BuyButton").gameObject.AddComponent<BuyInAppItem>();
		row.gameObject.AddComponent<OtherListItem>();
		Transform buy = List(row, starter).transform.Find("Starter pack/BuyButton");

		OnePF.OpenIAB.SucceedNextPurchase();
		Press(buy);
		Assert.Equal(3, PlayerPrefs.GetInt("Oil potion.count"));
		Assert.Equal(20, PlayerPrefs.GetInt("Long bow.charges"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheRowsReadTheLockByTheObjectNameAndShowTheirCounts()
	{
		Host.Reset();
		Scene();
		// The Hunter bow has no unlockCost and no .locked key, and its row shows Unlocked.
		Bow free = Weapon("Hunter bow", 3);
		Transform weaponRow = List(WeaponRow(), free).transform.Find("Hunter bow");
		Assert.True(weaponRow.Find("Unlocked").gameObject.activeSelf);
		Assert.False(weaponRow.Find("Locked").gameObject.activeSelf);

		// The object name Fire rain differs from the id FireRain; the .locked and .level keys use
		// the object name, as the row's state shows.
		Charge skill = Item<Charge>("Fire rain", "FireRain", 0);
		skill.levels = new[] { new Level(), new Level { cost = 40 }, new Level { cost = 90 } };
		PlayerPrefs.SetInt("Fire rain.locked", 0);
		PlayerPrefs.SetInt("Fire rain.level", 1);
		Transform row = Host.Prefab("SkillRow").transform;
		Add<SpriteRenderer>(row, "SkillImage");
		Add<TextMesh>(row, "SkillName").gameObject.AddComponent<Localization>();
		ShopButton<Unlock>(Child(row, "Locked"), "UnlockSkillButton");
		Transform unlocked = Child(row, "Unlocked");
		ShopButton<UpgradeItem>(unlocked, "UpgradeButton");
		Add<TextMesh>(unlocked, "LevelLabel");
		Add<SpriteRenderer>(row, "ProgressBar").gameObject.AddComponent<PartTransparency>();
		row.gameObject.AddComponent<SkillListItem>();
		row = List(row, skill).transform.Find("Fire rain");
		Assert.False(row.Find("Locked").gameObject.activeSelf);
		Assert.Equal("1 / 2", Text(row, "Unlocked/LevelLabel"));
		// At level 1 the next cost shown is level 2's 90.
		Assert.Equal("90", Text(row, "Unlocked/UpgradeButton/CostLabel"));

		Enemy orc = Host.Prefab("Orc").AddComponent<Enemy>();
		orc.name = "Orc";
		PlayerPrefs.SetInt("Orc.killed", 4);
		row = Host.Prefab("EnemyRow").transform;
		Add<TextMesh>(row, "Name");
		Add<TextMesh>(row, "Label");
		row.gameObject.AddComponent<EnemyListItem>();
		// The enemy row's label shows the stored .killed count.
		Assert.Equal("смертей: 4", Text(List(row, orc).transform.Find("Orc"), "Label"));
		Assert.Empty(Host.errors);
	}

	// Three loadout slots under an EquippedItemsLoader that blinks them.
	static Transform Loadout(params Bow[] weapons)
	{
		foreach (Bow weapon in weapons)
			Host.AddPrefab("Prefabs/Weapons/" + weapon.transform.name, weapon.transform);
		Transform loadout = new GameObject("Loadout").transform;
		for (int i = 0; i < 3; i++)
		{
			Transform slot = Child(loadout, "Slot" + i);
			// Slot0 to Slot2 carry the ItemSlot tag; the first entry of the key shows in Slot0 and
			// a full loadout marks Slot2.
			slot.tag = "ItemSlot";
			Add<TextMesh>(slot, "Count");
			slot.gameObject.AddComponent<SpriteRenderer>();
			slot.gameObject.AddComponent<EquippedWeaponSlot>();
		}
		loadout.gameObject.AddComponent<EquippedItemsLoader>().inventoryKey = "EquippedWeapon";
		loadout.gameObject.AddComponent<BlinkImagesAnimation>();
		return loadout;
	}

	[Fact]
	public void DraggingAnInventoryCellOntoASlotEquipsItAndTheSlotsUnequipIt()
	{
		Host.Reset();
		Scene();
		Bow longBow = Weapon("Long bow", 3);
		Transform loadout = Loadout(longBow);
		Transform slot = new GameObject("WeaponSlot").transform;
		// The drop slot sits apart from the cell, so the touch must move from the cell image onto
		// it.
		slot.position = new Vector3(3, 0, 0);
		slot.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		Add<SpriteRenderer>(slot, "Image").gameObject.AddComponent<BoxCollider2D>();
		Child(slot, "Unequip").gameObject.AddComponent<Button>();
		slot.Find("Unequip").gameObject.AddComponent<UnequipItem>();
		slot.gameObject.AddComponent<SlotDropZone>().slotType = SlotType.WeaponSlot;
		Transform cell = Host.Prefab("InventoryCell").transform;
		Add<SpriteRenderer>(cell, "Image").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		cell.Find("Image").gameObject.AddComponent<DragAndDrop>();
		cell.gameObject.AddComponent<InventoryListItem>().dropSlots = slot;
		Transform image = List(cell, longBow).transform.Find("Long bow/Image");

		// A touch begins on the cell image and moves onto the slot; the extra frames let the drag
		// finish and the drop equip the bow in the first empty slot.
		Host.Touch(TouchPhase.Began, Camera.main.WorldToScreenPoint(image.position));
		Host.Frame();
		Host.Touch(TouchPhase.Moved, Camera.main.WorldToScreenPoint(slot.position));
		Host.Frame();
		Host.Frame();
		Host.Frame();
		Assert.Equal("Prefabs/Weapons/Long bow|empty|empty|", PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Same(longBow.image, slot.Find("Image").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(longBow.icon, loadout.Find("Slot0").GetComponent<SpriteRenderer>().sprite);
		// Given the equipped Long bow and another bow, the drop list keeps only the Long bow after
		// a frame.
		DropList drops = new GameObject("Drops").AddComponent<DropList>();
		drops.dropItems.Add(new DropObj { item = longBow.transform });
		drops.dropItems.Add(new DropObj { item = Weapon("Bow B", 3).transform });
		Host.Frame();
		Assert.Same(longBow.transform, Assert.Single(drops.dropItems).item);

		// Unequip writes empty into the bow's entry, clears the slot image and hides the loadout
		// slot.
		Press(slot.Find("Unequip"));
		Host.Frame();
		Assert.Equal("empty|empty|empty|", PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Null(slot.Find("Image").GetComponent<SpriteRenderer>().sprite);
		Assert.False(loadout.Find("Slot0").gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheDisplaysEquipButtonTogglesTheItemInItsListAndAFullLoadoutOrAnEmptyStockBlinks()
	{
		Host.Reset();
		Bow[] bows = { Weapon("Bow A", 3), Weapon("Bow B", 3), Weapon("Bow C", 3), Weapon("Long bow", 3) };
		Transform loadout = Loadout(bows);
		Transform display = Display();
		Transform equip = display.Find("EquipButton");
		equip.gameObject.AddComponent<SpriteRenderer>();
		equip.gameObject.AddComponent<BlinkImagesAnimation>();
		equip.gameObject.AddComponent<Button>();
		equip.gameObject.AddComponent<EquipItem>();
		bows[3].unlockCost = -1;
		display.SendMessage("OnLoad", bows[3].transform);
		// All three slots are filled: equip leaves the key as it was, turns the loadout's last
		// slot red and writes no NoFreeSpaceMsg key.
		string full = "Prefabs/Weapons/Bow A|Prefabs/Weapons/Bow B|Prefabs/Weapons/Bow C|";
		PlayerPrefs.SetString("EquippedWeapon", full);
		PlayerPrefs.SetInt("Long bow.charges", 10);
		Host.Frame();

		Press(equip.transform);
		Host.Frame();
		Host.Frame();
		Assert.Equal(full, PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Equal(Color.red, loadout.Find("Slot2").GetComponent<SpriteRenderer>().color);
		Assert.False(PlayerPrefs.HasKey("EquippedWeapon.NoFreeSpaceMsg"));

		string two = "Prefabs/Weapons/Bow A|empty|Prefabs/Weapons/Bow C|";
		PlayerPrefs.SetString("EquippedWeapon", two);
		// A free slot but no charges: equip is refused again and the equip button itself turns
		// red.
		PlayerPrefs.SetInt("Long bow.charges", 0);
		Press(equip.transform);
		Host.Frame();
		Assert.Equal(two, PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Equal(Color.red, equip.GetComponent<SpriteRenderer>().color);

		// With charges back, equip takes the free middle slot; the second press unequips it,
		// restoring the two-weapon key.
		PlayerPrefs.SetInt("Long bow.charges", 10);
		Press(equip.transform);
		Assert.Equal("Prefabs/Weapons/Bow A|Prefabs/Weapons/Long bow|Prefabs/Weapons/Bow C|", PlayerPrefs.GetString("EquippedWeapon"));
		Press(equip.transform);
		Assert.Equal(two, PlayerPrefs.GetString("EquippedWeapon"));
		Assert.Empty(Host.errors);
	}
}
