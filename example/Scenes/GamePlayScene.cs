// GamePlay, the battle: the statue on the left (the hero may back off behind it), the road and the
// hero's path to the right end, where the level's waves come out; the hero, the camera, soldiers,
// towers, the HUD and its dialogs, the battle tutorial's hints and a dragon. Art is blank; characters
// are Spine skeletons (Skeletons.cs).
using Spine;
using UnityEngine;

public static class GamePlayScene
{
	/// <summary>
	/// The y of the road line: the statue, hero, towers and every path point stand at it, and the
	/// road's 0.6-high box, centred at Ground - 0.35, has its top edge at Ground - 0.05, just under
	/// their feet.
	/// </summary>
	const float Ground = -1.6f;
	// Enemy types that shoot (MeleeEnemy.InstanceBullet makes a bullet for them), heal and buff.
	static readonly int[] Shooters = { 2, 5, 7, 11, 12, 15, 17, 21, 23, 26, 29, 32, 34, 37 };
	/// <summary>
	/// Like Shooters, these hold zero-based enemy types, the index into
	/// ReadDataController.listEnemyModel, and EnemyPrefab tests them with Array.IndexOf; type 9
	/// here is the tenth model, whose prefab is named "Enemy10".
	/// </summary>
	static readonly int[] Healers = { 9, 19 }, Buffers = { 8, 20 };

	/// <summary>
	/// Builds every GamePlay object in one pass. It reads ReadDataController.listSolliderModel and
	/// listEnemyModel for the sizes of the prefab arrays, so both lists must already be filled; an
	/// empty list gives an empty array. Hud is called after the hero, statue and GA exist because
	/// it wires them into the dialogs.
	/// </summary>
	public static void Build()
	{
		SceneBuilder.Add<GameController>(SceneBuilder.Obj("GameController"));
		// Five hero path points run left to right, from x -7 behind the statue to x 34 at the
		// right end, all at Ground.
		SceneBuilder.Add<Paths>(SceneBuilder.Obj("Path", null, "Path")).arrPathsHero = new[]
			{ new Vector3(-7, Ground, 0), new Vector3(2, Ground, 0), new Vector3(12, Ground, 0), new Vector3(22, Ground, 0), new Vector3(34, Ground, 0) };
		// Kept in ga so Hud can hand it to the gem dialog's BuyDialogController.
		var ga = SceneBuilder.Add<GoogleAnalyticsV3>(SceneBuilder.Obj("GA", null, "GA"));
		// A 70-wide box centred on x 13 spans x -22 to 48, wider than the path's -7 to 34.
		Box(SceneBuilder.Obj("Road", null, "Road", 13, Ground - 0.35f), 70, 0.6f, 0);

		// The statue (tag Home) and the two towers.
		var homeGo = SceneBuilder.Obj("Statue", null, "Home", -4.5f, Ground);
		SceneBuilder.Add<tk2dSprite>(homeGo).spriteName = "diaoxiang";
		Box(homeGo, 1.4f, 2.4f, 1.2f);
		var home = SceneBuilder.Add<HomeController>(homeGo);
		home.healthMax = 500;
		// The statue's health bar is a clipped sprite 2.6 above the statue's origin, handed over
		// as a GameObject.
		home._healthBar = Clipped("HealthBar", homeGo, "diaoxiang_xue", 2.6f).gameObject;
		// Tower puts sprite "ta_1" at x -2, a little ahead of the hero's start at -3; type 2 goes
		// at x -5.5, behind the statue.
		Tower("TwinTower", 1, -2);
		Tower("ArrowTower", 2, -5.5f);

		// The hero (tag Player): its skeleton is the selected hero's, set by PlayerController.Start.
		var heroes = new[] { Asset(Skeletons.Hero("axe")), Asset(Skeletons.Hero("dart")), Asset(Skeletons.Hero("ice")) };
		// The hero starts with the first hero's skeleton and the looping idle animation "dung im";
		// heroes and _bullet are both built in the order axe, dart, ice.
		var heroGo = Character(SceneBuilder.Obj("Hero", null, "Player", -3, Ground), heroes[0].skeletonData, "dung im", true);
		Box(heroGo, 0.8f, 1.6f, 0.8f);
		var hero = SceneBuilder.Add<PlayerController>(heroGo);
		hero.heroes = heroes;
		// Only the first weapon, Axe, is built with isRotate true.
		hero._bullet = new[] { Axe("Axe", true), Axe("Dart", false), Axe("IceShard", false) };
		// The bomb's body has gravity scale 1, so it falls, unlike the hero's thrown weapons,
		// whose gravity is 0.
		hero._bulide = Bomb();
		// Armor and Whirlwind are hero children that start inactive.
		hero._armor = SceneBuilder.Hidden(SceneBuilder.Sprite("Armor", heroGo, "hudun").gameObject);
		hero._skill2Yur = SceneBuilder.Hidden(SceneBuilder.Sprite("Whirlwind", heroGo, "xuanfeng").gameObject);
		hero._hpRecover = Fx("HealEffect", "huifu");
		hero.posAttack2 = SceneBuilder.Obj("AttackPoint", heroGo, null, 0.8f, 1).transform;

		// The camera (tag MainCamera) and the two background layers it moves.
		var camGo = SceneBuilder.Obj("Main Camera", null, "MainCamera", -1.4f, Ground + 1.3f);
		// Obj always sets z to 0, so the camera is pushed back to z -13 only after it is made; it
		// starts at x -1.4, y Ground + 1.3 = -0.3.
		camGo.transform.localPosition += new Vector3(0, 0, -13);
		SceneBuilder.Add<Camera>(camGo);
		var smooth = SceneBuilder.Add<CameraSmoth>(camGo);
		smooth._player = heroGo;
		// The background layers are root objects, not camera children; CameraSmoth only receives
		// their transforms.
		smooth.mCamBG = SceneBuilder.Sprite("BackgroundFar", null, "bg_far").transform;
		smooth.mCamMid = SceneBuilder.Sprite("BackgroundMid", null, "bg_mid").transform;
		hero.mCam = camGo.transform;

		// Soldiers, enemies and the tank.
		var spawn = SceneBuilder.Add<SpawnController>(SceneBuilder.Obj("SpawnController", null, "ControllerSpawn"));
		// A child of the spawn controller at local (-5, Ground); with the parent at the origin,
		// that is also its world place.
		spawn.posSoldier = SceneBuilder.Obj("SoldierSpawn", spawn.gameObject, null, -5, Ground).transform;
		spawn.arrSoldiers = new GameObject[ReadDataController.listSolliderModel.Count];
		// One soldier prefab per soldier model, so index t in arrSoldiers is model t.
		for (int t = 0; t < spawn.arrSoldiers.Length; t++) spawn.arrSoldiers[t] = SoldierPrefab(t);
		spawn.arrEnemies = new GameObject[ReadDataController.listEnemyModel.Count];
		// Every enemy prefab gets these same three drop prefabs, in the order coin, gem, medal,
		// matching HealthEnemy's coin, diamon and prop.
		var drops = new[] { Drop("Coin", "jinbi"), Drop("Gem", "zuanshi"), Drop("Medal", "xunzhang") };
		for (int t = 0; t < spawn.arrEnemies.Length; t++) spawn.arrEnemies[t] = EnemyPrefab(t, drops);
		// The tank is a prefab from EngineHost.CreateAsset rather than a scene object, with a
		// looping "run" skeleton.
		spawn._tank = Character(SceneBuilder.Prefab("Tank"), Skeletons.Tank(), "run", true);
		Box(spawn._tank, 1.6f, 1.2f, 0.6f);
		SceneBuilder.Add<TankController>(spawn._tank);

		// The dragon hangs at (10, 2.2), above the road, and its "tho ra lua" animation does not
		// loop.
		var dragonGo = Character(SceneBuilder.Obj("Dragon", null, null, 10, 2.2f), Skeletons.Dragon(), "tho ra lua", false);
		var dragon = SceneBuilder.Add<Dragon>(dragonGo);
		// Character has already added this SkeletonAnimation, so GetComponent returns it.
		dragon.animController = dragonGo.GetComponent<SkeletonAnimation>();
		dragon._effect = SceneBuilder.Hidden(SceneBuilder.Sprite("Fire", dragonGo, "huoyan").gameObject);

		Hud(hero, home, ga);
		Tutorial();
		// Registers the prefabs that the scripts load by resource path.
		Loadables();
	}

	// The HUD (tag UIController): energy, buttons, counters and the dialogs.
	static void Hud(PlayerController hero, HomeController home, GoogleAnalyticsV3 ga)
	{
		// The HUD root carries the UIController tag and its UIController, which gets every HUD
		// field below.
		var go = SceneBuilder.Obj("HUD", null, "UIController");
		var ui = SceneBuilder.Add<UIController>(go);
		// The EnergyBar holder has its own tag; its back and fill are sliced sprites sized 30 by
		// 20 by Sliced.
		var bar = SceneBuilder.Obj("EnergyBar", go, "EnergyBar");
		ui.bgEnergy = Sliced("EnergyBack", bar, "nengliang_di");
		ui.barEnergy = Sliced("Energy", bar, "nengliang_tiao");
		ui.txtValueEnergy = SceneBuilder.Text("EnergyValue", bar);
		// Starts hidden; pressing it sends UpgradeEnergy to the HUD's own object.
		ui.btnUpgrade = SceneBuilder.Hidden(Btn("Upgrade", go, go, "UpgradeEnergy", "Upgrade energy").gameObject);
		ui._iconHero = SceneBuilder.Sprite("HeroIcon", go);
		// The hero's health bar lives on the HUD at y 0, not above the hero.
		hero.healthBar = Clipped("HeroHealth", go, "zhandou_hero_xue_1", 0);
		hero.blood = SceneBuilder.Sprite("Blood", go);
		// Alpha 0 makes the blood overlay start fully transparent.
		hero.blood.color = new Color(1, 1, 1, 0);
		ui.txtLevel = SceneBuilder.Text("Level", go);
		Btn("Pause", go, go, "PauseGame", "Pause");
		// A sprite is added on top of the label that Btn gave the Speed button.
		SceneBuilder.Add<tk2dSprite>(Btn("Speed", go, go, "SwitchTimeScale", "Speed").gameObject).spriteName = "jiasu_1.fw";
		// ItemButton returns the button object, and its "Count" text child becomes the counter.
		ui.txtPhoMai = SceneBuilder.Text("Count", ItemButton("Cheese", go, "UsePhoMai", "goumai_nainao"));
		ui.txtShield = SceneBuilder.Text("Count", ItemButton("Shield", go, "UseShield", "goumai_xunzhang"));
		// Empty anchors; only their transforms go to the HUD.
		ui._posBtnSoldier = SceneBuilder.Obj("SoldierButtons", go).transform;
		ui._posBtnSkill = SceneBuilder.Obj("SkillButtons", go).transform;

		// The soldier and skill button prefabs.
		var btnSoldier = SceneBuilder.Prefab("BtnSoldier");
		// The soldier button prefab gets a tk2dUIItem first, so it can be pressed.
		SceneBuilder.Add<tk2dUIItem>(btnSoldier);
		var bs = SceneBuilder.Add<BtnSoldiers>(btnSoldier);
		bs._icon = SceneBuilder.Sprite("Icon", btnSoldier);
		bs._value = SceneBuilder.Text("Cost", btnSoldier);
		// The mask is a clipped sprite with an empty sprite name, sitting at the button's origin.
		bs._mask = Clipped("Mask", btnSoldier, "", 0);
		bs._clickEffect = Fx("ReadyEffect", null);
		ui._btnSoldier = btnSoldier;
		var btnSkill = SceneBuilder.Prefab("BtnSkill");
		SceneBuilder.Add<tk2dUIItem>(btnSkill);
		// The skill button prefab passes null as its icon, so its Icon sprite is built with a null
		// sprite name.
		SkillButton(btnSkill, null);
		ui._btnSkill = btnSkill;

		// Dialogs, hidden until the HUD opens them.
		var pause = Dialog("PauseDialog", go, "Paused");
		var pc = SceneBuilder.Add<PauseController>(pause);
		Btn("Resume", pause, pause, "Resume", "Resume");
		Btn("Restart", pause, pause, "Restart", "Restart");
		Btn("Exit", pause, pause, "Exit", "Exit");
		// The Sound button also gets a tk2dSprite, and PauseController gets that sprite as
		// _audioBtn.
		pc._audioBtn = SceneBuilder.Add<tk2dSprite>(Btn("Sound", pause, pause, "SwitchAudio", "Sound").gameObject);
		ui._pauseDialog = pause;

		var revival = Dialog("RevivalDialog", go, "Revive with an ankh?");
		var rd = SceneBuilder.Add<RevivalDialog>(revival);
		// The revival dialog is given the hero and the statue.
		rd._player = hero;
		rd._home = home;
		rd._count = SceneBuilder.Text("Ankhs", revival);
		Btn("UseAnkh", revival, revival, "Use", "Use");
		Btn("CloseRevival", revival, revival, "CloseDialog", "Close");
		ui._revivalDialog = revival;

		var offer = Dialog("RevivalOffer", go, "Ankh package");
		SceneBuilder.Add<BuyRevial>(offer);
		Btn("BuyPackage", offer, offer, "Buy", "Buy");
		Btn("CloseOffer", offer, offer, "Close", "Close");
		ui._buyRevivalDialog = offer;

		var over = Dialog("GameOverDialog", go, "Game over");
		var gameOver = SceneBuilder.Add<GameOver>(over);
		gameOver._gold = SceneBuilder.Text("Gold", over);
		gameOver._diamon = SceneBuilder.Text("Gems", over);
		Btn("Accept", over, over, "Accept", "OK");
		ui._gameOverDialog = over;

		var win = Dialog("WinDialog", go, "Victory");
		ui.txtGoldAward = SceneBuilder.Tmp("Award", win);
		ui.txtGolddrop = SceneBuilder.Tmp("GoldFound", win);
		ui.txtDiamonDrop = SceneBuilder.Tmp("GemsFound", win);
		// Continue sends LetGo to the HUD object, not to the win dialog.
		Btn("Continue", win, go, "LetGo", "Continue");
		ui._winOb = win;

		// The item offer (cheese, shield, ankh) and the gem and gold dialog it opens when gems are short.
		var item = Dialog("ItemDialog", go, null);
		var store = SceneBuilder.Add<InforStore>(item);
		store._txtName = SceneBuilder.Tmp("Name", item);
		store._txtDes = SceneBuilder.Tmp("Description", item);
		store._icon = SceneBuilder.Sprite("Icon", item);
		store._count = SceneBuilder.Text("Owned", item);
		// The first panel has two prices and buttons (Buy1, Buy2 labelled "Buy 5"); the second has
		// only Buy1.
		store._panel1 = PricePanel("Prices", item, true).gameObject;
		store._panel2 = PricePanel("Price", item, false).gameObject;
		store._uiController2 = ui;
		Btn("CloseItem", item, item, "CloseDialog", "Close");
		ui._dialogBuyItem = item;

		var shop = Dialog("GemsDialog", go, null);
		var buy = SceneBuilder.Add<BuyDialogController>(shop);
		buy.googleAnalytic = ga;
		buy.txtGold = SceneBuilder.Text("Gold", shop);
		buy.txtDiamon = SceneBuilder.Text("Gems", shop);
		// Both tabs get a tk2dSprite on the next line, after being built as labelled buttons.
		buy.arBtn = new[] { Btn("TabGems", shop, shop, "Tab1Selected", "Gems").gameObject, Btn("TabGold", shop, shop, "Tab2Selected", "Gold").gameObject };
		foreach (var tab in buy.arBtn) SceneBuilder.Add<tk2dSprite>(tab);
		buy.arrTabs = new[] { SceneBuilder.Obj("GemsTab", shop), SceneBuilder.Obj("GoldTab", shop) };
		// i runs 1 to 6, so the method names run BuyDiamon1 to BuyDiamon6 and ExchangeGold1 to
		// ExchangeGold6.
		for (int i = 1; i <= 6; i++)
		{
			Btn("BuyGems" + i, buy.arrTabs[0], shop, "BuyDiamon" + i, "Gem pack " + i);
			Btn("ExchangeGold" + i, buy.arrTabs[1], shop, "ExchangeGold" + i, "Gold pack " + i);
		}
		Btn("CloseGems", shop, shop, "CloseDialog", "Close");
		ui._dialogBuyGold = shop;
	}

	// The battle tutorial (tag TutorialController): one hint a step.
	static void Tutorial()
	{
		var go = SceneBuilder.Obj("BattleTutorial", null, "TutorialController");
		string[] hints = {
			"Enemies want to break the statue: stop them (tap)",
			"Touch the right side to walk, the left side to back off, release to stop (tap)",
			"Enemies come from the right",
			"Stand still: the hero attacks the enemies ahead",
			"Hurt? Touch the left side to back off",
			"Tap a skill button" };
		var arr = new GameObject[hints.Length];
		// arr[i] holds the object named "Hint" + (i + 1), so arr[0] is Hint1.
		for (int i = 0; i < hints.Length; i++) arr[i] = SceneBuilder.Text("Hint" + (i + 1), go, hints[i]).gameObject;
		SceneBuilder.Add<TutorialGameController>(go).arrTut = arr;
	}

	// Everything the scripts load by path: effects, skills, and the enemies' and soldiers' bullets.
	static void Loadables()
	{
		Register("Effects/Explosion/Injured", Fx("Injured", null));
		Register("Skill/Bing/SkillSaoBang", Fx("IceStars", "saobang"));
		var lightning = Fx("Lightning", "shandian");
		SceneBuilder.Add<SkillRange>(lightning);
		// Box sets the offset to (0, 0.5) and this replaces it with (1.5, 0.5), so the 5 by 3 box
		// spans x -1 to 4 and y -1 to 2 around the effect.
		Box(lightning, 5, 3, 0.5f).offset = new Vector2(1.5f, 0.5f);
		Register("Skill/Zeus/Skill3Zeus", lightning);
		var gate = Fx("SummonGate", "men");
		// The gate's Skill4 also gets its own SoldierAppear prefab.
		SceneBuilder.Add<Skill4>(gate).EffectApear = Fx("SoldierAppear", "chuxian");
		Register("Skill/Zeus/GateSkill4", gate);
		var armour = Fx("ArmourAppear", null);
		// The armour's default clip is 20 frames long, with its event on frame 12.
		SceneBuilder.Add<tk2dSpriteAnimator>(armour).DefaultClip = new tk2dSpriteAnimationClip { name = "Skill5Apear", frameCount = 20, eventFrame = 12 };
		SceneBuilder.Add<Skill5>(armour);
		Register("Skill/Zeus/Skill5Apear", armour);
		Register("Skill/Yur/SkillYur1", Fx("Flower", "hua"));

		var quake = Fx("Earthquake", "dizhen");
		// The earthquake uses BulletEnemy but gets no Rigidbody2D, only a 10 by 1 box.
		SceneBuilder.Add<BulletEnemy>(quake);
		Box(quake, 10, 1, 0);
		Register("Skill/Enemy/SkillEnemy36", quake);
		var fence = EnemyBullet("Fence", "zhalan");
		// EnemyBullet made this box 0.4 by 0.4; the fence widens it to 0.8 by 2.
		fence.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2);
		Register("Skill/Enemy/SkillEnemy40", fence);
		foreach (string n in new[] { "Bullet3", "Bullet6", "Bullet8", "Bullet13", "Bullet38" })
			Register("_Bullets/Enemy/" + n, EnemyBullet(n, n.ToLower()));
		var ice = EnemyBullet("IceBall", "bingqiu");
		var blast = Fx("IceBlast", "baozha");
		SceneBuilder.Add<ExplosionEnemy>(blast);
		// The ice ball's BulletEnemy gets the IceBlast prefab with its ExplosionEnemy.
		ice.GetComponent<BulletEnemy>().explosion = blast;
		Register("_Bullets/Enemy/IceBall", ice);
		foreach (string n in new[] { "Bullet4", "Bullet7", "Bullet9" })
		{
			var b = Fx(n, n.ToLower());
			// Each soldier bullet gets its own Hit prefab, and a body with gravity 0.
			SceneBuilder.Add<BulletSoldier>(b).explosion = Fx("Hit", "baozha");
			Body(b, 0);
			Box(b, 0.4f, 0.4f, 0);
			Register("_Bullets/_Soldier/" + n, b);
		}
	}

	static GameObject SoldierPrefab(int type)
	{
		// The prefab takes the name of soldier model type, and every soldier shares the generic
		// fighter skeleton.
		var go = Character(SceneBuilder.Prefab(ReadDataController.listSolliderModel[type].name), Skeletons.Fighter(), "run", true);
		Box(go, 0.8f, 1.6f, 0.8f);
		var s = SceneBuilder.Add<MeleeSollider>(go);
		// Far: the water elemental (3), the paladin (6) and the rider (8) throw; the rest strike where
		// they stand, the witch (2) heals, the priest (4) blesses.
		s.attackWay = type == 3 || type == 6 || type == 8 ? 0 : 1;
		s.istreatment = type == 2 ? 1 : 0;
		// The table has ten entries indexed by type, so a type of 10 or more throws; type 9 gives
		// a knock-back chance of 30.
		s._knockBackChance = new[] { 20, 0, 0, 10, 0, 0, 0, 10, 15, 30 }[type];
		s._posAttack = SceneBuilder.Obj("AttackPoint", go, null, 0.4f, 0.9f).transform;
		s.iconBuff = SceneBuilder.Hidden(SceneBuilder.Sprite("BuffIcon", go, "buff").gameObject);
		var h = SceneBuilder.Add<HealthSoldier>(go);
		h._healthBar = Clipped("HealthBar", go, "xue", 1.9f).gameObject;
		h._effectRecover = Fx("HealEffect", "huifu");
		return go;
	}

	static GameObject EnemyPrefab(int type, GameObject[] drops)
	{
		// The prefab is named by the one-based type, so type 0 becomes "Enemy1", and its tag is
		// set to Enemy.
		var go = Character(SceneBuilder.Prefab("Enemy" + (type + 1)), Skeletons.Fighter(), "run", true);
		go.tag = "Enemy";
		Box(go, 0.8f, 1.6f, 0.8f);
		var e = SceneBuilder.Add<MeleeEnemy>(go);
		// Type 2 is in Shooters and gets attackWay 0; type 0 is not and gets 1.
		e.attackWay = System.Array.IndexOf(Shooters, type) >= 0 ? 0 : 1;
		e.istreatment = System.Array.IndexOf(Healers, type) >= 0 ? 1 : 0;
		// Types 8 and 20 get an InscreaseDamageBuff of 1.3; the rest keep their default.
		if (System.Array.IndexOf(Buffers, type) >= 0) e.InscreaseDamageBuff = 1.3f;
		e.posAttack = SceneBuilder.Obj("AttackPoint", go, null, e.attackWay == 1 ? 0 : -0.4f, 0.9f).transform;   // a shooter's weapon is ahead
		e.iconBuff = SceneBuilder.Hidden(SceneBuilder.Sprite("BuffIcon", go, "buff").gameObject);
		var h = SceneBuilder.Add<HealthEnemy>(go);
		h.coin = drops[0];
		h.diamon = drops[1];
		h.prop = drops[2];
		h._healthOb = Clipped("HealthBar", go, "xue", 1.9f).gameObject;
		h._effectRecover = Fx("HealEffect", "huifu");
		return go;
	}

	static GameObject Drop(string name, string sprite)
	{
		var go = Fx(name, sprite);
		SceneBuilder.Add<PropsDrop>(go)._effect = Fx("PickEffect", "shiqu");
		return go;
	}

	/// <summary>
	/// A tower has sprite "ta_" + type, two fire points 0.4 to either side at height 2.2, and its
	/// own bullet prefab with a weightless body.
	/// </summary>
	static void Tower(string name, int type, float x)
	{
		var go = SceneBuilder.Obj(name, null, null, x, Ground);
		SceneBuilder.Add<tk2dSprite>(go).spriteName = "ta_" + type;
		var t = SceneBuilder.Add<TowerDefense>(go);
		t._type = type;
		t._attack1 = SceneBuilder.Obj("Fire1", go, null, 0.4f, 2.2f).transform;
		t._attack2 = SceneBuilder.Obj("Fire2", go, null, -0.4f, 2.2f).transform;
		t._bullet = Fx("TowerBullet", "jian");
		SceneBuilder.Add<BulletTower>(t._bullet);
		Body(t._bullet, 0);
		Box(t._bullet, 0.4f, 0.4f, 0);
	}

	// The hero's thrown weapon (AxeZeus) and the bomb (BulletSkill), which falls to the road.
	static GameObject Axe(string name, bool rotate)
	{
		// The sprite is the lowercased name, for example "iceshard".
		var go = Fx(name, name.ToLower());
		SceneBuilder.Add<AxeZeus>(go).isRotate = rotate;
		Body(go, 0);
		Box(go, 0.6f, 0.6f, 0);
		return go;
	}
	static GameObject Bomb()
	{
		var go = Fx("Bomb", "zhadan");
		var b = SceneBuilder.Add<BulletSkill>(go);
		b.explosion1 = Fx("Explosion", null);
		b.explosion2 = Fx("Smoke", null);
		Body(go, 1);
		Box(go, 0.4f, 0.4f, 0);
		return go;
	}
	static GameObject EnemyBullet(string name, string sprite)
	{
		var go = Fx(name, sprite);
		SceneBuilder.Add<BulletEnemy>(go);
		Body(go, 0);
		Box(go, 0.4f, 0.4f, 0);
		return go;
	}

	// A button with a skill's cooldown mask (BtnSkills): the battle skills, the cheese and the shield.
	static BtnSkills SkillButton(GameObject go, string icon)
	{
		// Adds BtnSkills to an existing button object: an icon, a clipped mask at y 0, a hidden
		// cooldown overlay and a ready effect.
		var s = SceneBuilder.Add<BtnSkills>(go);
		s._icon = SceneBuilder.Sprite("Icon", go, icon);
		s._mask = Clipped("Mask", go, "", 0);
		s._mask2 = SceneBuilder.Hidden(SceneBuilder.Sprite("Cooldown", go, "lengque").gameObject);
		s._clickEffect = Fx("ReadyEffect", null);
		return s;
	}
	static GameObject ItemButton(string name, GameObject hud, string method, string icon)
	{
		// The button's label is its name, and its click goes to the HUD's method.
		var go = Btn(name, hud, hud, method, name).gameObject;
		// Both item buttons get a _cd of 3.
		SkillButton(go, icon)._cd = 3;
		return go;
	}

	static PanelBuyItem PricePanel(string name, GameObject dialog, bool two)
	{
		var go = SceneBuilder.Obj(name, dialog);
		var p = SceneBuilder.Add<PanelBuyItem>(go);
		p._price1 = SceneBuilder.Tmp("Price1", go);
		// The buy buttons send to the dialog, not to the panel; the five-pack button calls Buy2.
		Btn("Buy1", go, dialog, "Buy1", "Buy 1");
		if (two)
		{
			p._price2 = SceneBuilder.Tmp("Price5", go);
			Btn("Buy5", go, dialog, "Buy2", "Buy 5");
		}
		return p;
	}

	static GameObject Character(GameObject go, SkeletonData data, string anim, bool loop)
	{
		// Adds a Spine animation with the starting animation and loop flag, plus a MeshRenderer,
		// the component Play.Look checks to decide whether an object is shown.
		var s = SceneBuilder.Add<SkeletonAnimation>(go);
		s.skeletonDataAsset = Asset(data);
		s._animationName = anim;
		s.loop = loop;
		SceneBuilder.Add<MeshRenderer>(go);
		return go;
	}
	/// <summary>
	/// Each call wraps the data in a fresh SkeletonDataAsset.
	/// </summary>
	static SkeletonDataAsset Asset(SkeletonData data) { return new SkeletonDataAsset { skeletonData = data }; }

	static tk2dUIItem Btn(string name, GameObject parent, GameObject target, string method, string label)
	{
		var b = SceneBuilder.Button(name, parent, target, method);
		// The label is a text on the button itself, so Play.Look lists it under the button's name.
		SceneBuilder.Add<tk2dTextMesh>(b.gameObject).text = label;
		return b;
	}
	static GameObject Dialog(string name, GameObject parent, string title)
	{
		// Starts inactive; with a null title no Title child is made.
		var go = SceneBuilder.Hidden(name, parent);
		if (title != null) SceneBuilder.Text("Title", go, title);
		return go;
	}
	static GameObject Fx(string name, string sprite)
	{
		var go = SceneBuilder.Prefab(name);
		// A null sprite leaves the prefab with no sprite component.
		if (sprite != null) SceneBuilder.Add<tk2dSprite>(go).spriteName = sprite;
		return go;
	}
	static void Register(string path, GameObject asset) { EngineHost.RegisterResource(path, asset); }
	static tk2dClippedSprite Clipped(string name, GameObject parent, string sprite, float y)
	{
		// The clipped sprite sits on its own child, y above the parent.
		var c = SceneBuilder.Add<tk2dClippedSprite>(SceneBuilder.Obj(name, parent, null, 0, y));
		c.spriteName = sprite;
		return c;
	}
	static tk2dSlicedSprite Sliced(string name, GameObject parent, string sprite)
	{
		var s = SceneBuilder.Add<tk2dSlicedSprite>(SceneBuilder.Obj(name, parent));
		s.spriteName = sprite;
		s.dimensions = new Vector2(30, 20);
		return s;
	}
	/// <summary>
	/// Replaces any offset with (0, y), so callers that need an x offset set it afterwards.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, float y)
	{
		var c = SceneBuilder.Add<BoxCollider2D>(go);
		c.size = new Vector2(w, h);
		c.offset = new Vector2(0, y);
		return c;
	}
	static void Body(GameObject go, float gravity) { SceneBuilder.Add<Rigidbody2D>(go).gravityScale = gravity; }
}
