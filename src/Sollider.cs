using UnityEngine;

/// <summary>
/// Base soldier stats read from data tables by soldier type.
/// </summary>
public class Sollider : MonoBehaviour {
	protected float _speed;
	protected float _range;
	protected float _damage;

	public virtual float GetSpeed(int type){
		_speed = ReadDataController.listSolliderModel [type].movement_speed;
		return _speed;
	}

	public virtual float GetDamage(int type){
		// Attack uses the saved level for the type as an index into that type's level table.
		_damage = ReadDataController.listSolliderLevel [type][SaveVariable.arrSoldierLevel[type]].attack;
		return _damage;
	}

	public virtual float GetRange(int type){
		// Distance data is in hundredths: 250 gives a range of 2.5 units.
		_range = ReadDataController.listSolliderModel [type].distance_distance/100f;
		return _range;
	}
}
