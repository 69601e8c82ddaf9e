using UnityEngine;

/// <summary>
/// The battle's state and the hero's skill rows. Awake starts each battle afresh and must run
/// before the hero's Awake, which reads the passives.
/// </summary>
public class GameController : MonoBehaviour {
	public static bool isWin;
	public static bool isGameOver;
	public static bool checkWin;
	public static float GameTimeScale = 1;
	public static float _healthPlayer;

	// Each is the skills_level row at the saved level of its skill, null while that level is 0.
	public static skills_level _MeleeAttack, _RangeAttack;
	public static skills_level _skill1Zeus, _skill1Yur, _skill1Bing, _skill2Yur, _skill2Bing;
	public static skills_level _skillBulide, _skillLighting, _skillSummon, _skillArmor;
	public static skills_level _skillPasssiveZeus, _skillPasssiveYur, _skillPasssiveBing;

	void Awake () {
		isWin = false;
		isGameOver = false;
		checkWin = false;
		GameTimeScale = 1;
		// Hero n's melee, range and life skills are ids 3n - 2, 3n - 1 and 3n.
		int first = SaveVariable.indexHeroSelect * 3 - 2;
		_MeleeAttack = GetSkill (first);
		_RangeAttack = GetSkill (first + 1);
		_healthPlayer = GetSkill (first + 2).life;
		_skillPasssiveZeus = GetSkill (15);
		_skillPasssiveYur = GetSkill (16);
		_skillPasssiveBing = GetSkill (17);
		_skill1Zeus = GetSkill (100);
		_skillArmor = GetSkill (101);
		_skillLighting = GetSkill (102);
		_skillSummon = GetSkill (103);
		_skill1Bing = GetSkill (106);
		_skill2Yur = GetSkill (107);
		_skill1Yur = GetSkill (108);
		_skill2Bing = GetSkill (109);
		_skillBulide = GetSkill (110);
	}

	/// <summary>
	/// The skills_level row of the skill at its saved level, or null while that level is 0.
	/// </summary>
	public static skills_level GetSkill (int id) {
		if (SaveVariable.arrSkillLevel[id] == 0) {
			return null;
		}
		return ReadDataController.ds.GetSkillLevel ("Select * From skills_level Where skillsid = ? and level = ?", id, SaveVariable.arrSkillLevel[id])[0];
	}
}
