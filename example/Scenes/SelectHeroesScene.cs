// SelectHeroes: the level map, the level dialog (hero skills, soldiers and defences, item shop), the team
// choice, and every menu dialog with the buttons the scripts expect, plus the menu tutorial's hints.
using UnityEngine;

public static class SelectHeroesScene
{
	/// <summary>
	/// Builds the whole SelectHeroes scene. Almost every button sends to the UISelectMapController
	/// on "UISelectMap", and the dialogs start as its hidden children. World positions of buttons
	/// and panels are read at the end for the tutorial hints, so everything they point at must
	/// already be placed.
	/// </summary>
	public static void Build()
	{
		SceneBuilder.Add<Camera>(SceneBuilder.Obj("Main Camera", null, "MainCamera"));
		SceneBuilder.Add<GoogleAnalyticsV3>(SceneBuilder.Obj("GA", null, "GA"));

		// The map: 50 stages, a boss every 10th; SelectMapController locks the ones not reached.
		var selectMap = SceneBuilder.Obj("SelectMap");
		// The UI root is tagged UIController; it is the send target for the map nodes and most
		// dialog buttons.
		var ui = SceneBuilder.Obj("UISelectMap", null, "UIController");
		var c = SceneBuilder.Add<UISelectMapController>(ui);
		var sm = SceneBuilder.Add<SelectMapController>(selectMap);
		sm._map = SceneBuilder.Obj("Map", selectMap);
		sm.arrLevel = new GameObject[50];
		for (int i = 0; i < 50; i++)
		{
			// Every tenth stage gets the boss sprite; nodes step 0.75 to the right and alternate y
			// 0 and 0.8. For i = 9, Level10 is a boss at (6.75, 0.8).
			var node = Btn("Level" + (i + 1), sm._map, ui, "SelectedLevel", (i + 1) % 10 == 0 ? "cheng_boss" : "cheng_2", i * 0.75f, i % 2 * 0.8f);
			var lm = SceneBuilder.Add<LevelMap>(node.gameObject);
			lm.level = i + 1;
			lm.isBoss = (i + 1) % 10 == 0;
			// Play.Click ignores an object whose BoxCollider is disabled, so turning this collider
			// off makes the node unpressable.
			SceneBuilder.Add<BoxCollider>(node.gameObject);
			sm.arrLevel[i] = node.gameObject;
		}
		sm.effect = SceneBuilder.Sprite("Effect", sm._map, "guangquan").gameObject;

		// The map's bar.
		c._txtGold = SceneBuilder.Text("Gold", ui);
		c._txtDiamon = SceneBuilder.Text("Gems", ui);
		Btn("AddGold", ui, ui, "BuyGold", "jia");
		Btn("AddGems", ui, ui, "BuyDiamon", "jia");
		Btn("Back", ui, ui, "BackBtn", "fanhui");
		Btn("Activity", ui, ui, "OpenDialogActivity", "huodong");
		Btn("Gift", ui, ui, "ViewAds", "libao");

		// Every dialog starts hidden under the UI; the new-soldier dialog is not stored on the
		// controller but given to the hero panel's manager.
		var dialog = c._dialog = SceneBuilder.Hidden("LevelDialog", ui);
		var team = c._dialogSelectSkill = SceneBuilder.Hidden("TeamDialog", ui);
		var info = c._dialogInfo = SceneBuilder.Hidden("InfoDialog", ui);
		var enemies = c._dialogInfoEnemy = SceneBuilder.Hidden("EnemyDialog", ui);
		var missions = c._dialogMission = SceneBuilder.Hidden("MissionDialog", ui);
		var store = c._dialogItemStore = SceneBuilder.Hidden("StoreDialog", ui);
		var buyHero = c._dialogBuyChar = SceneBuilder.Hidden("BuyHeroDialog", ui);
		var buy = c._dialogBuyGold = SceneBuilder.Hidden("BuyDialog", ui);
		var activity = c._dialogActivity = SceneBuilder.Hidden("ActivityDialog", ui);
		var gift = c._dialogAds = SceneBuilder.Hidden("GiftDialog", ui);
		var newSoldier = SceneBuilder.Hidden("NewSoldierDialog", ui);

		// The level dialog: its bar, the mission button with its badge, and three tabs.
		c._txtGold2 = SceneBuilder.Text("Gold2", dialog);
		c._txtDiamon2 = SceneBuilder.Text("Gems2", dialog);
		Btn("AddGold2", dialog, ui, "BuyGold", "jia");
		Btn("AddGems2", dialog, ui, "BuyDiamon", "jia");
		Btn("CloseLevel", dialog, ui, "CloseDialog", "guanbi");
		// The mission button is kept so a badge can hang on it.
		var missionBtn = Btn("Missions", dialog, ui, "OpemDialogMission", "renwu").gameObject;
		Btn("Enemies", dialog, ui, "OpenDialogInfo", "diren");
		// The Team button at (5, -3); the tutorial's fifth hint is placed on it.
		var teamBtn = Btn("Team", dialog, ui, "OpenSelectSkilAndsoldier", "chuzhan", 5, -3);
		// The first tab has alpha 1 and the other two alpha 0; arrPanel below lists the panels in
		// the same order as these tabs.
		c.arrBtnTab = new[] { Tab("TabHero", dialog, ui, "TabSelect", 1), Tab("TabSoldier", dialog, ui, "TabSelect", 0), Tab("TabShop", dialog, ui, "TabSelect", 0) };
		// Only the hero panel starts visible, at (-3, 2) inside the dialog.
		var heroPanel = SceneBuilder.Obj("HeroPanel", dialog, null, -3, 2);
		var soldierPanel = SceneBuilder.Hidden("SoldierPanel", dialog);
		var shopPanel = SceneBuilder.Hidden("ShopPanel", dialog);
		c.arrPanel = new[] { heroPanel, soldierPanel, shopPanel };
		c._heroManager = heroPanel;
		c._soldierManager = soldierPanel;

		var hm = c._skillManager = SceneBuilder.Add<SkillHeroManager>(heroPanel);
		hm._nameHero = SceneBuilder.Sprite("HeroName", heroPanel);
		hm.arrHeroes = new[] { SceneBuilder.Sprite("Hero1", heroPanel, "hero_1").gameObject, SceneBuilder.Sprite("Hero2", heroPanel, "hero_2").gameObject, SceneBuilder.Sprite("Hero3", heroPanel, "hero_3").gameObject };
		hm._content = Scroll(heroPanel);
		// One cell prefab serves both the hero panel and the soldier panel.
		var cell = Cell();
		hm.itemHero = cell;
		hm._notice = Badge(missionBtn);
		// Badge makes its Count text first, so child 0 is that counter.
		hm._countNotice = hm._notice.transform.GetChild(0).GetComponent<tk2dTextMesh>();
		hm._dialogNewSoldier = newSoldier;
		hm._buyCharDialog = buyHero;
		c._switchBtn = SceneBuilder.Obj("HeroSwitch", dialog);
		// Prev and Next send to the hero panel, where SkillHeroManager lives, not to the UI.
		Btn("PrevHero", c._switchBtn, heroPanel, "BackHero", "zuo");
		Btn("NextHero", c._switchBtn, heroPanel, "NextHero", "you");

		var solm = SceneBuilder.Add<SoldierManager>(soldierPanel);
		solm._content = Scroll(soldierPanel);
		solm.itemSoldier = cell;

		var shop = SceneBuilder.Add<ItemController>(shopPanel);
		shop._content = Scroll(shopPanel);
		// Scroll has just added the scroll area to the shop panel itself, so GetComponent here
		// finds it.
		shop._scroll = shopPanel.GetComponent<tk2dUIScrollableArea>();
		var shopItem = SceneBuilder.Prefab("ShopItem");
		SceneBuilder.Add<tk2dUIItem>(shopItem);
		SceneBuilder.Add<tk2dSprite>(shopItem).spriteName = "goods_bj";
		var io = SceneBuilder.Add<ItemObject>(shopItem);
		io.icon = SceneBuilder.Sprite("Icon", shopItem);
		io._name = SceneBuilder.Text("Name", shopItem);
		io._value = SceneBuilder.Tmp("Price", shopItem);
		shop._itemOb = shopItem;

		// Upgrade info: icon, name, description, a row a stat (current, next), price, upgrade.
		var di = SceneBuilder.Add<DialogInfo>(info);
		di._mainIcon = SceneBuilder.Sprite("Icon", info);
		di._name = SceneBuilder.Tmp("Name", info);
		di._des = SceneBuilder.Tmp("Description", info);
		// An empty transform that _valueIcon and the stat rows are positioned around is given to
		// DialogInfo as posVisibleUpgarde.
		di.posVisibleUpgarde = SceneBuilder.Obj("Stats", info).transform;
		var row = SceneBuilder.Prefab("Stat");
		var iu = SceneBuilder.Add<ItemUpgrade>(row);
		iu._icon = SceneBuilder.Sprite("Icon", row);
		iu.valueCurrent = SceneBuilder.Tmp("Current", row);
		iu.valueNext = SceneBuilder.Tmp("Next", row);
		di.valueUpgrade = row;
		di._valueIcon = SceneBuilder.Sprite("PriceIcon", info, "coin");
		di.txtPrice = SceneBuilder.Tmp("Price", info);
		// The upgrade pays in the dialog, then the open grid shows the new level and price.
		var upgrade = Btn("Upgrade", info, null, "Press", "shengji", 1, -2);
		upgrade.sendMessageTarget = upgrade.gameObject;
		// info comes first in the array, so its UpgradeAction runs before the UI's.
		SceneBuilder.Add<UpgradeButton>(upgrade.gameObject).targets = new[] { info, ui };
		// Placed at (3, 2); the tutorial's fourth hint points at it.
		var closeInfo = Btn("CloseInfo", info, info, "CloseDialog", "guanbi", 3, 2);

		// Team choice: skill tab (with the hero's two skill slots) and soldier tab (five slots).
		c.arrBtnTab2 = new[] { Tab("TabSkills", team, ui, "TabSelect2", 1), Tab("TabSoldiers", team, ui, "TabSelect2", 0) };
		var skillChoice = SceneBuilder.Obj("SkillChoice", team);
		var soldierChoice = SceneBuilder.Hidden("SoldierChoice", team);
		c.arrPanel2 = new[] { skillChoice, soldierChoice };
		c._switchBtn2 = SceneBuilder.Obj("SkillSlots", team);
		var shc = c._choiceSkillHero = SceneBuilder.Add<SkillHeroChooseManager>(skillChoice);
		shc._content = SceneBuilder.Obj("Content", skillChoice, null, -3, 1).transform;
		// Tile type 1 serves skills and type 2 soldiers.
		shc._skill = Tile("SkillTile", 1);
		// Two skill slots under SkillSlots, five soldier slots under SoldierSlots; touching one
		// sends DeActiveSkill or DeActiveSoldier to the UI.
		shc.arrSkillChoice = Slots("SkillSlot", 2, c._switchBtn2, ui, "DeActiveSkill");
		var soc = c._choiceSoldierHero = SceneBuilder.Add<SoldierChooseManager>(soldierChoice);
		soc._content = SceneBuilder.Obj("Content", soldierChoice, null, -3, 1).transform;
		soc._soldier = Tile("SoldierTile", 2);
		soc.arrSoldierChoice = Slots("SoldierSlot", 5, SceneBuilder.Obj("SoldierSlots", soldierChoice), ui, "DeActiveSoldier");
		Btn("BackTeam", team, ui, "CloseDialogSelect", "fanhui");
		var play = Btn("Play", team, ui, "PlayGame", "kaishi", 5, -3);

		// Enemy preview: a cell a distinct enemy of the level, an arrow on the one touched.
		var ie = SceneBuilder.Add<InfoEnemy>(enemies);
		ie._content = SceneBuilder.Obj("Content", enemies).transform;
		ie.scroll = SceneBuilder.Add<tk2dUIScrollableArea>(enemies);
		ie._parentTranform = SceneBuilder.Obj("ArrowHome", enemies).transform;
		ie._arrow = SceneBuilder.Sprite("Arrow", ie._parentTranform.gameObject, "jiantou").transform;
		// 41 preview prefabs named Enemy1 to Enemy41, each pressable with sprite "enemy_" + its
		// number.
		ie._enemies = new GameObject[41];
		for (int i = 0; i < 41; i++)
		{
			ie._enemies[i] = SceneBuilder.Prefab("Enemy" + (i + 1));
			SceneBuilder.Add<tk2dUIItem>(ie._enemies[i]);
			SceneBuilder.Add<tk2dSprite>(ie._enemies[i]).spriteName = "enemy_" + (i + 1);
		}
		Btn("CloseEnemies", enemies, enemies, "CloseDialog", "guanbi");

		// Missions: two tabs, each with its badge, a row a mission.
		var mc = SceneBuilder.Add<MissionController>(missions);
		mc.txtGold = SceneBuilder.Text("Gold", missions);
		mc.txtDiamon = SceneBuilder.Text("Gems", missions);
		var tabM = Btn("TabMissions", missions, missions, "Tab1Select", "tab1");
		var tabD = Btn("TabDaily", missions, missions, "Tab2Select", "tab2");
		// Btn always adds a tk2dSprite, so each tab button has one to hand over.
		mc.arrBtnTab = new[] { tabM.GetComponent<tk2dSprite>(), tabD.GetComponent<tk2dSprite>() };
		// Each tab carries its own hidden badge.
		mc._labelMission = Badge(tabM.gameObject);
		mc._labelDailyMission = Badge(tabD.gameObject);
		var regular = SceneBuilder.Obj("Regular", missions);
		var daily = SceneBuilder.Hidden("Daily", missions);
		mc.arrMissionTab = new[] { regular, daily };
		// Scroll added the scroll area to regular and daily themselves, so the next GetComponent
		// finds it.
		mc._contentTask = Scroll(regular);
		mc.scrollTask = regular.GetComponent<tk2dUIScrollableArea>();
		mc._contentDailyTask = Scroll(daily);
		mc.scrollTaskDaily = daily.GetComponent<tk2dUIScrollableArea>();
		mc._mission = MissionRow();
		// The close button sends to the UI rather than the mission dialog.
		Btn("CloseMissions", missions, ui, "CloseDialogMission", "guanbi");

		// Item store: one or five of a consumable, or a single hero unlock, for gems.
		var st = SceneBuilder.Add<InforStore>(store);
		st._icon = SceneBuilder.Sprite("Icon", store);
		st._txtName = SceneBuilder.Tmp("Name", store);
		st._txtDes = SceneBuilder.Tmp("Description", store);
		st._count = SceneBuilder.Text("Owned", store);
		st._panel1 = SceneBuilder.Obj("Packs", store);
		var p1 = SceneBuilder.Add<PanelBuyItem>(st._panel1);
		p1._price1 = SceneBuilder.Tmp("Price1", st._panel1);
		p1._price2 = SceneBuilder.Tmp("Price5", st._panel1);
		// Buy1 buys one and Buy2 buys five; both send to the store dialog.
		Btn("Buy1", st._panel1, store, "Buy1", "goumai");
		Btn("Buy5", st._panel1, store, "Buy2", "goumai");
		st._panel2 = SceneBuilder.Obj("Single", store);
		// The single panel sets only _price1.
		SceneBuilder.Add<PanelBuyItem>(st._panel2)._price1 = SceneBuilder.Tmp("Price", st._panel2);
		Btn("BuyOne", st._panel2, store, "Buy1", "goumai");
		// The store is linked to the shop panel's ItemController and to the UI controller.
		st._itemController = shop;
		st._uiController = c;
		Btn("CloseStore", store, store, "CloseDialog", "guanbi");

		// Hero purchase: a tab a hero, the buy button asks the store.
		var bc = SceneBuilder.Add<DialogBuyCharacter>(buyHero);
		bc.btnTab = new[] { Btn("TabFrozenQueen", buyHero, buyHero, "ClickTab1", "tab1").GetComponent<tk2dSprite>(),
			Btn("TabBladeMaster", buyHero, buyHero, "ClickTab2", "tab2").GetComponent<tk2dSprite>() };
		// chars lists the two heroes in the same order as the tabs, FrozenQueen then BladeMaster.
		bc.chars = new[] { SceneBuilder.Sprite("FrozenQueen", buyHero, "hero_3").gameObject, SceneBuilder.Sprite("BladeMaster", buyHero, "hero_2").gameObject };
		bc.btnBuy = Btn("BuyHero", buyHero, buyHero, "BuyChar", "goumai").gameObject;
		Btn("CloseBuyHero", buyHero, buyHero, "CloseDialog", "guanbi");

		// Currency: tab 1 buys gems from the store, tab 2 exchanges gems for gold.
		var bd = SceneBuilder.Add<BuyDialogController>(buy);
		bd.txtGold = SceneBuilder.Text("Gold", buy);
		bd.txtDiamon = SceneBuilder.Text("Gems", buy);
		bd.arBtn = new[] { Btn("TabGems", buy, buy, "Tab1Selected", "huodong2").gameObject, Btn("TabGold", buy, buy, "Tab2Selected", "huodong3").gameObject };
		// Only the gem panel starts visible.
		bd.arrTabs = new[] { SceneBuilder.Obj("GemPanel", buy), SceneBuilder.Hidden("GoldPanel", buy) };
		for (int i = 1; i <= 6; i++)
		{
			Btn("BuyGems" + i, bd.arrTabs[0], buy, "BuyDiamon" + i, "zuanshi_" + i);
			Btn("Exchange" + i, bd.arrTabs[1], buy, "ExchangeGold" + i, "jinbi_" + i);
		}
		Btn("CloseBuy", buy, buy, "CloseDialog", "guanbi");

		// Daily reward (seven days, claim button) and the two chests.
		var ar = SceneBuilder.Add<ActivityReward>(activity);
		ar._arrButton = new[] { Btn("TabDays", activity, activity, "Tab1Click", "huodong2").gameObject,
			Btn("TabGoldChest", activity, activity, "Tab2Click", "huodong3").gameObject,
			Btn("TabGemChest", activity, activity, "Tab3Click", "huodong3").gameObject };
		// One panel per tab, in the same order as _arrButton; the two chest panels start hidden.
		ar._arrTabs = new[] { SceneBuilder.Obj("Days", activity), SceneBuilder.Hidden("GoldChest", activity), SceneBuilder.Hidden("GemChest", activity) };
		ar._arrDay = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			// Each day sprite has a visible Locked mask and a hidden Claimed check.
			var day = SceneBuilder.Sprite("Day" + (i + 1), ar._arrTabs[0], "qiandao_" + (i + 1)).gameObject;
			var dr = SceneBuilder.Add<DayReward>(day);
			dr._mask = SceneBuilder.Sprite("Locked", day, "mask").gameObject;
			dr._active = SceneBuilder.Hidden("Claimed", day);
			SceneBuilder.Add<tk2dSprite>(dr._active).spriteName = "gou";
			ar._arrDay[i] = day;
		}
		// One reward button per tab, each placed on its tab's panel.
		ar._arrRewardBtn = new[] { Btn("ClaimDay", ar._arrTabs[0], activity, "RewardDaily", "lingqu").gameObject,
			Btn("BuyGoldChest", ar._arrTabs[1], activity, "BuyGoldChest", "baoxiang_1").gameObject,
			Btn("BuyGemChest", ar._arrTabs[2], activity, "BuyDiamonChest", "baoxiang_2").gameObject };
		Btn("CloseActivity", activity, activity, "CloseDialog", "guanbi");

		// Gift offer: one of three gifts, the ad asked for that one.
		var gc = SceneBuilder.Add<DialogGiftController>(gift);
		gc._arrGift = new[] { SceneBuilder.Sprite("GiftGold", gift, "coin").gameObject, SceneBuilder.Sprite("GiftGems", gift, "drill").gameObject, SceneBuilder.Sprite("GiftCheese", gift, "goumai_nainao").gameObject };
		Btn("Accept", gift, gift, "Accept", "queding");
		Btn("Decline", gift, gift, "Deaccept", "guanbi");

		// New-soldier notice: a portrait a soldier and the name; a touch closes it.
		var ns = SceneBuilder.Add<DialogNewSoldier>(newSoldier);
		// The dialog has a collider but no tk2dUIItem, so Play.Click sends it OnMouseDown.
		SceneBuilder.Add<BoxCollider>(newSoldier);
		ns.arrSoldiers = new GameObject[10];
		// Ten portraits, named Soldier1 to Soldier10 with sprites soldier_1 to soldier_10.
		for (int i = 0; i < 10; i++) ns.arrSoldiers[i] = SceneBuilder.Sprite("Soldier" + (i + 1), newSoldier, "soldier_" + (i + 1)).gameObject;
		ns._nameSoldiers = SceneBuilder.Tmp("Name", newSoldier);

		// The menu tutorial: a hint a step, on what the player should touch next.
		var tut = SceneBuilder.Add<TutorialController>(SceneBuilder.Obj("Tutorial", null, "TutorialController"));
		// Read now from world positions: the content sits at the hero panel's (-3, 2), so the
		// first cell's point is (-2.31, 0.85, 0).
		var firstCell = hm._content.position + new Vector3(0.69f, -1.15f, 0);
		// Each hint is fixed at the world position read here; hints 2 and 8 share the first cell,
		// and hints 3 and 9 share the upgrade button.
		tut.arrTut = new[] {
			Hint(tut, 0, "Tap the first stage", sm.arrLevel[0].transform.position),
			Hint(tut, 1, "Tap a skill", firstCell),
			Hint(tut, 2, "Upgrade it", upgrade.transform.position),
			Hint(tut, 3, "Close", closeInfo.transform.position),
			Hint(tut, 4, "Choose your team: tap a skill", teamBtn.transform.position),
			Hint(tut, 5, "Now a soldier", soc._content.position),
			Hint(tut, 6, "Fight!", play.transform.position),
			Hint(tut, 7, "Upgrade again", firstCell),
			Hint(tut, 8, "Upgrade it", upgrade.transform.position) };
	}

	// A button with a sprite, its click sent to target's method.
	static tk2dUIItem Btn(string name, GameObject parent, GameObject target, string method, string sprite, float x = 0, float y = 0)
	{
		var b = SceneBuilder.Button(name, parent, target, method);
		// Button already placed the object at the origin; this moves it to (x, y).
		b.transform.localPosition = new Vector3(x, y, 0);
		SceneBuilder.Add<tk2dSprite>(b.gameObject).spriteName = sprite;
		return b;
	}

	static GameObject Tab(string name, GameObject parent, GameObject target, string method, float alpha)
	{
		var b = Btn(name, parent, target, method, "tab");
		// Only the alpha changes; it marks the selected tab.
		b.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
		return b.gameObject;
	}

	// A scroll area on the panel, measuring its content.
	static Transform Scroll(GameObject panel)
	{
		// The scroll area goes on the panel itself, with a new Content child as its container.
		var content = SceneBuilder.Obj("Content", panel);
		SceneBuilder.Add<tk2dUIScrollableArea>(panel).contentContainer = content;
		return content.transform;
	}

	// A badge whose first child is its count.
	static GameObject Badge(GameObject parent)
	{
		var badge = SceneBuilder.Hidden("Badge", parent);
		// Count is made before the badge gets its sprite component, so it is the badge's first
		// child.
		SceneBuilder.Text("Count", badge);
		SceneBuilder.Add<tk2dSprite>(badge).spriteName = "hongdian";
		return badge;
	}

	// An upgrade cell (skill, soldier or defence): background, icon, level, name, price.
	static GameObject Cell()
	{
		var p = SceneBuilder.Prefab("Cell");
		// The click method is InfoUpgrade, and no send target is set here.
		SceneBuilder.Add<tk2dUIItem>(p).SendMessageOnClickMethodName = "InfoUpgrade";
		SceneBuilder.Add<tk2dSprite>(p);
		SceneBuilder.Add<tk2dButton>(p);
		var h = SceneBuilder.Add<SkillHero>(p);
		h.icon = SceneBuilder.Sprite("Icon", p);
		h.txtLevelValue = SceneBuilder.Text("Level", p);
		h._name = SceneBuilder.Tmp("Name", p);
		h._iconValue = SceneBuilder.Sprite("PriceIcon", p, "coin");
		// The price icon gets an extra MeshRenderer, which Play.Look checks when listing it.
		SceneBuilder.Add<MeshRenderer>(h._iconValue.gameObject);
		h._value = SceneBuilder.Tmp("Price", p);
		return p;
	}

	// A pick tile: icon, name, the mask shown while chosen, and the call cost (shown for soldiers).
	static GameObject Tile(string name, int type)
	{
		var p = SceneBuilder.Prefab(name);
		SceneBuilder.Add<tk2dUIItem>(p);
		SceneBuilder.Add<tk2dSprite>(p).spriteName = "kuang";
		var ic = SceneBuilder.Add<ItemChoose>(p);
		ic.type = type;
		ic._icon = SceneBuilder.Sprite("Icon", p);
		ic._name = SceneBuilder.Tmp("Name", p);
		// The Chosen mask starts hidden and carries its own mask sprite.
		ic._mask = SceneBuilder.Hidden("Chosen", p);
		SceneBuilder.Add<tk2dSprite>(ic._mask).spriteName = "mask";
		ic._valueIcon = SceneBuilder.Sprite("CostIcon", p, "energy").gameObject;
		ic._value = SceneBuilder.Text("Cost", p);
		return p;
	}

	// The chosen-team slots; a touch on one removes its pick.
	static GameObject[] Slots(string name, int count, GameObject parent, GameObject ui, string method)
	{
		var slots = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// Slots sit 1.2 apart along x, each sending method to the UI.
			var slot = Btn(name + (i + 1), parent, ui, method, "kuang", i * 1.2f);
			var cb = SceneBuilder.Add<ChoiceBox>(slot.gameObject);
			cb.index = i;
			cb.icon = SceneBuilder.Sprite("Icon", slot.gameObject);
			cb.closeIcon = SceneBuilder.Sprite("Remove", slot.gameObject, "x").gameObject;
			// Icon and remove mark start hidden, so the slot begins empty; cb.index keeps its
			// position in the array.
			cb.icon.gameObject.SetActive(false);
			cb.closeIcon.SetActive(false);
			slots[i] = slot.gameObject;
		}
		return slots;
	}

	// A mission row: name, description, progress, reward; the claim button calls the row itself.
	static GameObject MissionRow()
	{
		var p = SceneBuilder.Prefab("Mission");
		SceneBuilder.Add<tk2dSprite>(p).spriteName = "renwu_bj";
		var m = SceneBuilder.Add<Mission>(p);
		m._name = SceneBuilder.Tmp("Name", p);
		m._des = SceneBuilder.Tmp("Description", p);
		m._progress = SceneBuilder.Tmp("Progress", p);
		m._progressBar = SceneBuilder.Add<tk2dClippedSprite>(SceneBuilder.Obj("Bar", p));
		m._progressBar.spriteName = "jindu";
		m._isComplete = SceneBuilder.Hidden("Complete", p);
		SceneBuilder.Add<tk2dSprite>(m._isComplete).spriteName = "wancheng";
		m._notReceived = SceneBuilder.Obj("Reward", p);
		m._icon = SceneBuilder.Sprite("RewardIcon", m._notReceived);
		m._coinValue = SceneBuilder.Tmp("RewardValue", m._notReceived);
		// The claim button sends RewardMission to the mission row's own object.
		m._btnReward = Btn("Claim", m._notReceived, p, "RewardMission", "lingqu").gameObject;
		m._received = SceneBuilder.Hidden("Received", p);
		SceneBuilder.Add<tk2dSprite>(m._received).spriteName = "yilingqu";
		return p;
	}

	static GameObject Hint(TutorialController tut, int i, string text, Vector3 at)
	{
		// A text and a pointer sprite on one object, placed at the given world position.
		var hint = SceneBuilder.Text("Hint" + (i + 1), tut.gameObject, text).gameObject;
		SceneBuilder.Add<tk2dSprite>(hint).spriteName = "shouzhi";
		hint.transform.position = at;
		return hint;
	}

	// The info dialog's upgrade button: UpgradeAction on each target in turn (the dialog, then the grids).
	class UpgradeButton : MonoBehaviour
	{
		/// <summary>
		/// Objects that each receive UpgradeAction, in array order.
		/// </summary>
		public GameObject[] targets;
		/// <summary>
		/// Press is the method the Upgrade button sends to its own object.
		/// </summary>
		void Press() { foreach (var t in targets) t.SendMessage("UpgradeAction"); }
	}
}
