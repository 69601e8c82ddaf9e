using UnityEngine;

/// <summary>
/// Base enemy stats read from the data table by enemy type (typeEnemy = id - 1).
/// </summary>
public class Enemy : MonoBehaviour {
	protected float _speed;
	protected float _range;
	protected float _damage;

	public virtual float GetSpeed(int type){
		_speed = ReadDataController.listEnemyModel [type].movement_speed;
		return _speed;
	}

	public virtual float GetDamage(int type){
		_damage = ReadDataController.listEnemyModel [type].attack;
		return _damage;
	}

	public virtual float GetRange(int type, bool isSkill){
		// Distance data is in hundredths; while a skill is ready the skill's distance is used.
		if (isSkill) {
			_range = ReadDataController.listEnemyModel [type].skill_distance/100f;
		} else {
			_range = ReadDataController.listEnemyModel [type].distance_distance/100f;
		}
		return _range;
	}

	public virtual float GetSkillCD(int type){
		return ReadDataController.listEnemyModel [type].skill_cd;
	}

	public virtual float GetSkillDamage(int type){
		return ReadDataController.listEnemyModel [type].skill_damage;
	}

	public virtual float GetPercentGold(int type){
		return ReadDataController.listEnemyModel [type].percent_gold;
	}

	public virtual float GetPercentProp(int type){
		return ReadDataController.listEnemyModel [type].percent_prop;
	}
}
