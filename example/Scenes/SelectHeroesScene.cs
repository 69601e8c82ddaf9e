// SelectHeroes: the level map, the level dialog (hero skills, soldiers and defences, item shop), the team
// choice, and every menu dialog with the buttons the scripts expect, plus the menu tutorial's hints.
using UnityEngine;

public static class SelectHeroesScene
{
	public static void Build()
	{
		B.Add<Camera>(B.Obj("Main Camera", null, "MainCamera"));
		B.Add<GoogleAnalyticsV3>(B.Obj("GA", null, "GA"));

		// The map: 50 stages, a boss every 10th; SelectMapController locks the ones not reached.
		var selectMap = B.Obj("SelectMap");
		var ui = B.Obj("UISelectMap", null, "UIController");
		var c = B.Add<UISelectMapController>(ui);
		var sm = B.Add<SelectMapController>(selectMap);
		sm._map = B.Obj("Map", selectMap);
		sm.arrLevel = new GameObject[50];
		for (int i = 0; i < 50; i++)
		{
			var node = Btn("Level" + (i + 1), sm._map, ui, "SelectedLevel", (i + 1) % 10 == 0 ? "cheng_boss" : "cheng_2", i * 0.75f, i % 2 * 0.8f);
			var lm = B.Add<LevelMap>(node.gameObject);
			lm.level = i + 1;
			lm.isBoss = (i + 1) % 10 == 0;
			B.Add<BoxCollider>(node.gameObject);
			sm.arrLevel[i] = node.gameObject;
		}
		sm.effect = B.Sprite("Effect", sm._map, "guangquan").gameObject;

		// The map's bar.
		c._txtGold = B.Text("Gold", ui);
		c._txtDiamon = B.Text("Gems", ui);
		Btn("AddGold", ui, ui, "BuyGold", "jia");
		Btn("AddGems", ui, ui, "BuyDiamon", "jia");
		Btn("Back", ui, ui, "BackBtn", "fanhui");
		Btn("Activity", ui, ui, "OpenDialogActivity", "huodong");
		Btn("Gift", ui, ui, "ViewAds", "libao");

		var dialog = c._dialog = B.Hidden("LevelDialog", ui);
		var team = c._dialogSelectSkill = B.Hidden("TeamDialog", ui);
		var info = c._dialogInfo = B.Hidden("InfoDialog", ui);
		var enemies = c._dialogInfoEnemy = B.Hidden("EnemyDialog", ui);
		var missions = c._dialogMission = B.Hidden("MissionDialog", ui);
		var store = c._dialogItemStore = B.Hidden("StoreDialog", ui);
		var buyHero = c._dialogBuyChar = B.Hidden("BuyHeroDialog", ui);
		var buy = c._dialogBuyGold = B.Hidden("BuyDialog", ui);
		var activity = c._dialogActivity = B.Hidden("ActivityDialog", ui);
		var gift = c._dialogAds = B.Hidden("GiftDialog", ui);
		var newSoldier = B.Hidden("NewSoldierDialog", ui);

		// The level dialog: its bar, the mission button with its badge, and three tabs.
		c._txtGold2 = B.Text("Gold2", dialog);
		c._txtDiamon2 = B.Text("Gems2", dialog);
		Btn("AddGold2", dialog, ui, "BuyGold", "jia");
		Btn("AddGems2", dialog, ui, "BuyDiamon", "jia");
		Btn("CloseLevel", dialog, ui, "CloseDialog", "guanbi");
		var missionBtn = Btn("Missions", dialog, ui, "OpemDialogMission", "renwu").gameObject;
		Btn("Enemies", dialog, ui, "OpenDialogInfo", "diren");
		var teamBtn = Btn("Team", dialog, ui, "OpenSelectSkilAndsoldier", "chuzhan", 5, -3);
		c.arrBtnTab = new[] { Tab("TabHero", dialog, ui, "TabSelect", 1), Tab("TabSoldier", dialog, ui, "TabSelect", 0), Tab("TabShop", dialog, ui, "TabSelect", 0) };
		var heroPanel = B.Obj("HeroPanel", dialog, null, -3, 2);
		var soldierPanel = B.Hidden("SoldierPanel", dialog);
		var shopPanel = B.Hidden("ShopPanel", dialog);
		c.arrPanel = new[] { heroPanel, soldierPanel, shopPanel };
		c._heroManager = heroPanel;
		c._soldierManager = soldierPanel;

		var hm = c._skillManager = B.Add<SkillHeroManager>(heroPanel);
		hm._nameHero = B.Sprite("HeroName", heroPanel);
		hm.arrHeroes = new[] { B.Sprite("Hero1", heroPanel, "hero_1").gameObject, B.Sprite("Hero2", heroPanel, "hero_2").gameObject, B.Sprite("Hero3", heroPanel, "hero_3").gameObject };
		hm._content = Scroll(heroPanel);
		var cell = Cell();
		hm.itemHero = cell;
		hm._notice = Badge(missionBtn);
		hm._countNotice = hm._notice.transform.GetChild(0).GetComponent<tk2dTextMesh>();
		hm._dialogNewSoldier = newSoldier;
		hm._buyCharDialog = buyHero;
		c._switchBtn = B.Obj("HeroSwitch", dialog);
		Btn("PrevHero", c._switchBtn, heroPanel, "BackHero", "zuo");
		Btn("NextHero", c._switchBtn, heroPanel, "NextHero", "you");

		var solm = B.Add<SoldierManager>(soldierPanel);
		solm._content = Scroll(soldierPanel);
		solm.itemSoldier = cell;

		var shop = B.Add<ItemController>(shopPanel);
		shop._content = Scroll(shopPanel);
		shop._scroll = shopPanel.GetComponent<tk2dUIScrollableArea>();
		var shopItem = B.Prefab("ShopItem");
		B.Add<tk2dUIItem>(shopItem);
		B.Add<tk2dSprite>(shopItem).spriteName = "goods_bj";
		var io = B.Add<ItemObject>(shopItem);
		io.icon = B.Sprite("Icon", shopItem);
		io._name = B.Text("Name", shopItem);
		io._value = B.Tmp("Price", shopItem);
		shop._itemOb = shopItem;

		// Upgrade info: icon, name, description, a row a stat (current, next), price, upgrade.
		var di = B.Add<DialogInfo>(info);
		di._mainIcon = B.Sprite("Icon", info);
		di._name = B.Tmp("Name", info);
		di._des = B.Tmp("Description", info);
		di.posVisibleUpgarde = B.Obj("Stats", info).transform;
		var row = B.Prefab("Stat");
		var iu = B.Add<ItemUpgrade>(row);
		iu._icon = B.Sprite("Icon", row);
		iu.valueCurrent = B.Tmp("Current", row);
		iu.valueNext = B.Tmp("Next", row);
		di.valueUpgrade = row;
		di._valueIcon = B.Sprite("PriceIcon", info, "coin");
		di.txtPrice = B.Tmp("Price", info);
		// The upgrade pays in the dialog, then the open grid shows the new level and price.
		var upgrade = Btn("Upgrade", info, null, "Press", "shengji", 1, -2);
		upgrade.sendMessageTarget = upgrade.gameObject;
		B.Add<UpgradeButton>(upgrade.gameObject).targets = new[] { info, ui };
		var closeInfo = Btn("CloseInfo", info, info, "CloseDialog", "guanbi", 3, 2);

		// Team choice: skill tab (with the hero's two skill slots) and soldier tab (five slots).
		c.arrBtnTab2 = new[] { Tab("TabSkills", team, ui, "TabSelect2", 1), Tab("TabSoldiers", team, ui, "TabSelect2", 0) };
		var skillChoice = B.Obj("SkillChoice", team);
		var soldierChoice = B.Hidden("SoldierChoice", team);
		c.arrPanel2 = new[] { skillChoice, soldierChoice };
		c._switchBtn2 = B.Obj("SkillSlots", team);
		var shc = c._choiceSkillHero = B.Add<SkillHeroChooseManager>(skillChoice);
		shc._content = B.Obj("Content", skillChoice, null, -3, 1).transform;
		shc._skill = Tile("SkillTile", 1);
		shc.arrSkillChoice = Slots("SkillSlot", 2, c._switchBtn2, ui, "DeActiveSkill");
		var soc = c._choiceSoldierHero = B.Add<SoldierChooseManager>(soldierChoice);
		soc._content = B.Obj("Content", soldierChoice, null, -3, 1).transform;
		soc._soldier = Tile("SoldierTile", 2);
		soc.arrSoldierChoice = Slots("SoldierSlot", 5, B.Obj("SoldierSlots", soldierChoice), ui, "DeActiveSoldier");
		Btn("BackTeam", team, ui, "CloseDialogSelect", "fanhui");
		var play = Btn("Play", team, ui, "PlayGame", "kaishi", 5, -3);

		// Enemy preview: a cell a distinct enemy of the level, an arrow on the one touched.
		var ie = B.Add<InfoEnemy>(enemies);
		ie._content = B.Obj("Content", enemies).transform;
		ie.scroll = B.Add<tk2dUIScrollableArea>(enemies);
		ie._parentTranform = B.Obj("ArrowHome", enemies).transform;
		ie._arrow = B.Sprite("Arrow", ie._parentTranform.gameObject, "jiantou").transform;
		ie._enemies = new GameObject[41];
		for (int i = 0; i < 41; i++)
		{
			ie._enemies[i] = B.Prefab("Enemy" + (i + 1));
			B.Add<tk2dUIItem>(ie._enemies[i]);
			B.Add<tk2dSprite>(ie._enemies[i]).spriteName = "enemy_" + (i + 1);
		}
		Btn("CloseEnemies", enemies, enemies, "CloseDialog", "guanbi");

		// Missions: two tabs, each with its badge, a row a mission.
		var mc = B.Add<MissionController>(missions);
		mc.txtGold = B.Text("Gold", missions);
		mc.txtDiamon = B.Text("Gems", missions);
		var tabM = Btn("TabMissions", missions, missions, "Tab1Select", "tab1");
		var tabD = Btn("TabDaily", missions, missions, "Tab2Select", "tab2");
		mc.arrBtnTab = new[] { tabM.GetComponent<tk2dSprite>(), tabD.GetComponent<tk2dSprite>() };
		mc._labelMission = Badge(tabM.gameObject);
		mc._labelDailyMission = Badge(tabD.gameObject);
		var regular = B.Obj("Regular", missions);
		var daily = B.Hidden("Daily", missions);
		mc.arrMissionTab = new[] { regular, daily };
		mc._contentTask = Scroll(regular);
		mc.scrollTask = regular.GetComponent<tk2dUIScrollableArea>();
		mc._contentDailyTask = Scroll(daily);
		mc.scrollTaskDaily = daily.GetComponent<tk2dUIScrollableArea>();
		mc._mission = MissionRow();
		Btn("CloseMissions", missions, ui, "CloseDialogMission", "guanbi");

		// Item store: one or five of a consumable, or a single hero unlock, for gems.
		var st = B.Add<InforStore>(store);
		st._icon = B.Sprite("Icon", store);
		st._txtName = B.Tmp("Name", store);
		st._txtDes = B.Tmp("Description", store);
		st._count = B.Text("Owned", store);
		st._panel1 = B.Obj("Packs", store);
		var p1 = B.Add<PanelBuyItem>(st._panel1);
		p1._price1 = B.Tmp("Price1", st._panel1);
		p1._price2 = B.Tmp("Price5", st._panel1);
		Btn("Buy1", st._panel1, store, "Buy1", "goumai");
		Btn("Buy5", st._panel1, store, "Buy2", "goumai");
		st._panel2 = B.Obj("Single", store);
		B.Add<PanelBuyItem>(st._panel2)._price1 = B.Tmp("Price", st._panel2);
		Btn("BuyOne", st._panel2, store, "Buy1", "goumai");
		st._itemController = shop;
		st._uiController = c;
		Btn("CloseStore", store, store, "CloseDialog", "guanbi");

		// Hero purchase: a tab a hero, the buy button asks the store.
		var bc = B.Add<DialogBuyCharacter>(buyHero);
		bc.btnTab = new[] { Btn("TabFrozenQueen", buyHero, buyHero, "ClickTab1", "tab1").GetComponent<tk2dSprite>(),
			Btn("TabBladeMaster", buyHero, buyHero, "ClickTab2", "tab2").GetComponent<tk2dSprite>() };
		bc.chars = new[] { B.Sprite("FrozenQueen", buyHero, "hero_3").gameObject, B.Sprite("BladeMaster", buyHero, "hero_2").gameObject };
		bc.btnBuy = Btn("BuyHero", buyHero, buyHero, "BuyChar", "goumai").gameObject;
		Btn("CloseBuyHero", buyHero, buyHero, "CloseDialog", "guanbi");

		// Currency: tab 1 buys gems from the store, tab 2 exchanges gems for gold.
		var bd = B.Add<BuyDialogController>(buy);
		bd.txtGold = B.Text("Gold", buy);
		bd.txtDiamon = B.Text("Gems", buy);
		bd.arBtn = new[] { Btn("TabGems", buy, buy, "Tab1Selected", "huodong2").gameObject, Btn("TabGold", buy, buy, "Tab2Selected", "huodong3").gameObject };
		bd.arrTabs = new[] { B.Obj("GemPanel", buy), B.Hidden("GoldPanel", buy) };
		for (int i = 1; i <= 6; i++)
		{
			Btn("BuyGems" + i, bd.arrTabs[0], buy, "BuyDiamon" + i, "zuanshi_" + i);
			Btn("Exchange" + i, bd.arrTabs[1], buy, "ExchangeGold" + i, "jinbi_" + i);
		}
		Btn("CloseBuy", buy, buy, "CloseDialog", "guanbi");

		// Daily reward (seven days, claim button) and the two chests.
		var ar = B.Add<ActivityReward>(activity);
		ar._arrButton = new[] { Btn("TabDays", activity, activity, "Tab1Click", "huodong2").gameObject,
			Btn("TabGoldChest", activity, activity, "Tab2Click", "huodong3").gameObject,
			Btn("TabGemChest", activity, activity, "Tab3Click", "huodong3").gameObject };
		ar._arrTabs = new[] { B.Obj("Days", activity), B.Hidden("GoldChest", activity), B.Hidden("GemChest", activity) };
		ar._arrDay = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			var day = B.Sprite("Day" + (i + 1), ar._arrTabs[0], "qiandao_" + (i + 1)).gameObject;
			var dr = B.Add<DayReward>(day);
			dr._mask = B.Sprite("Locked", day, "mask").gameObject;
			dr._active = B.Hidden("Claimed", day);
			B.Add<tk2dSprite>(dr._active).spriteName = "gou";
			ar._arrDay[i] = day;
		}
		ar._arrRewardBtn = new[] { Btn("ClaimDay", ar._arrTabs[0], activity, "RewardDaily", "lingqu").gameObject,
			Btn("BuyGoldChest", ar._arrTabs[1], activity, "BuyGoldChest", "baoxiang_1").gameObject,
			Btn("BuyGemChest", ar._arrTabs[2], activity, "BuyDiamonChest", "baoxiang_2").gameObject };
		Btn("CloseActivity", activity, activity, "CloseDialog", "guanbi");

		// Gift offer: one of three gifts, the ad asked for that one.
		var gc = B.Add<DialogGiftController>(gift);
		gc._arrGift = new[] { B.Sprite("GiftGold", gift, "coin").gameObject, B.Sprite("GiftGems", gift, "drill").gameObject, B.Sprite("GiftCheese", gift, "goumai_nainao").gameObject };
		Btn("Accept", gift, gift, "Accept", "queding");
		Btn("Decline", gift, gift, "Deaccept", "guanbi");

		// New-soldier notice: a portrait a soldier and the name; a touch closes it.
		var ns = B.Add<DialogNewSoldier>(newSoldier);
		B.Add<BoxCollider>(newSoldier);
		ns.arrSoldiers = new GameObject[10];
		for (int i = 0; i < 10; i++) ns.arrSoldiers[i] = B.Sprite("Soldier" + (i + 1), newSoldier, "soldier_" + (i + 1)).gameObject;
		ns._nameSoldiers = B.Tmp("Name", newSoldier);

		// The menu tutorial: a hint a step, on what the player should touch next.
		var tut = B.Add<TutorialController>(B.Obj("Tutorial", null, "TutorialController"));
		var firstCell = hm._content.position + new Vector3(0.69f, -1.15f, 0);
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
		var b = B.Button(name, parent, target, method);
		b.transform.localPosition = new Vector3(x, y, 0);
		B.Add<tk2dSprite>(b.gameObject).spriteName = sprite;
		return b;
	}

	static GameObject Tab(string name, GameObject parent, GameObject target, string method, float alpha)
	{
		var b = Btn(name, parent, target, method, "tab");
		b.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
		return b.gameObject;
	}

	// A scroll area on the panel, measuring its content.
	static Transform Scroll(GameObject panel)
	{
		var content = B.Obj("Content", panel);
		B.Add<tk2dUIScrollableArea>(panel).contentContainer = content;
		return content.transform;
	}

	// A badge whose first child is its count.
	static GameObject Badge(GameObject parent)
	{
		var badge = B.Hidden("Badge", parent);
		B.Text("Count", badge);
		B.Add<tk2dSprite>(badge).spriteName = "hongdian";
		return badge;
	}

	// An upgrade cell (skill, soldier or defence): background, icon, level, name, price.
	static GameObject Cell()
	{
		var p = B.Prefab("Cell");
		B.Add<tk2dUIItem>(p).SendMessageOnClickMethodName = "InfoUpgrade";
		B.Add<tk2dSprite>(p);
		B.Add<tk2dButton>(p);
		var h = B.Add<SkillHero>(p);
		h.icon = B.Sprite("Icon", p);
		h.txtLevelValue = B.Text("Level", p);
		h._name = B.Tmp("Name", p);
		h._iconValue = B.Sprite("PriceIcon", p, "coin");
		B.Add<MeshRenderer>(h._iconValue.gameObject);
		h._value = B.Tmp("Price", p);
		return p;
	}

	// A pick tile: icon, name, the mask shown while chosen, and the call cost (shown for soldiers).
	static GameObject Tile(string name, int type)
	{
		var p = B.Prefab(name);
		B.Add<tk2dUIItem>(p);
		B.Add<tk2dSprite>(p).spriteName = "kuang";
		var ic = B.Add<ItemChoose>(p);
		ic.type = type;
		ic._icon = B.Sprite("Icon", p);
		ic._name = B.Tmp("Name", p);
		ic._mask = B.Hidden("Chosen", p);
		B.Add<tk2dSprite>(ic._mask).spriteName = "mask";
		ic._valueIcon = B.Sprite("CostIcon", p, "energy").gameObject;
		ic._value = B.Text("Cost", p);
		return p;
	}

	// The chosen-team slots; a touch on one removes its pick.
	static GameObject[] Slots(string name, int count, GameObject parent, GameObject ui, string method)
	{
		var slots = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			var slot = Btn(name + (i + 1), parent, ui, method, "kuang", i * 1.2f);
			var cb = B.Add<ChoiceBox>(slot.gameObject);
			cb.index = i;
			cb.icon = B.Sprite("Icon", slot.gameObject);
			cb.closeIcon = B.Sprite("Remove", slot.gameObject, "x").gameObject;
			cb.icon.gameObject.SetActive(false);
			cb.closeIcon.SetActive(false);
			slots[i] = slot.gameObject;
		}
		return slots;
	}

	// A mission row: name, description, progress, reward; the claim button calls the row itself.
	static GameObject MissionRow()
	{
		var p = B.Prefab("Mission");
		B.Add<tk2dSprite>(p).spriteName = "renwu_bj";
		var m = B.Add<Mission>(p);
		m._name = B.Tmp("Name", p);
		m._des = B.Tmp("Description", p);
		m._progress = B.Tmp("Progress", p);
		m._progressBar = B.Add<tk2dClippedSprite>(B.Obj("Bar", p));
		m._progressBar.spriteName = "jindu";
		m._isComplete = B.Hidden("Complete", p);
		B.Add<tk2dSprite>(m._isComplete).spriteName = "wancheng";
		m._notReceived = B.Obj("Reward", p);
		m._icon = B.Sprite("RewardIcon", m._notReceived);
		m._coinValue = B.Tmp("RewardValue", m._notReceived);
		m._btnReward = Btn("Claim", m._notReceived, p, "RewardMission", "lingqu").gameObject;
		m._received = B.Hidden("Received", p);
		B.Add<tk2dSprite>(m._received).spriteName = "yilingqu";
		return p;
	}

	static GameObject Hint(TutorialController tut, int i, string text, Vector3 at)
	{
		var hint = B.Text("Hint" + (i + 1), tut.gameObject, text).gameObject;
		B.Add<tk2dSprite>(hint).spriteName = "shouzhi";
		hint.transform.position = at;
		return hint;
	}

	// The info dialog's upgrade button: UpgradeAction on each target in turn (the dialog, then the grids).
	class UpgradeButton : MonoBehaviour
	{
		public GameObject[] targets;
		void Press() { foreach (var t in targets) t.SendMessage("UpgradeAction"); }
	}
}
