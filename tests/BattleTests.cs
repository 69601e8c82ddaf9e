// The battle, played through the GamePlay scene and the host's input; then the rules it rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : IDisposable
{
	// No script threw while the test played.
	public void Dispose() { Assert.Empty(EngineHost.Errors); }

	// A fresh run straight into a battle: the hero's own skills, the chosen soldiers and skills at level 1.
	static void Battle(int level = 1, int hero = 1, int[] soldiers = null, int[] skills = null, bool tut = false, Action more = null)
	{
		// Fresh.Start gives the run a new saved-progress file, so nothing saved by an earlier test
		// carries over. Errors are cleared after it, so Dispose counts only those raised from the
		// setup onward.
		Fresh.Start();
		EngineHost.Errors.Clear();
		// Seeds Unity's random generator from the level and the hero so chance events repeat from
		// run to run. For example, level 17 with hero 1 seeds 171. A more callback can reseed it
		// afterwards.
		UnityEngine.Random.InitState(level * 10 + hero);
		SaveVariable.indexHeroSelect = hero;
		SaveVariable._levelSelected = SaveVariable._currentLevelMap = level;
		// Each hero's own skills are three consecutive ids: hero h gets h*3-2 through h*3. For
		// example, hero 3 gets 7, 8 and 9, all set to level 1.
		for (int id = hero * 3 - 2; id <= hero * 3; id++) SaveVariable.arrSkillLevel[id] = 1;
		// Soldier ids start at 1 while listSolliderModel starts at 0, hence id - 1. A null array
		// means no soldiers.
		SaveVariable.arrFriendlyModelSelected = (soldiers ?? new int[0]).Select(id => ReadDataController.listSolliderModel[id - 1]).ToList();
		foreach (int id in soldiers ?? new int[0]) SaveVariable.arrSoldierLevel[id] = 1;
		foreach (int id in skills ?? new int[0]) SaveVariable.arrSkillLevel[id] = 1;
		// The selected-skill list is a static field named after the hero (arrSkill1Selected for
		// hero 1, and so on), reached by reflection. Each skill id's skills_model rows are queried
		// and flattened into it.
		typeof(SaveVariable).GetField("arrSkill" + hero + "Selected").SetValue(null, (skills ?? new int[0])
			.SelectMany(id => ReadDataController.ds.GetSkillModel("Select * From skills_model Where id = ?", id)).ToList());
		SaveVariable._isTut = tut;
		// more runs after every default above, so it can override any of them (saved levels,
		// items, the random seed) before the scene loads.
		more?.Invoke();
		Play.Load("GamePlay");
		// A tenth of a second of game time lets the scene run its first frames before the test
		// reads it.
		Play.Wait(0.1f);
	}

	/// <summary>
	/// Looks the hero up anew on each use. Tests that need him across steps keep the component from
	/// one call.
	/// </summary>
	static PlayerController Hero { get { return Play.Find("Hero").GetComponent<PlayerController>(); } }
	static float X(Component c) { return c.transform.position.x; }
	/// <summary>
	/// Null entries are dropped, and so are destroyed objects, which Unity compares equal to null.
	/// </summary>
	static List<HealthEnemy> Enemies { get { return SpawnController.listEnemyCurrent.Where(e => e != null).Select(e => e.GetComponent<HealthEnemy>()).ToList(); } }
	/// <summary>
	/// Keeps enemies strictly right of the hero and closer than range. With the hero at x = 2 and
	/// range 4.5, that is enemies with x between 2 and 6.5, both ends excluded.
	/// </summary>
	static List<HealthEnemy> Ahead(float range) { return Enemies.Where(e => X(e) > X(Hero) && X(e) - X(Hero) < range).ToList(); }
	static bool Until(Func<bool> done, float seconds = 60)
	{
		// Polls every 0.1 s of game time; the default 60 s allows up to 600 waits.
		for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Wait(0.1f);
		// The last check decides the result, so a condition met on the final step still counts.
		return done();
	}
	static void Walk(string side, float seconds) { Play.Touch(side); Play.Wait(seconds); Play.Release(); }
	/// <summary>
	/// A substring test on Play.Look's text, so a prefix such as "Hero [run" matches whatever
	/// follows it.
	/// </summary>
	static bool Shows(string what) { return Play.Look().Contains(what); }

	// Steps frames, noting the life each enemy loses at each hit and each time one is pushed back
	// against its way (to the right).
	static (List<float> hits, int knocks) Watch(int frames)
	{
		var hits = new List<float>();
		int knocks = 0;
		// For each enemy, holds the life, x and "moving right" flag seen on the previous frame.
		var last = new Dictionary<HealthEnemy, (float life, float x, bool back)>();
		// Stops early once the hero is dead, so the counts cover only the frames he was alive.
		for (int f = 0; f < frames && !PlayerController.isDie; f++)
		{
			foreach (var e in Enemies)
			{
				(float life, float x, bool back) was;
				// An enemy seen for the first time only has its state recorded. back means it
				// moved more than 0.01 to the right since the last frame.
				bool seen = last.TryGetValue(e, out was), back = seen && X(e) > was.x + 0.01f;
				// Any drop in life between two frames is one hit, so two hits landing in the same
				// frame are summed into one value.
				if (seen && e._health < was.life) hits.Add(was.life - e._health);
				// Only the start of a rightward run counts. An enemy moving right on frames 5, 6
				// and 7 gives one knock, not three.
				if (back && !was.back) knocks++;
				last[e] = (e._health, X(e), back);
			}
			// The step comes after the readings, so the first frame compares against nothing and
			// the next frames against the previous one.
			EngineHost.Step();
		}
		return (hits, knocks);
	}

	[Fact]
	public void HudShowsTheTeamAndEnergyUpToTheCapOfItsLevel()
	{
		// Two soldiers and skills 100 and 102, so the HUD has two soldier buttons and two skill
		// buttons to show.
		Battle(soldiers: new[] { 1, 2 }, skills: new[] { 100, 102 });
		// Each string is its own assertion message, so a failure names the missing element.
		foreach (string s in new[] { "[btn_soldier_1]", "Cost: 15", "[skill_100]", "[skill_102]", "EnergyValue: 0", "[zandou_tx_tx12]" }) Assert.True(Shows(s), s);
		Play.Click("Upgrade");                                   // not shown below its cost: nothing to press
		// The button appears only once it is affordable, and at that point the energy is exactly
		// 30.
		Assert.True(Until(() => Play.Find("Upgrade") != null));
		Assert.Equal(30, UIController.curentEnergy);
		Play.Wait(30);
		Assert.Equal(UIController.arrMaxEnergy[0], UIController.curentEnergy);
		Play.Click("Upgrade");
		// Upgrading at the first cap charges 30 and leaves one point more. For example, a cap of
		// 60 leaves 60 - 30 + 1 = 31.
		Assert.Equal(UIController.arrMaxEnergy[0] - 30 + 1, UIController.curentEnergy);
		Assert.Equal(1, UIController.curentLevelEnergy);
		// Speed switches the time scale between 1.5 and 1 and changes its sprite.
		Play.Click("Speed");
		Assert.Equal(1.5f, Time.timeScale);
		Assert.True(Shows("Speed [jiasu_2.fw]"));
		Play.Click("Speed");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HeroWalksWhereTouchedTheCameraFollowsAndHeAttacksAhead()
	{
		Battle(17);
		PlayerController hero = Hero;
		// Expected walking speed is half the hero model's movement_speed per second. A
		// movement_speed of 4 gives 2 units/s, so two seconds of walking should cover 4 ± 0.2.
		float x = X(hero), speed = ReadDataController.listHeroModel[0].movement_speed / 2;
		Walk("right", 2);
		Assert.InRange(X(hero) - x, speed * 2 - 0.2f, speed * 2 + 0.2f);
		x = X(hero);
		Play.Wait(1);
		// After release the hero stays put, and the camera sits on his x to two decimal places.
		Assert.Equal(x, X(hero));
		Assert.Equal(x, Camera.main.transform.position.x, 2);
		Play.Touch("left");
		Play.Wait(0.5f);
		// Half a second after turning left he plays the "lui" animation without flipping. One
		// second later he runs flipped.
		Assert.True(Shows("Hero [lui") && X(hero) < x && !hero.animController.skeleton.FlipX);
		Play.Wait(1);
		Assert.True(Shows("Hero [run") && hero.animController.skeleton.FlipX);
		Play.Wait(4);
		Assert.Equal(-6.5f, X(hero));                            // the path's clamp
		Assert.Equal(-1.4f, Camera.main.transform.position.x, 1); // past the camera's range it stays
		Play.Release();
		// Walking right brings enemies within 4.5 ahead. The hero then shows attack_2, some enemy
		// ahead loses life, and later attack_1 shows.
		Walk("right", 3);
		Assert.True(Until(() => Ahead(4.5f).Count > 0));
		Play.Wait(0.1f);
		Assert.True(Shows("Hero [attack_2"));
		Assert.True(Until(() => Ahead(4.5f).Any(e => e._health < e._healthMax)));
		Assert.True(Until(() => Shows("Hero [attack_1")));
	}

	[Theory]
	[InlineData(1, 100)] [InlineData(1, 110)] [InlineData(1, 102)] [InlineData(1, 103)] [InlineData(1, 101)]
	[InlineData(1, 105)] [InlineData(2, 108)] [InlineData(2, 107)] [InlineData(3, 106)] [InlineData(3, 109)]
	public void EachHeroSkillDoesItsEffectWithItsCooldownOneAtATime(int heroId, int skill)
	{
		// The second button always holds a different skill: 103 when the tested skill is 102, 102
		// otherwise.
		int other = skill == 102 ? 103 : 102;
		Battle(17, heroId, new[] { 1, 2 }, new[] { skill, other });
		// row is the tested skill's level row, whose duration, skills_damage and reduce fields the
		// checks below compare against.
		skills_level row = GameController.GetSkill(skill);
		PlayerController hero = Hero;
		Walk("right", 7);
		Assert.True(Until(() => Ahead(3.5f).Count > 0));
		var before = Enemies.ToDictionary(e => e, e => e._health);
		Play.Click("BtnSkill(Clone)");
		// "#2" addresses the second object of that name.
		Play.Click("BtnSkill(Clone)#2");                          // another skill while this one runs
		BtnSkills first = Play.Find("BtnSkill(Clone)").GetComponent<BtnSkills>(), second = Play.Find("BtnSkill(Clone)#2").GetComponent<BtnSkills>();
		Assert.True(first.isCoudown);
		Assert.Equal(skill == 110, second.isCoudown);             // only the bomb leaves the hero free
		// hurt(d) is true when any enemy present before the skill is gone or has lost at least d
		// life.
		Func<float, bool> hurt = d => before.Keys.Any(e => e == null || e._health <= before[e] - d);
		switch (skill)
		{
			case 107:
				Play.Wait(0.1f);
				// While skill 107 runs the hero's mesh is hidden and "Whirlwind" shows. After its
				// duration the mesh is back and some enemy has lost at least twice skills_damage.
				Assert.False(hero.GetComponent<MeshRenderer>().enabled);
				Assert.True(Shows("Whirlwind"));
				Play.Wait(row.duration);
				Assert.True(hero.GetComponent<MeshRenderer>().enabled);
				Assert.True(hurt(row.skills_damage * 2));
				break;
			case 101:
				Assert.True(Until(() => Shows("Armor [hudun]"), 2));
				Play.Wait(row.duration + 0.2f);
				Assert.False(Shows("Armor"));
				break;
			case 103:
				Play.Wait(3);
				Assert.Contains(SpawnController.listSoldierCurrent, s => s != null);
				// The soldiers skill 103 calls may cost at most skills_damage in call_charges
				// together. typeSoldier indexes listSolliderModel directly.
				Assert.True(SpawnController.listSoldierCurrent.Where(s => s != null).Sum(s => ReadDataController.listSolliderModel[s.GetComponent<MeleeSollider>().typeSoldier].call_charges) <= row.skills_damage);
				break;
			case 105:
				Assert.True(Until(() => Shows("Tank(Clone)"), 2));
				Assert.True(Until(() => hurt(row.skills_damage), 10));
				break;
			default:
				// Other skills are checked after 1.5 s, each only for the fields its row sets
				// above zero.
				Play.Wait(1.5f);
				if (row.skills_damage > 0) Assert.True(hurt(row.skills_damage));
				if (row.reduce_move_speed > 0)
					Assert.Contains(Enemies, e => e.GetComponent<MeleeEnemy>().percentReduceMove == row.reduce_move_speed);
				if (row.reduce_attack_speed > 0)
					Assert.Contains(Enemies, e => Math.Abs(e.GetComponent<SkeletonAnimation>().timeScale - row.reduce_attack_speed / 100f) < 1e-4);
				break;
		}
		// The cooldown is skills_cd from the skill's first skills_model row. Once it has passed,
		// the first button is free again.
		Play.Wait(ReadDataController.ds.GetSkillModel("Select * From skills_model Where id = ?", skill)[0].skills_cd);
		Assert.False(first.isCoudown);
	}

	[Fact]
	public void SoldierButtonsPayEnergyForSoldiersThatWalkFightBuffAndDie()
	{
		// Level 5 with soldiers 1, 3 and 5. Saved level 4 goes in slot 4 of arrDefenseLevel, the
		// slot the energy test below also sets.
		Battle(5, soldiers: new[] { 1, 3, 5 }, more: () => SaveVariable.arrDefenseLevel[4] = 4);
		Play.Click("BtnSoldier(Clone)");                          // no energy yet: nothing comes
		Assert.Empty(SpawnController.listSoldierCurrent);
		// 45 points is enough for the button-3 soldier and the knight together.
		Assert.True(Until(() => UIController.curentEnergy >= 45));
		int energy = UIController.curentEnergy;
		Play.Click("BtnSoldier(Clone)#3");
		Play.Click("BtnSoldier(Clone)#3");                        // the priest comes one at a time
		Play.Click("BtnSoldier(Clone)");
		Play.Click("BtnSoldier(Clone)");                          // the knight's button cools down
		Assert.True(Play.Find("BtnSoldier(Clone)").GetComponent<BtnSoldiers>().isCoudown);
		Assert.Equal(2, SpawnController.listSoldierCurrent.Count);
		// Button 3 holds soldier 5 (model index 4) and button 1 the knight (model index 0). For
		// example, 45 energy with charges 30 and 10 leaves 5 paid.
		int paid = energy - ReadDataController.listSolliderModel[4].call_charges - ReadDataController.listSolliderModel[0].call_charges;
		Assert.InRange(UIController.curentEnergy, paid, paid + 1);   // a regeneration tick may land meanwhile
		// The priest was called first, so it sits at index 0 and the knight at 1.
		MeleeSollider priest = SpawnController.listSoldierCurrent[0].GetComponent<MeleeSollider>(), knight = SpawnController.listSoldierCurrent[1].GetComponent<MeleeSollider>();
		float x = X(knight);
		Play.Wait(2);
		Assert.True(X(knight) > x);
		// While the priest lives, the knight's damage multiplier is friendly_damage from soldier
		// 5's level-1 row.
		Assert.Equal(ReadDataController.listSolliderLevel[4][0].friendly_damage, knight.increaseDamage, 3);
		Assert.True(Until(() => Enemies.Any(e => e._health < e._healthMax) && knight.GetComponent<HealthSoldier>()._health < knight.GetComponent<HealthSoldier>()._healthMax));
		// 1000 damage is meant to kill the priest outright. The knight's multiplier must then drop
		// back to 1.
		priest.GetComponent<HealthSoldier>().DamageSoldier(1000, false);
		Assert.True(Until(() => priest == null, 5));
		Assert.Equal(1, knight.increaseDamage);               // the blessing ends with the priest
		// Left alone, the knight is expected to fall within two minutes.
		Assert.True(Until(() => knight == null, 120));
	}

	[Fact]
	public void WavesComeOnTimeAndWalkToTheStatue()
	{
		Battle(3, soldiers: new[] { 1 });
		// The waves of level 3, each with a spawn time and a comma-separated list of enemy ids.
		var waves = ReadDataController.ds.GetSpawn("Select * From plot_invasion Where plotid = ?", 3);
		float start = Time.time;
		Play.Touch("left");                                       // the hero backs off behind the statue and keeps moving
		// Nothing may spawn before the earliest wave time minus 0.2 s. 0.3 s later exactly one
		// enemy exists, at the x of the hero path's last point.
		Play.Wait(waves.Min(w => w.time) - 0.2f);
		Assert.Empty(SpawnController.listEnemyCurrent);
		Play.Wait(0.3f);
		Assert.Single(SpawnController.listEnemyCurrent);
		Assert.Equal(Play.Find("Path").GetComponent<Paths>().arrPathsHero.Last().x, X(SpawnController.listEnemyCurrent[0].transform), 0);
		// Waits until 5 s past the last wave's time, counted from start. With a last wave at 40 s
		// and 12 s already gone, it waits 33 s.
		Play.Wait(waves.Max(w => w.time) + 5 - (Time.time - start));
		// The hero never fights, so every listed enemy is still present, and checkWin is already
		// set.
		Assert.Equal(waves.Sum(w => w.listid.Split(',').Length), SpawnController.listEnemyCurrent.Count);
		Assert.True(GameController.checkWin);
		var home = Play.Find("Statue").GetComponent<HomeController>();
		Assert.True(Until(() => home.healthHome < home.healthMax, 90));
		// Enemies strike the statue from its right side.
		Assert.All(Enemies, e => Assert.True(X(e) > X(home)));
		Play.Click("BtnSoldier(Clone)");                          // a knight comes out beside the statue they strike
		HealthSoldier knight = SpawnController.listSoldierCurrent[0].GetComponent<HealthSoldier>();
		Assert.True(Until(() => knight._health < knight._healthMax, 5));
		Play.Release();
	}

	[Fact]
	public void GoldGemsAndMedalsArePickedUpByWalkingOverThem()
	{
		var left = new List<string> { "Coin", "Gem", "Medal" };
		Func<bool> dropped = () =>
		{
			// A dead hero would stall the wait, so any offered ankh is used at once. Nine are set
			// up.
			if (Play.Find("UseAnkh") != null) Play.Click("UseAnkh");   // a fallen hero comes back
			return left.Any(d => Play.Find(d + "(Clone)") != null);
		};
		// Each kind is removed from left when picked up. Up to three battles with different seeds
		// give every kind a chance to drop.
		for (int run = 0; run < 3 && left.Count > 0; run++)       // drops come by chance: a few battles at most
		{
			// Level 30 with towers 2 and 3 and the hero's skills 1–3 at level 5. The seed run
			// replaces Battle's own seed.
			Battle(30, more: () =>
			{
				SaveVariable.arrDefenseLevel[2] = SaveVariable.arrDefenseLevel[3] = 5;
				SaveVariable.arrSkillLevel[1] = SaveVariable.arrSkillLevel[2] = SaveVariable.arrSkillLevel[3] = 5;
				SaveVariable._ankh = 9;
				UnityEngine.Random.InitState(run);
			});
			while (left.Count > 0 && Until(dropped, 120))
			{
				string drop = left.First(d => Play.Find(d + "(Clone)") != null);
				Transform t = Play.Find(drop + "(Clone)").transform;
				int gold = SaveVariable._GoldInMap, gems = SaveVariable._GemInMap, medals = AudioController.Played.Count(p => p == "PickUpMedal");
				Play.Touch(t.position.x > X(Hero) ? "right" : "left");
				// Walks toward the drop for at most 3 s. reached needs the hero within 0.5 of it
				// and the object still existing.
				bool reached = Until(() => t == null || Mathf.Abs(X(Hero) - t.position.x) < 0.5f, 3) && t != null;
				Play.Release();
				// The kind stays in left, so the loop waits for its next drop.
				if (!reached) continue;                           // it faded before the hero came
				Play.Wait(1.1f);
				// Gold in the map grows and stays a multiple of level + 4: 34 at level 30.
				if (drop == "Coin") Assert.True(SaveVariable._GoldInMap > gold && SaveVariable._GoldInMap % (SaveVariable._levelSelected + 4) == 0);
				if (drop == "Gem") Assert.True(SaveVariable._GemInMap > gems);
				// A medal plays PickUpMedal and its object is gone after the wait.
				if (drop == "Medal") Assert.True(AudioController.Played.Count(p => p == "PickUpMedal") > medals && t == null);   // flown to the energy bar
				left.Remove(drop);
			}
		}
		// Every kind was picked up in one of the runs.
		Assert.Empty(left);
	}

	[Fact]
	public void TowersShootEnemiesInRangeAndTheStatueFallsWhenBroken()
	{
		// Level 1 with towers 2 and 3 at level 1.
		Battle(1, more: () => { SaveVariable.arrDefenseLevel[2] = 1; SaveVariable.arrDefenseLevel[3] = 1; });
		Play.Touch("left");                                       // the hero keeps moving: he never strikes
		var (hits, _) = Watch(1800);
		// Each tower's hit is the first comma-separated value of its level-1 attack.
		var damage = new[] { 2, 3 }.Select(id => float.Parse(ReadDataController.ds.GetDefenseLevel("Select * From defense_level Where defenseid = ? and level = 1", id)[0].attack.Split(',')[0])).ToArray();
		// Every recorded hit equals one of the two values, and both occur.
		Assert.All(hits, h => Assert.Contains(h, damage));
		Assert.True(damage.All(d => hits.Contains(d)));          // both towers hit
		Assert.True(Until(() => GameController.isWin, 90));      // the towers alone clear the level
		Play.Release();

		// At level 46 no tower is set up, so the statue takes the hits and breaks.
		Battle(46);
		Assert.False(Shows("TwinTower") || Shows("ArrowTower"));  // no tower level: no towers
		var home = Play.Find("Statue").GetComponent<HomeController>();
		Play.Touch("left");
		Assert.True(Until(() => home.healthHome < home.healthMax * 0.7f, 90));
		// Below 70% of its life the statue shows one of its two damaged sprites.
		Assert.True(Shows("Statue [diaoxiang_2]") || Shows("Statue [diaoxiang_3]"));
		Assert.True(Until(() => Time.timeScale == 0, 90));
		// A broken statue ends the battle as a defeat: time stops, the hero is dead, and the lose
		// animation and the ankh offer show.
		Assert.True(home.healthHome <= 0 && PlayerController.isDie);
		Assert.True(Shows("Hero [lose") && Shows("UseAnkh"));
	}

	[Fact]
	public void CheeseFillsLifeShieldAddsEnergyAndWithoutThemTheItemOfferOpens()
	{
		// One cheese and one shield to spend; the second use of Cheese finds none.
		Battle(46, more: () => { SaveVariable._phomai = 1; SaveVariable._shield = 1; });
		PlayerController hero = Hero;
		Walk("right", 6);
		// Walking into level 46 until the hero is below 60% life gives the cheese something to
		// restore.
		Assert.True(Until(() => hero.PlayerHealth < hero.PlayerHealthMax * 0.6f));
		Play.Click("Cheese");
		Assert.Equal(hero.PlayerHealthMax, hero.PlayerHealth);
		Assert.True(Shows("Cheese: Cheese") && Shows("Count: 0"));
		int energy = UIController.curentEnergy;
		Play.Click("Shield");
		// Shield adds 25 energy up to the first cap. For example, 50 with a cap of 60 gives 60.
		Assert.Equal(Math.Min(energy + 25, UIController.arrMaxEnergy[0]), UIController.curentEnergy);
		Play.Wait(3.2f);
		Play.Click("Cheese");
		// With no cheese left, the press pauses time and opens the item offer. Closing it resumes
		// at 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("Name: Chease"));
		Play.Click("CloseItem");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseStopsTimeAndResumesRestartsExitsOrSwitchesSound()
	{
		Battle(soldiers: new[] { 1 });
		Play.Wait(3);
		Play.Click("Pause");
		Assert.Equal(0, Time.timeScale);
		float t = Time.time;
		Play.Wait(1);
		// While paused, Time.time does not advance.
		Assert.Equal(t, Time.time);
		Play.Click("Sound");
		// Sound off shows the off sprite, clears the saved flag and mutes the volume. On restores
		// the volume to 1.
		Assert.True(Shows("Sound [shezhi_laba_off]") && !SaveVariable._isAudio && AudioController.Instance.Volume == 0);
		Play.Click("Sound");
		Assert.True(SaveVariable._isAudio && AudioController.Instance.Volume == 1);
		Play.Click("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shows("PauseDialog"));
		Play.Click("Pause");
		Play.Click("Restart");
		// Restart reloads the battle scene with energy back at 0.
		Play.Wait(0.1f);
		Assert.Equal("GamePlay", EngineHost.SceneName);
		Assert.Equal(0, UIController.curentEnergy);
		Play.Click("Pause");
		Play.Click("Exit");
		Assert.Equal("SelectHeroes", EngineHost.SceneName);
		// Exit goes to the menu and resets the time scale, which the pause had set to 0.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WinPaysTheAwardAndUnlocksTheNextLevel()
	{
		Battle(1);
		int coin = SaveVariable._coin;
		// Level 1 is won with no input. Victory shows only after about 5 s.
		Assert.True(Until(() => GameController.isWin, 120));
		Assert.False(Shows("Victory"));
		Play.Wait(5.1f);
		int award = ReadDataController.listPlot[0].award_gold;
		Assert.True(Shows("Award: " + award));
		// The payout is award_gold plus the gold picked up in the map.
		Assert.Equal(coin + award + SaveVariable._GoldInMap, SaveVariable._coin);
		Play.Click("Continue");
		Assert.Equal("SelectHeroes", EngineHost.SceneName);
		// Winning the highest reached level moves the reached level to 2.
		Assert.Equal(2, SaveVariable._currentLevelMap);

		// With level 4 already reached, level 1 is a replay: it shows max_gool as the award and
		// leaves the reached level at 4.
		Battle(1, more: () => SaveVariable._currentLevelMap = 4);      // a replay pays less and unlocks nothing
		Assert.True(Until(() => Shows("Victory"), 120));
		Assert.True(Shows("Award: " + ReadDataController.listPlot[0].max_gool));
		Play.Click("Continue");
		Assert.Equal(4, SaveVariable._currentLevelMap);
	}

	[Fact]
	public void DefeatOffersRevivalThenTheStoreThenGameOver()
	{
		// One ankh, so the first death can be revived and the second cannot.
		Battle(46, more: () => SaveVariable._ankh = 1);
		PlayerController hero = Hero;
		Walk("right", 6);
		// At death time stops and the revival dialog shows the hero's die animation with one ankh.
		Assert.True(Until(() => Time.timeScale == 0));
		Assert.True(Shows("Hero [die") && Shows("Ankhs: 1"));
		Play.Click("UseAnkh");
		Play.Wait(0.6f);
		// 0.6 s after the ankh the hero is back at full life and the dialog is gone.
		Assert.Equal(hero.PlayerHealthMax, hero.PlayerHealth);
		Assert.False(PlayerController.isDie || Shows("RevivalDialog"));
		Assert.True(Until(() => Time.timeScale == 0));
		// With no ankh left, the button opens the ankh item offer instead.
		Play.Click("UseAnkh");                                    // none left: the ankh offer
		Assert.True(Shows("Name: Ankh"));
		Play.Click("CloseItem");
		Play.Click("CloseRevival");
		// Closing the revival dialog shows the ankh package offer.
		Assert.True(Shows("Ankh package"));
		int failures = SaveVariable._TotalFailure;
		Play.Click("CloseOffer");
		Assert.True(Shows("Gold: " + SaveVariable._GoldInMap) && Shows("Gems: " + SaveVariable._GemInMap));
		// Closing the package offer shows the game-over totals and counts one more failure.
		Assert.Equal(failures + 1, SaveVariable._TotalFailure);
		Play.Click("Accept");
		Assert.Equal("SelectHeroes", EngineHost.SceneName);
	}

	[Fact]
	public void BattleTutorialHintsMoveOnAsTheStepsHappen()
	{
		// The tutorial battle, with skill 100 for the hint that asks for a skill.
		Battle(17, skills: new[] { 100 }, tut: true);
		Assert.True(Shows("Hint1"));
		Play.Release();
		// Two releases skip from Hint1 straight to Hint3 without ever showing Hint2.
		Play.Release();
		Assert.True(Shows("Hint3") && !Shows("Hint2"));
		Assert.True(Until(() => Shows("Hint4")));                 // an enemy comes into view
		Walk("right", 2);
		Assert.True(Until(() => Shows("Hint5")));                 // the hero is hurt
		Walk("left", 0.2f);
		Assert.True(Shows("Hint6"));
		Play.Click("BtnSkill(Clone)");
		// Using the skill ends the hints.
		Assert.False(Shows("Hint"));

		// Without the tutorial flag no hint shows.
		Battle(17);
		Assert.False(Shows("Hint"));
	}

	[Fact]
	public void DragonFireShowsFromItsEventToTheEndOfItsAnimation()
	{
		Battle();
		Assert.False(Shows("Fire"));
		Play.Wait(0.9f);
		// 0.9 s in, the dragon plays its fire animation and the fire shows. 2.1 s in, it runs and
		// the fire is gone.
		Assert.True(Shows("Dragon [tho ra lua") && Shows("Fire [huoyan]"));
		Play.Wait(1.2f);
		Assert.True(Shows("Dragon [run") && !Shows("Fire"));

		Battle();
		GameObject dragon = Play.Find("Dragon");
		// Deactivating and reactivating the dragon before its fire must not stop the fire or leave
		// it showing.
		dragon.SetActive(false);                                  // hidden and shown again before its fire
		dragon.SetActive(true);
		Play.Wait(0.9f);
		Assert.True(Shows("Fire [huoyan]"));
		Play.Wait(1.2f);
		Assert.True(Shows("Dragon [run") && !Shows("Fire"));
	}

	// ---- The rules the battle rests on ----

	[Fact]
	public void HeroLifeArmourReboundAndRegenerationCap()
	{
		// Skill 101 for the armour button, and skill 15 at level 1 for the passive read below.
		Battle(17, skills: new[] { 101 }, more: () => SaveVariable.arrSkillLevel[15] = 1);
		PlayerController hero = Hero;
		skills_level passive = GameController._skillPasssiveZeus, armour = GameController._skillArmor;
		// One tick heals 5% of max, raised by improve_per percent. A max of 1000 with 20% gives 50
		// * 1.2 = 60.
		float max = hero.PlayerHealthMax, tick = max * 5 / 100 * (1 + passive.improve_per / 100f);
		hero.PlayerHealth = max / 2;
		Play.Wait(2);                                             // one regeneration tick
		Assert.Equal(max / 2 + tick, hero.PlayerHealth, 3);
		// One point short of max, a tick tops out at max.
		hero.PlayerHealth = max - 1;
		Play.Wait(2);
		Assert.Equal(max, hero.PlayerHealth);                     // never past the maximum
		Walk("right", 7);
		Assert.True(Until(() => Ahead(4).Count > 0));
		HealthEnemy enemy = Ahead(4)[0];
		float life = hero.PlayerHealth, enemyLife = enemy._health;
		hero.DamagePlayer(50, enemy.gameObject);
		Assert.Equal(life - 50, hero.PlayerHealth);
		// A hit from an enemy costs the hero the full 50 and returns rebound_hurt_per percent of
		// it to the enemy: 10% sends 5 back.
		Assert.Equal(enemyLife - 50f * passive.rebound_hurt_per / 100, enemy._health);
		Play.Click("BtnSkill(Clone)");
		Assert.True(Until(() => Shows("Armor"), 2));
		life = hero.PlayerHealth;
		hero.DamagePlayer(50, null);
		// A null source gives no rebound. The armour takes reduce_hurt off, so 50 with 20 off
		// costs 30.
		Assert.Equal(life - (50 - armour.reduce_hurt), hero.PlayerHealth);   // a flat amount off each hit
	}

	[Fact]
	public void EnergyCapsAtItsLevelAndEachUpgradeCostsThePreviousCap()
	{
		// Saved level 2 in slot 4 starts the energy level at 1, so the first cap is
		// arrMaxEnergy[1] and regeneration runs faster.
		Battle(1, more: () => SaveVariable.arrDefenseLevel[4] = 2);
		Assert.Equal(UIController.arrMaxEnergy[1], UIController.arrMaxEnergy[UIController.curentLevelEnergy]);
		float start = Time.time;
		Assert.True(Until(() => UIController.curentEnergy == 20));
		// 20 points at 1.5 per second take about 13.3 s. The bounds allow 12.8–15 s, ruling out
		// one point per second.
		Assert.InRange(Time.time - start, 20 / 1.5f - 0.5f, 20 * 0.75f);   // a point each 1 / 1.5 s at saved level 2, not each 1 s
		// Each cap holds for 3 s with no overflow. Upgrading leaves cap minus the previous cap
		// plus one: caps 60 and 90 leave 31.
		for (int level = 1; level < 3; level++)
		{
			int cap = UIController.arrMaxEnergy[level];
			Assert.True(Until(() => UIController.curentEnergy == cap, 120));
			Play.Wait(3);
			Assert.Equal(cap, UIController.curentEnergy);
			Play.Click("Upgrade");
			Assert.Equal(cap - UIController.arrMaxEnergy[level - 1] + 1, UIController.curentEnergy);
			Assert.Equal(level + 1, UIController.curentLevelEnergy);
		}
		Assert.True(Until(() => UIController.curentEnergy == UIController.arrMaxEnergy[3], 120));
		// At the top level the upgrade button is gone.
		Assert.Null(Play.Find("Upgrade"));                        // the last level has no upgrade
	}

	[Fact]
	public void HitsKnockBackAndCritByChance()
	{
		// Level 25 with hero 3, whose skill 17 is set to level 5.
		Battle(25, 3, more: () => SaveVariable.arrSkillLevel[17] = 5);
		int range = GameController._RangeAttack.skills_damage, melee = GameController._MeleeAttack.skills_damage;
		Walk("right", 7);
		var (hits, knocks) = Watch(2400);
		// Every hit is a plain ranged or melee hit or a double one.
		Assert.All(hits, h => Assert.Contains(h, new float[] { range, melee, range * 2, melee * 2 }));
		Assert.Contains(hits, h => h == range || h == melee);
		Assert.Contains(hits, h => h == range * 2 || h == melee * 2);   // the passive's double hits
		// Knocks need melee hits and miss at least one. Ten melee hits allow 1–9 knocks.
		Assert.InRange(knocks, 1, hits.Count(h => h == melee || h == melee * 2) - 1);   // some melee hits, not all

		foreach (int soldier in new[] { 1, 4 })                 // a knight strikes, a water elemental throws
		{
			// The knight (1) and soldier 4 each fight alone at level 5 on level 8.
			Battle(8, soldiers: new[] { soldier }, more: () => SaveVariable.arrSoldierLevel[soldier] = 5);
			Play.Touch("left");                                   // the hero keeps moving: he never strikes
			Assert.True(Until(() => UIController.curentEnergy >= ReadDataController.listSolliderModel[soldier - 1].call_charges));
			Play.Wait(0.1f);
			Play.Click("BtnSoldier(Clone)");
			(hits, knocks) = Watch(1800);
			// Knocks must happen, but in at most half the hits.
			Assert.InRange(knocks, 1, hits.Count / 2);             // by its chance, not at every hit
		}
	}

	[Fact]
	public void TheLevelIsWonOnlyOnceItsLastEnemyIsOutAndKilled()
	{
		Battle(1, skills: new[] { 102 });
		var waves = ReadDataController.ds.GetSpawn("Select * From plot_invasion Where plotid = ?", 1);
		float start = Time.time;
		Play.Touch("right");                                      // meet the first wave and strike it with lightning
		// Waits until every enemy of the first wave stands within 3 ahead.
		Assert.True(Until(() => Ahead(3).Count == waves[0].listid.Split(',').Length));
		Play.Release();
		Play.Click("BtnSkill(Clone)");
		Assert.True(Until(() => Enemies.Count == 0, 2));
		// The lightning clears the first wave before the last wave's time.
		Assert.True(Time.time - start < waves.Max(w => w.time));  // the first wave is down before the last comes
		// Later waves are still due, so neither win flag may be set yet.
		Assert.False(GameController.checkWin || GameController.isWin);
		Assert.True(Until(() => GameController.isWin, 90));
		Assert.Empty(Enemies);

		foreach (int level in new[] { 3, 4 })                    // from level 3: the rating prompt, then ads
		{
			// Levels 3 and 4 with both towers, so the towers win them.
			Battle(level, more: () => { SaveVariable.arrDefenseLevel[2] = 1; SaveVariable.arrDefenseLevel[3] = 1; });
			int ads = AdsController.Calls.Count;
			Assert.True(Until(() => Shows("Victory"), 120));
			// ShowFull is counted only among calls since this battle. It is expected on level 4,
			// not on level 3 (level % 3 == 0).
			Assert.Equal(level % 3 != 0, AdsController.Calls.Skip(ads).Contains("ShowFull"));
		}
	}

	[Fact]
	public void EnemiesTargetSoldiersTheHeroOrTheStatueShootHealBuffAndCast()
	{
		Battle(12, soldiers: new[] { 1 });
		Assert.True(Until(() => UIController.curentEnergy >= 10));
		Play.Click("BtnSoldier(Clone)");
		HealthSoldier knight = SpawnController.listSoldierCurrent[0].GetComponent<HealthSoldier>();
		PlayerController hero = Hero;
		int heals = AudioController.Played.Count(p => p == "HoiMau");
		// The knight, ahead of the hero, is hit while the hero keeps full life.
		Assert.True(Until(() => knight._health < knight._healthMax));
		Assert.Equal(hero.PlayerHealthMax, hero.PlayerHealth);   // the soldier ahead is hit, not the hero behind
		// An enemy whose InscreaseDamageBuff is not 1 counts as a buffer.
		Func<MeleeEnemy, bool> buffer = e => e.InscreaseDamageBuff != 1;
		// Waits for a non-buffer enemy with boosted damage while the buff icon shows.
		Assert.True(Until(() => Enemies.Any(e => !buffer(e.GetComponent<MeleeEnemy>()) && e.GetComponent<MeleeEnemy>().increaseDamage > 1) && Shows("BuffIcon [buff]"), 90));
		// Each buffer takes damage equal to its own life.
		foreach (var e in Enemies.Where(e => buffer(e.GetComponent<MeleeEnemy>()))) e.DamageEnemy(e._health, false);
		Play.Wait(0.1f);                                          // the buffers fall: their bonus ends
		Assert.All(Enemies, e => Assert.Equal(1, e.GetComponent<MeleeEnemy>().increaseDamage));
		// The heal sound count rises and the heal effect shows.
		Assert.True(Until(() => AudioController.Played.Count(p => p == "HoiMau") > heals && Shows("HealEffect"), 90));
		Assert.True(Until(() => Play.Find("Bullet3(Clone)") != null || Play.Find("Bullet6(Clone)") != null, 90));

		Battle(46);
		Walk("left", 3);
		// At level 46 enemies cast an earthquake or raise a fence within two minutes.
		Assert.True(Until(() => Play.Find("Earthquake(Clone)") != null || Play.Find("Fence(Clone)") != null, 120));
	}
}
