using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// The player's progress. SaveGame writes every field to PlayerPrefs under the field's own name;
/// LoadGame (called once per run by the start) sets the first-run values, then reads back what was
/// saved. The chosen soldiers and skills are saved by id and rebuilt from the data.
/// </summary>
public static class SaveVariable {
	// Money; the two "InMap" ones are what the current battle has picked up.
	public static int _coin;
	public static int _diamon;
	public static int _ankh;
	public static int _phomai;
	public static int _shield;
	public static int _GoldInMap;
	public static int _GemInMap;

	// Levels. The arrays are indexed by skill, soldier and defence id; 0 means locked.
	public static int _currentLevelMap;
	public static int _levelSelected;
	public static int[] arrSkillLevel;
	public static int[] arrSoldierLevel;
	public static int[] arrDefenseLevel;

	// Heroes, 1 to 3.
	public static int indexHeroSelect;
	public static bool isUnlockYuu;
	public static bool isUnlockBing;

	// The chosen team: soldiers (kept by id in _idArrFriendlyModelSelected), skills of each hero, and
	// arrSkillSelected, the current battle's hero list.
	public static List<friendly_model> arrFriendlyModelSelected;
	public static List<int> _idArrFriendlyModelSelected;
	public static List<skills_model> arrSkillSelected;
	public static List<skills_model> arrSkill1Selected;
	public static List<skills_model> arrSkill2Selected;
	public static List<skills_model> arrSkill3Selected;

	// Missions: one claimed flag a mission, and the counters they measure.
	public static bool[] arrMission;
	public static bool[] arrMissionDaily;
	public static int _TotalAllyCalled;
	public static int _TotalLightingCalled;
	public static int _TotalSkeletonKilled;
	public static int _TotalFailure;
	public static int _TotalSpent;
	public static int _TotalSwordCalled;
	public static int _TotalSniperCalled;
	public static int _TotalPriestCalled;
	public static int _TotalCavalryCalled;
	public static int _TotalEflCalled;
	public static int _TotalArmorUsed;
	public static int _TotalSummonAllyCalled;
	public static int _TotalSummonTankCalled;
	public static int _TotalRevialUsed;
	public static int _guide;
	public static int _firstPurchase;
	public static int _TotalAllyCalledDaily;
	public static int _TotalSkillCalledDaily;
	public static int _TotalEnemyKilledDaily;
	public static int _TotalFailureDaily;
	public static int _TotalSpentDaily;

	// Daily reward: the day of the year last claimed and the next reward's index.
	public static int dayNow;
	public static int dayIndex;
	public static bool _isGoldChest;
	public static bool _isDiamondChest;

	public static bool _isTut;
	public static bool _isCompleteTut;
	public static bool _isAudio;
	public static bool _isRate;
	public static int indexNewHero;

	static FieldInfo[] fields = typeof(SaveVariable).GetFields(BindingFlags.Public | BindingFlags.Static);

	static SaveVariable () {
		FirstRun ();
	}

	/// <summary>
	/// Every number 0 and every flag off, except these.
	/// </summary>
	static void FirstRun () {
		foreach (FieldInfo f in fields) {
			if (f.FieldType.IsValueType)
				f.SetValue (null, Activator.CreateInstance (f.FieldType));
		}
		_coin = 1000;
		_diamon = 10;
		_currentLevelMap = 1;
		_levelSelected = 1;
		indexHeroSelect = 1;
		_isGoldChest = true;
		_isDiamondChest = true;
		_isTut = true;
		_isAudio = true;
		// Skill ids go up to 110, soldier ids to 10, defence ids to 4.
		arrSkillLevel = new int[111];
		arrSoldierLevel = new int[11];
		arrDefenseLevel = new int[5];
		arrMission = new bool[ReadDataController.listTaskModel.Count];
		arrMissionDaily = new bool[ReadDataController.listTaskModel2.Count];
		arrFriendlyModelSelected = new List<friendly_model> ();
		_idArrFriendlyModelSelected = new List<int> ();
		arrSkillSelected = new List<skills_model> ();
		arrSkill1Selected = new List<skills_model> ();
		arrSkill2Selected = new List<skills_model> ();
		arrSkill3Selected = new List<skills_model> ();
	}

	public static void SaveGame () {
		_idArrFriendlyModelSelected = arrFriendlyModelSelected.Select (s => s.id).ToList ();
		foreach (FieldInfo f in fields) {
			object v = f.GetValue (null);
			if (v is int)
				PlayerPrefs.SetInt (f.Name, (int)v);
			else if (v is bool)
				PlayerPrefs.SetInt (f.Name, (bool)v ? 1 : 0);
			else if (v is IEnumerable<int>)
				PlayerPrefs.SetString (f.Name, string.Join (",", (IEnumerable<int>)v));
			else if (v is bool[])
				PlayerPrefs.SetString (f.Name, string.Join (",", ((bool[])v).Select (b => b ? 1 : 0)));
			else if (v is List<skills_model>)
				PlayerPrefs.SetString (f.Name, string.Join (",", ((List<skills_model>)v).Select (s => s.id)));
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Needs the data loaded first (ReadDataController): mission counts, soldiers and skills.
	/// </summary>
	public static void LoadGame () {
		FirstRun ();
		foreach (FieldInfo f in fields) {
			if (!PlayerPrefs.HasKey (f.Name))
				continue;
			object v = f.GetValue (null);
			if (v is int) {
				f.SetValue (null, PlayerPrefs.GetInt (f.Name));
			} else if (v is bool) {
				f.SetValue (null, PlayerPrefs.GetInt (f.Name) == 1);
			} else if (!(v is List<friendly_model>)) {
				int[] saved = PlayerPrefs.GetString (f.Name).Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray ();
				if (v is List<int>)
					((List<int>)v).AddRange (saved);
				else if (v is int[])
					Array.Copy (saved, (int[])v, Math.Min (saved.Length, ((int[])v).Length));
				else if (v is bool[])
					for (int i = 0; i < saved.Length && i < ((bool[])v).Length; i++)
						((bool[])v)[i] = saved[i] == 1;
				else if (v is List<skills_model>)
					foreach (int id in saved)
						((List<skills_model>)v).AddRange (ReadDataController.ds.GetSkillModel ("Select * From skills_model Where id = ?", id));
			}
		}
		arrFriendlyModelSelected = _idArrFriendlyModelSelected.Select (id => ReadDataController.listSolliderModel[id - 1]).ToList ();
	}

	/// <summary>
	/// A new day: the daily missions start again.
	/// </summary>
	public static void ResetDailyReward () {
		_TotalAllyCalledDaily = 0;
		_TotalSkillCalledDaily = 0;
		_TotalEnemyKilledDaily = 0;
		_TotalFailureDaily = 0;
		_TotalSpentDaily = 0;
		Array.Clear (arrMissionDaily, 0, arrMissionDaily.Length);
	}
}
