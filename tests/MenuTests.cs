// The SelectHeroes menu, one short test a screen or action played through the host (Play.*), then the rules
// they rest on, grouped: upgrade price and max, pick limits, mission progress, daily reward gaps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own menu run with Menu. Errors are cleared when the class is constructed
/// and checked when it is disposed, so a script error anywhere fails that test.
/// </summary>
public class MenuTests : IDisposable
{
	// No script may throw while the menu is played.
	public MenuTests() { EngineHost.Errors.Clear(); }
	public void Dispose() { Assert.Empty(EngineHost.Errors); }

	// A fresh run (a new process starts the menu tutorial at step 0), the progress set up, then the menu
	// after its first frames.
	static void Menu(Action setup = null, bool tutorial = false)
	{
		Fresh.Start();
		// The tutorial flag and step are reset before setup, so setup can still change them.
		SaveVariable._isTut = tutorial;
		TutorialController.indexTut = 0;
		setup?.Invoke();
		// The menu loads after all saved values are in place, since its first frames read them.
		Play.Load("SelectHeroes");
		Play.Wait(0.1f);
	}

	static GameObject Find(string name) { return Play.Find(name); }
	static bool Shown(string name) { return Play.Find(name) != null; }
	/// <summary>
	/// Returns every active object with exactly this name, in EngineHost.SceneObjects order. Tests
	/// index it and click "#k" by the same count.
	/// </summary>
	static List<GameObject> All(string name) { return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).ToList(); }
	static GameObject Child(GameObject go, string name)
	{
		// Looks only at direct children and returns the first match, or null when none matches.
		foreach (Transform t in go.transform) if (t.name == name) return t.gameObject;
		return null;
	}
	/// <summary>
	/// Reads tk2dTextMesh text first, then TextMeshPro text. Returns null when the object has
	/// neither.
	/// </summary>
	static string Text(GameObject go) { return go.GetComponent<tk2dTextMesh>()?.text ?? go.GetComponent<TMPro.TextMeshPro>()?.text; }
	static string Text(string dialog, string child) { return Text(In(dialog, child)); }
	static GameObject In(string dialog, string child) { return Child(Find(dialog), child); }
	static string Sprite(string name) { return Find(name).GetComponent<tk2dBaseSprite>().spriteName; }
	/// <summary>
	/// int.Parse throws if the badge text is not a number.
	/// </summary>
	static int Badge() { return int.Parse(Text(Child(In("Missions", "Badge"), "Count"))); }
	static bool Masked(GameObject tile) { return tile.GetComponent<ItemChoose>()._mask.activeSelf; }
	/// <summary>
	/// Coins, gems and ankhs as one tuple, so a single equality shows nothing was charged.
	/// </summary>
	static (int, int, int) Money() { return (SaveVariable._coin, SaveVariable._diamon, SaveVariable._ankh); }

	[Fact]
	public void LevelMapOpensReachedLevelsPansWithinBoundsAndSelects()
	{
		Menu(() => SaveVariable._currentLevelMap = 5);
		// The reached level 5 shows the open sprite and takes clicks. Level 6 shows the other
		// sprite and takes none.
		Assert.Equal("cheng_1", Sprite("Level5"));
		Assert.Equal("cheng_2", Sprite("Level6"));
		Assert.True(Find("Level5").GetComponent<BoxCollider>().enabled);
		Assert.False(Find("Level6").GetComponent<BoxCollider>().enabled);
		float camX = Camera.main.transform.position.x;
		// The camera centres on the reached level and the effect marks it.
		Assert.Equal(Find("Level5").transform.position.x, camX);
		Assert.Equal(Find("Level5").transform.position, Find("Effect").transform.position);
		Play.Click("Level6");
		Assert.False(Shown("LevelDialog"));

		var map = Find("Map").transform;
		Play.Swipe(-900);
		// A 900 swipe moves the map to x = -10. Huge swipes stop at camX - 36.5 and at camX.
		Assert.Equal(-10f, map.position.x, 3);
		Play.Swipe(-90000);
		Assert.Equal(camX - 36.5f, map.position.x, 3);
		Play.Swipe(90000);
		Assert.Equal(camX, map.position.x, 3);

		Play.Click("Level3");
		Assert.True(Shown("LevelDialog"));
		// Clicking level 3 opens its dialog and selects it.
		Assert.Equal(3, SaveVariable._levelSelected);
		Play.Key("Escape");
		Assert.Equal("MainMenu", EngineHost.SceneName);
	}

	[Fact]
	public void HeroGridShowsTenCellsSwitchesOwnedHeroesAndCountsFinishedMissions()
	{
		// Reached level 5 and 100 allies called, enough to finish some mission.
		Menu(() => { SaveVariable._currentLevelMap = 5; SaveVariable._levelSelected = 4; SaveVariable._TotalAllyCalled = 100; });
		Play.Click("Level4");
		var cells = All("Cell(Clone)");
		Assert.Equal(10, cells.Count);
		var open = ReadDataController.ds.GetSkillModel("Select * From skills_model Where (heroid = 1 or heroid = -1) and level_open <= 5");
		// Skills of hero 1 or shared (-1) open by level 5 are the cells with the goods_bj sprite,
		// and each is saved at level 1.
		Assert.Equal(open.Count, cells.Count(c => c.GetComponent<tk2dSprite>().spriteName == "goods_bj"));
		Assert.All(open, s => Assert.Equal(1, SaveVariable.arrSkillLevel[s.id]));
		var first = cells[0].GetComponent<SkillHero>();
		// A cell's price is next_money from its first level row.
		Assert.Equal(first.listSkillLevel1[0].next_money + "", Text(Child(cells[0], "Price")));
		Assert.Equal("dalibao_1_1", Sprite("HeroName"));

		Play.Click("NextHero");
		// Hero 3 not owned yet: Next offers to buy and keeps hero 1.
		Assert.True(Shown("BuyHeroDialog"));
		Assert.Equal(1, SaveVariable.indexHeroSelect);
		Play.Click("CloseBuyHero");
		SaveVariable.isUnlockBing = true;
		Play.Click("NextHero");
		// Once hero 3 is owned, Next goes from 1 straight to 3 and wraps back to 1, and Prev
		// returns to 3.
		Assert.Equal(3, SaveVariable.indexHeroSelect);
		Assert.True(Shown("Hero3"));
		Assert.False(Shown("Hero1"));
		Assert.Equal(10, All("Cell(Clone)").Count);
		Play.Click("NextHero");
		Assert.Equal(1, SaveVariable.indexHeroSelect);
		Play.Click("PrevHero");
		Assert.Equal(3, SaveVariable.indexHeroSelect);

		int badge = Badge();
		Play.Click("Missions");
		var mc = Find("MissionDialog").GetComponent<MissionController>();
		Assert.True(badge > 0);
		// The badge equals finished main missions plus finished daily missions.
		Assert.Equal(mc._countMission + mc._countDailyMission, badge);
	}

	[Fact]
	public void SoldierGridHasACellEachSortedByOpeningLevelLockedOnesGreyed()
	{
		Menu(() => SaveVariable._currentLevelMap = 5);
		Play.Click("Level5");
		Play.Click("TabSoldier");
		Assert.False(Shown("HeroSwitch"));
		var cells = All("Cell(Clone)").Select(c => c.GetComponent<SkillHero>()).ToList();
		int soldiers = ReadDataController.ds.GetFriendlyModel("Select * From friendly_model").Count;
		// One cell for each soldier and each defence.
		Assert.Equal(soldiers + ReadDataController.ds.GetDefenseModel("Select * From defense_model").Count, cells.Count);
		// Cells above the reached level 5 use the greyed sprite.
		Assert.All(cells, c => Assert.Equal(c.levelOpen <= 5 ? "goods_bj" : "goods_bj_3", c.GetComponent<tk2dSprite>().spriteName));
		var placed = cells.OrderBy(c => -c.transform.localPosition.y).ThenBy(c => c.transform.localPosition.x).Select(c => c.levelOpen).ToList();
		// Read top to bottom, then left to right, opening levels never decrease.
		Assert.Equal(placed.OrderBy(l => l), placed);
	}

	[Fact]
	public void UpgradeShowsStatsAndPriceThenPaysCoinsAndRaisesTheSavedLevel()
	{
		Menu();
		Play.Click("Level1");
		Play.Click("Cell(Clone)");
		var info = Find("InfoDialog").GetComponent<DialogInfo>();
		var rows = info.listSkillLevel1;
		// The dialog shows the damage now, the next damage and the coin price of level 1.
		Assert.Equal(rows[0].skills_damage + "", Text(All("Current")[0]));
		Assert.Equal(rows[1].skills_damage + "", Text(All("Next")[0]));
		Assert.Equal(rows[0].next_money + "", Text("InfoDialog", "Price"));
		Assert.Equal("coin", In("InfoDialog", "PriceIcon").GetComponent<tk2dSprite>().spriteName);

		int coins = SaveVariable._coin;
		Play.Click("Upgrade");
		// Upgrading charges next_money, saves level 2, and refreshes the price, the damage and the
		// cell's level text.
		Assert.Equal(coins - rows[0].next_money, SaveVariable._coin);
		Assert.Equal(2, SaveVariable.arrSkillLevel[info._id]);
		Assert.Equal(rows[1].next_money + "", Text("InfoDialog", "Price"));
		Assert.Equal(rows[1].skills_damage + "", Text(All("Current")[0]));
		Assert.Equal("2", Text(Child(All("Cell(Clone)")[0], "Level")));
	}

	[Fact]
	public void TeamChoiceTogglesSkillsAndSoldiersAndSlotsRemoveThem()
	{
		Menu(() => SaveVariable._currentLevelMap = 12);
		Play.Click("Level12");
		Play.Click("Team");
		Assert.False(Shown("LevelDialog"));
		var tiles = All("SkillTile(Clone)");
		Play.Click("SkillTile(Clone)#1");
		Play.Click("SkillTile(Clone)#2");
		// Picked tiles get masked: tiles 1 and 2 here, not tile 3.
		Assert.Equal(new[] { true, true, false }, tiles.Take(3).Select(Masked));
		Assert.Equal(tiles[1].GetComponent<ItemChoose>()._skillModel.id, Find("SkillSlot2").GetComponent<ChoiceBox>()._skillModel.id);
		Play.Click("SkillSlot1");
		// Emptying slot 1 unmasks tile 1. Only tile 2's skill remains saved, and slot 2's icon is
		// hidden.
		Assert.Equal(new[] { false, true }, tiles.Take(2).Select(Masked));
		Assert.Equal(tiles[1].GetComponent<ItemChoose>()._skillModel.id, SaveVariable.arrSkill1Selected.Single().id);
		Assert.False(Find("SkillSlot2").GetComponent<ChoiceBox>().icon.gameObject.activeSelf);

		Play.Click("TabSoldiers");
		Assert.False(Shown("SkillSlots"));
		Play.Click("SoldierTile(Clone)#3");
		Play.Click("SoldierTile(Clone)#1");
		Assert.Equal(new[] { true, false, true }, All("SoldierTile(Clone)").Take(3).Select(Masked));
		// Tile 3 was picked first, so its soldier fills slot 1.
		Assert.Equal("soldier_3", Find("SoldierSlot1").GetComponent<ChoiceBox>().icon.spriteName);
		Play.Click("SoldierTile(Clone)#3");
		// Clicking a picked tile again removes it, leaving soldier 1.
		Assert.Equal(1, SaveVariable.arrFriendlyModelSelected.Single().id);
		Play.Click("BackTeam");
		Assert.True(Shown("LevelDialog"));
	}

	[Fact]
	public void MissionsShowProgressAndPayOnceWhenClaimed()
	{
		Menu(() => { SaveVariable._currentLevelMap = 6; SaveVariable._TotalAllyCalled = 30; });
		Play.Click("Level6");
		int badge = Badge();
		Play.Click("Missions");
		var rows = All("Mission(Clone)").Select(m => m.GetComponent<Mission>()).ToList();
		Assert.Equal(ReadDataController.listTaskModel.Count, rows.Count);
		var row = rows.First(m => m._btnReward.activeSelf);
		var (coins, gems, _) = Money();
		// The row's shown reward value, paid below.
		int value = int.Parse(row._coinValue.text);
		Play.Click("Claim");
		// Reward type 1 pays coins; any other type pays gems.
		Assert.Equal(row._typeReward == 1 ? (coins + value, gems) : (coins, gems + value), (SaveVariable._coin, SaveVariable._diamon));
		Assert.True(SaveVariable.arrMission[row.id]);
		Assert.True(row._received.activeSelf);
		Assert.False(row._btnReward.activeInHierarchy);
		Play.Click("CloseMissions");
		// A claimed mission no longer counts on the badge.
		Assert.Equal(badge - 1, Badge());

		Play.Click("Missions");
		// The reopened list is indexed by the row's id. Its claim stays done, with no button.
		var again = All("Mission(Clone)")[row.id].GetComponent<Mission>();
		Assert.True(again._received.activeSelf);
		Assert.False(again._btnReward.activeSelf);
	}

	[Fact]
	public void DailyRewardPaysTodaysSlotOnceAndChestsAskTheStore()
	{
		int today = DateTime.Now.DayOfYear;
		// Last claim yesterday with two days claimed, so day 3 is open today.
		Menu(() => { SaveVariable.dayNow = today - 1; SaveVariable.dayIndex = 2; });
		Play.Click("Activity");
		Assert.Equal(new[] { true, true, false, false }, new[] { 1, 2, 3, 4 }.Select(d => Child(Find("Day" + d), "Claimed").activeSelf));
		// Days 1–2 show claimed, day 3 is open and day 4 is locked.
		Assert.Equal(new[] { false, false, false, true }, new[] { 1, 2, 3, 4 }.Select(d => Child(Find("Day" + d), "Locked").activeSelf));
		var before = Money();
		Play.Click("ClaimDay");
		Assert.NotEqual(before, Money());
		// Claiming moves the index to 3, stamps today and hides the button.
		Assert.Equal(3, SaveVariable.dayIndex);
		Assert.Equal(today, SaveVariable.dayNow);
		Assert.True(Child(Find("Day3"), "Claimed").activeSelf);
		Assert.False(Shown("ClaimDay"));

		before = Money();
		int asked = InAppController.Requested.Count;
		Play.Click("TabGemChest");
		Play.Click("BuyGemChest");
		Assert.Equal(asked + 1, InAppController.Requested.Count);
		// A gem chest goes to the in-app store once, charges nothing and hides its button.
		Assert.Equal(before, Money());
		Assert.False(Shown("BuyGemChest"));
	}

	[Fact]
	public void ItemShopSellsConsumablesAndHeroesForGemsAndSendsTheShortToTheGemTab()
	{
		const int start = 220;
		// 220 gems, with hero 3 already owned.
		Menu(() => { SaveVariable._diamon = start; SaveVariable.isUnlockBing = true; });
		Play.Click("Level1");
		Play.Click("TabShop");
		var items = All("ShopItem(Clone)").Select(i => i.GetComponent<ItemObject>()).ToList();
		Assert.Equal(new[] { 0, 1, 2, 3 }, items.Select(i => i.type));
		Play.Click("ShopItem(Clone)#4");
		Play.Click("BuyOne");
		// The fourth item, of type 3, buys a hero for its price, closes the dialog and leaves
		// three items.
		Assert.True(SaveVariable.isUnlockYuu);
		Assert.Equal(start - items[3].price, SaveVariable._diamon);
		Assert.False(Shown("StoreDialog"));
		Assert.Equal(3, All("ShopItem(Clone)").Count);

		Play.Click("ShopItem(Clone)");
		Play.Click("Buy1");
		Play.Click("Buy5");
		Assert.Equal(6, SaveVariable._phomai);
		Assert.Equal("6", Text("StoreDialog", "Owned"));
		// Five cost four times the single price. Buy1 plus Buy5 cost five prices: with a price of
		// 10, 10 + 40 = 50.
		Assert.Equal(items[0].price * 4 + "", Text(Child(Find("Packs"), "Price5")));
		Assert.Equal(start - items[3].price - items[0].price * 5, SaveVariable._diamon);
		int gems = SaveVariable._diamon;
		Play.Click("Buy5");
		Assert.Equal(6, SaveVariable._phomai);
		// A pack the purse can't cover changes nothing and opens the gem tab.
		Assert.Equal(gems, SaveVariable._diamon);
		Assert.True(Shown("GemPanel"));
	}

	[Fact]
	public void CurrencyDialogExchangesGemsAtEachRateAndAsksTheStoreForGems()
	{
		Menu(() => SaveVariable._diamon = 218);
		Play.Click("AddGold");
		Assert.True(Shown("GoldPanel"));
		int lastGain = 0;
		for (int i = 1; i <= 6; i++)
		{
			var (coins, gems, _) = Money();
			Play.Click("Exchange" + i);
			int gain = SaveVariable._coin - coins;
			// Each rate gives more gold than the one before and costs gems. The analytics label
			// carries the gold gained.
			Assert.True(gain > lastGain && SaveVariable._diamon < gems);
			Assert.Equal("Exchange/Gold/" + gain + "/1", GoogleAnalyticsV3.Logged.Last());
			lastGain = gain;
		}
		// The six rates together cost exactly the 218 gems set up.
		Assert.Equal(0, SaveVariable._diamon);
		var before = Money();
		Play.Click("Exchange1");
		// With no gems, an exchange charges nothing and opens the gem tab. Buying gems only asks
		// the store.
		Assert.Equal(before, Money());
		Assert.True(Shown("GemPanel"));
		Play.Click("BuyGems3");
		Assert.Contains("gems", InAppController.Requested.Last());
		Assert.Equal(before, Money());
	}

	[Fact]
	public void HeroPurchaseDialogHidesBuyForAnOwnedHeroAndBuyingAsksTheStore()
	{
		Menu(() => SaveVariable.isUnlockYuu = true);
		Play.Click("Level1");
		Play.Wait(0.1f);
		// Level 1 opens the hero purchase dialog here after a short wait.
		Assert.True(Shown("BuyHeroDialog"));
		Assert.True(Shown("FrozenQueen") && Shown("BuyHero"));
		Play.Click("TabBladeMaster");
		Assert.True(Shown("BladeMaster") && !Shown("FrozenQueen"));
		// Hero 2 is owned, so its tab shows no buy button.
		Assert.False(Shown("BuyHero"));
		Play.Click("TabFrozenQueen");
		Play.Click("BuyHero");
		Assert.EndsWith("frozen", InAppController.Requested.Last());
		// Buying only asks the store; the hero stays locked and the dialog closes.
		Assert.False(SaveVariable.isUnlockBing);
		Assert.False(Shown("BuyHeroDialog"));
	}

	[Fact]
	public void EnemyPreviewShowsEachDistinctEnemyOnceAndTheArrowFollowsTheTouch()
	{
		Menu(() => SaveVariable._currentLevelMap = 40);
		Play.Click("Level36");
		Play.Click("Enemies");
		// Enemy ids of level 36's waves, each once, in the order first seen.
		var ids = ReadDataController.ds.GetSpawn("Select * From plot_invasion Where plotid = ?", 36).SelectMany(p => p.listid.Split(',')).Distinct();
		var cells = Find("EnemyDialog").GetComponent<InfoEnemy>()._content.Cast<Transform>().ToList();
		Assert.Equal(ids.Select(id => "Enemy" + id + "(Clone)"), cells.Select(t => t.name));
		Play.Click(cells[1].name);
		Assert.Equal(cells[1], Find("Arrow").transform.parent);
		// A touched cell takes the arrow as its child, at its x.
		Assert.Equal(cells[1].position.x, Find("Arrow").transform.position.x);
		Play.Click("CloseEnemies");
		Play.Click("Enemies");
		// Reopening puts the arrow back under ArrowHome.
		Assert.Equal("ArrowHome", Find("Arrow").transform.parent.name);
	}

	[Fact]
	public void GiftOfferShowsOneGiftAndAcceptingAsksTheAdForIt()
	{
		Menu();
		Play.Click("Gift");
		Assert.False(Shown("Gift"));
		var gifts = Find("GiftDialog").GetComponent<DialogGiftController>()._arrGift;
		Assert.Single(gifts, g => g.activeSelf);
		var before = Money();
		Play.Click("Accept");
		// Accepting asks an ad for the index of the one gift shown and pays nothing itself.
		Assert.Equal("ShowAds " + Array.FindIndex(gifts, g => g.activeSelf), AdsController.Calls.Last());
		Assert.False(Shown("GiftDialog"));
		Assert.Equal(before, Money());
	}

	[Fact]
	public void NewSoldierNoticeNamesTheSoldierOfTheReachedLevelOnce()
	{
		Menu(() => SaveVariable._currentLevelMap = 2);
		Play.Click("Level2");
		// Single throws unless exactly one soldier opens at level 2.
		var soldier = ReadDataController.listSolliderModel.Single(s => s.level_open == 2);
		Assert.Equal(soldier.name, Text("NewSoldierDialog", "Name"));
		Assert.True(Shown("Soldier" + soldier.id));
		Play.Click("NewSoldierDialog");
		Assert.False(Shown("NewSoldierDialog"));
		// Dismissing the notice saves 1, so reopening the level shows no notice.
		Assert.Equal(1, SaveVariable.indexNewHero);
		Play.Click("CloseLevel");
		Play.Click("Level2");
		Assert.False(Shown("NewSoldierDialog"));
	}

	[Fact]
	public void MenuTutorialHintsFollowTheStepsAndPlayingAfterStepSevenEndsIt()
	{
		Menu(tutorial: true);
		void Step(string press, int index)
		{
			if (press != null) Play.Click(press);
			Assert.Equal(index, TutorialController.indexTut);
			// Step checks the index and that the only active child of Tutorial is Hint(index + 1):
			// index 4 expects Hint5.
			Assert.Equal(new[] { "Hint" + (index + 1) }, Find("Tutorial").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
		}
		Step(null, 0);
		Play.Swipe(-900);
		// During the tutorial a swipe leaves the map at 0.
		Assert.Equal(0f, Find("Map").transform.position.x);
		Step("Level1", 1);
		Step("Cell(Clone)", 2);
		Step("Upgrade", 3);
		Step("CloseInfo", 4);
		// Team keeps step 4 and TabSoldiers keeps step 5; only the tile picks advance.
		Step("Team", 4);
		Step("SkillTile(Clone)", 5);
		Step("TabSoldiers", 5);
		Step("SoldierTile(Clone)", 6);
		Play.Click("Play");
		Assert.Equal("Loading GamePlay", EngineHost.SceneName);
		// Starting the battle from step 6 keeps the tutorial on.
		Assert.True(SaveVariable._isTut);

		TutorialController.indexTut = 7;  // as a won battle leaves it
		Play.Load("SelectHeroes");
		Play.Wait(0.1f);
		Step(null, 7);
		// At step 7 the level click keeps 7, and the cell click moves to 8.
		Step("Level1", 7);
		Step("Cell(Clone)", 8);
		Play.Click("CloseInfo");
		Play.Click("Team");
		Play.Click("Play");
		// Playing after step 7 ends the tutorial and marks it complete.
		Assert.False(SaveVariable._isTut);
		Assert.True(SaveVariable._isCompleteTut);
	}

	[Fact]
	public void PlayFromTheLevelDialogWithATeamLoadsTheBattle()
	{
		Menu();
		Play.Click("Level1");
		Play.Click("Team");
		Play.Click("SkillTile(Clone)");
		Play.Click("TabSoldiers");
		Play.Click("SoldierTile(Clone)");
		Play.Click("Play");
		// Play goes to the loading scene with one skill and one soldier saved.
		Assert.Equal("Loading GamePlay", EngineHost.SceneName);
		Assert.Single(SaveVariable.arrSkill1Selected);
		Assert.Single(SaveVariable.arrFriendlyModelSelected);
	}

	// Rules: coins before gems, a short purse opens the matching tab and charges nothing, max stops it.
	[Fact]
	public void UpgradeRulesCoinsGemsShortPurseAndMax()
	{
		// No coins or gems, and level 5 reached.
		Menu(() => { SaveVariable._coin = 0; SaveVariable._diamon = 0; SaveVariable._currentLevelMap = 5; });
		Play.Click("Level5");
		int id = All("Cell(Clone)")[0].GetComponent<SkillHero>()._id;
		// Open saves the level first and closes any open dialog, so the reopened first cell reads
		// the new level.
		void Open(int level)
		{
			SaveVariable.arrSkillLevel[id] = level;
			if (Shown("InfoDialog")) Play.Click("CloseInfo");
			if (Shown("BuyDialog")) Play.Click("CloseBuy");
			Play.Click("Cell(Clone)");
		}
		Open(1);
		var rows = Find("InfoDialog").GetComponent<DialogInfo>().listSkillLevel1;
		Play.Click("Upgrade");
		Assert.Equal(1, SaveVariable.arrSkillLevel[id]);
		// With no coins the level stays and the gold tab opens.
		Assert.True(Shown("GoldPanel"));

		// Rows start at 0 and levels at 1, so the first gems-only row at index 3 is level 4.
		int gemLevel = rows.FindIndex(r => r.next_money <= 0 && r.next_diamond > 0) + 1;
		Open(gemLevel);
		Assert.Equal("drill", In("InfoDialog", "PriceIcon").GetComponent<tk2dSprite>().spriteName);
		Play.Click("Upgrade");
		Assert.Equal(gemLevel, SaveVariable.arrSkillLevel[id]);
		Assert.True(Shown("GemPanel"));
		SaveVariable._diamon = 100;
		Play.Click("Upgrade");
		Assert.Equal(gemLevel + 1, SaveVariable.arrSkillLevel[id]);
		// With 100 gems the upgrade pays next_diamond of that row.
		Assert.Equal(100 - rows[gemLevel - 1].next_diamond, SaveVariable._diamon);

		Open(rows.Count);
		SaveVariable._coin = 100000;
		var before = Money();
		Assert.Equal("max", Text("InfoDialog", "Price"));
		Assert.False(In("InfoDialog", "PriceIcon").activeSelf);
		Play.Click("Upgrade");
		Assert.Equal(rows.Count, SaveVariable.arrSkillLevel[id]);
		Assert.Equal(before, Money());
		// At the last level both the dialog and the cell show max, and even 100000 coins buy
		// nothing.
		Assert.Equal("max", Text(Child(All("Cell(Clone)")[0], "Price")));

		// The first cell that matches opens its info.
		SkillHero OpenCell(Func<SkillHero, bool> which)
		{
			// OpenCell clicks "#(k + 1)", counting cells in All's order.
			var cells = All("Cell(Clone)");
			int k = cells.FindIndex(c => which(c.GetComponent<SkillHero>()));
			Play.Click("Cell(Clone)#" + (k + 1));
			return cells[k].GetComponent<SkillHero>();
		}

		// The dialog is reused: the Sniper opened after a skill that slows shows only its own rows.
		Play.Click("CloseInfo");
		OpenCell(c => c.listSkillLevel1[0].reduce_move_speed != -1);
		Play.Click("CloseInfo");
		Play.Click("TabSoldier");
		OpenCell(c => c._type == 2 && c._id == 2);
		var stats = Find("InfoDialog").GetComponent<DialogInfo>().posVisibleUpgarde.Cast<Transform>();
		// Soldier 2 shows only its two stat rows, even after a skill that slows filled the dialog.
		Assert.Equal(new[] { "qianghua_wuli", "qianghua_xue" }, stats.Select(t => Child(t.gameObject, "Icon").GetComponent<tk2dSprite>().spriteName));

		// A defence pays the same way; soldiers and defences show their own stat rows.
		Play.Click("CloseInfo");
		Play.Click("TabSoldier");
		var statue = OpenCell(c => c._type == 3 && c._id == 1);
		Assert.Equal(statue.listDefenseLevel[0].life + "", Text(All("Current")[0]));
		Play.Click("Upgrade");
		// The statue defence (type 3, id 1) shows its life and upgrades for next_money like a
		// skill.
		Assert.Equal(2, SaveVariable.arrDefenseLevel[1]);
		Assert.Equal(100000 - statue.listDefenseLevel[0].next_money, SaveVariable._coin);
	}

	// Rules: at most 2 skills for each hero, kept apart by hero; at most 5 soldiers.
	[Fact]
	public void PickLimitsTwoSkillsEachHeroAndFiveSoldiers()
	{
		// Hero 2 is owned, so Next goes to him.
		Menu(() => { SaveVariable._currentLevelMap = 12; SaveVariable.isUnlockYuu = true; });
		Play.Click("Level12");
		Play.Click("Team");
		int tiles = All("SkillTile(Clone)").Count;
		for (int k = 1; k <= tiles; k++) Play.Click("SkillTile(Clone)#" + k);
		Assert.Equal(2, SaveVariable.arrSkill1Selected.Count);
		// Clicking every tile keeps only the first two picks.
		Assert.Equal(2, All("SkillTile(Clone)").Count(Masked));
		Play.Click("BackTeam");
		Play.Click("NextHero");
		Play.Click("Team");
		Assert.Equal(0, All("SkillTile(Clone)").Count(Masked));
		// Hero 2's team starts empty and shows his own and shared tiles. His pick leaves hero 1's
		// two untouched.
		Assert.All(All("SkillTile(Clone)"), t => Assert.Contains(t.GetComponent<ItemChoose>()._skillModel.heroid, new[] { 2, -1 }));
		Play.Click("SkillTile(Clone)#2");
		Assert.Single(SaveVariable.arrSkill2Selected);
		Assert.Equal(2, SaveVariable.arrSkill1Selected.Count);

		Play.Click("TabSoldiers");
		int soldiers = All("SoldierTile(Clone)").Count;
		Assert.Equal(ReadDataController.listSolliderModel.Count(s => s.level_open <= 12), soldiers);
		for (int k = 1; k <= soldiers; k++) Play.Click("SoldierTile(Clone)#" + k);
		// Clicking every soldier keeps the first five.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, SaveVariable.arrFriendlyModelSelected.Select(s => s.id));
		Assert.Equal(5, All("SoldierTile(Clone)").Count(Masked));
		Play.Click("SoldierSlot2");
		Assert.Equal(new[] { 1, 3, 4, 5 }, SaveVariable.arrFriendlyModelSelected.Select(s => s.id));
		Play.Click("SoldierTile(Clone)#" + soldiers);
		Play.Click("SoldierTile(Clone)#2");
		// After slot 2 is emptied, the last tile fills the free place, and tile 2 is refused as
		// five are picked again.
		Assert.Equal(new[] { 1, 3, 4, 5, soldiers }, SaveVariable.arrFriendlyModelSelected.Select(s => s.id));
	}

	// Rules: each mission type reads its own counter; upgrade types (101-999) measure against up_level,
	// daily type 4 against b_level, the rest against total_num; the claim button shows once reached.
	[Fact]
	public void MissionProgressReadsEachTypesCounterAndTarget()
	{
		Menu(() =>
		{
			SaveVariable._currentLevelMap = 8;
			SaveVariable.arrSoldierLevel[1] = 3;
			SaveVariable.arrDefenseLevel[1] = 2;
			SaveVariable._TotalSpent = 4000;
			SaveVariable._TotalLightingCalled = 10;
			SaveVariable._TotalSpentDaily = 1000;
		});
		Play.Click("Level8");
		Play.Click("Missions");
		// The counter each mission type is expected to show, keyed by type.
		var counters = new Dictionary<int, int> { { 101, 7 }, { 102, 3 }, { 113, 2 }, { 5, 4000 }, { 2, 10 } };
		void Check(List<task_model> tasks, Dictionary<int, int> counter, Func<task_model, int> target)
		{
			var rows = All("Mission(Clone)").Select(m => m.GetComponent<Mission>()).ToList();
			// Rows are matched to tasks by position. Types without a counter are skipped.
			for (int i = 0; i < tasks.Count; i++)
			{
				if (!counter.ContainsKey(tasks[i].type)) continue;
				int now = counter[tasks[i].type], goal = target(tasks[i]);
				Assert.Equal(now + "/" + goal, rows[i]._progress.text);
				// The claim button shows once the counter reaches the goal: 4000 against 5000
				// shows "4000/5000" with no button.
				Assert.Equal(now >= goal, rows[i]._btnReward.activeSelf);
			}
		}
		// Main types 101–999 measure against up_level, others against total_num.
		Check(ReadDataController.listTaskModel, counters, t => t.type > 100 && t.type < 1000 ? t.up_level : t.total_num);
		Play.Click("TabDaily");
		// Daily type 4 reads 7 against b_level; type 10 reads 1000 spent.
		Check(ReadDataController.listTaskModel2, new Dictionary<int, int> { { 4, 7 }, { 10, 1000 } }, t => t.type == 4 ? t.b_level : t.total_num);
	}

	// Rules: one day after the last claim the streak goes on, a longer gap or a new year restarts it,
	// the same day nothing is offered, and after the 7th day a new week starts at the first slot.
	[Fact]
	public void DailyRewardDayGapRules()
	{
		(int, int, int) Claim(int gap, int index, out bool offered)
		{
			// Each claim builds a fresh menu, with the last claim gap days ago and the given
			// index.
			Menu(() => { SaveVariable.dayNow = DateTime.Now.DayOfYear - gap; SaveVariable.dayIndex = index; });
			Play.Click("Activity");
			offered = Shown("ClaimDay");
			var before = Money();
			if (offered) Play.Click("ClaimDay");
			// Returns the coins, gems and ankhs gained.
			return (SaveVariable._coin - before.Item1, SaveVariable._diamon - before.Item2, SaveVariable._ankh - before.Item3);
		}
		bool offered;
		var firstDay = Claim(1, 0, out offered);
		Assert.True(offered);
		// The first slot pays something.
		Assert.NotEqual((0, 0, 0), firstDay);
		var later = Claim(1, 4, out offered);
		Assert.Equal(5, SaveVariable.dayIndex);
		// A one-day gap at index 4 pays slot 5 and saves index 5.
		Assert.NotEqual(firstDay, later);
		// A three-day gap pays the first slot again and saves 1.
		Assert.Equal(firstDay, Claim(3, 4, out offered));
		Assert.Equal(1, SaveVariable.dayIndex);
		// A saved day later than today, as after a new year, also restarts.
		Assert.Equal(firstDay, Claim(-300, 4, out offered));
		// After the seventh day a new week starts at the first slot.
		Assert.Equal(firstDay, Claim(1, 7, out offered));
		Assert.Equal(1, SaveVariable.dayIndex);
		Assert.Equal((0, 0, 0), Claim(0, 3, out offered));
		// The same day nothing is offered and the index stays 3.
		Assert.False(offered);
		Assert.Equal(3, SaveVariable.dayIndex);
	}
}
