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
		// Attack is the row of the soldier's own saved level (saved by id, type + 1; level 1 is row 0).
		_damage = ReadDataController.listSolliderLevel [type][SaveVariable.arrSoldierLevel[type + 1] - 1].attack;
		return _damage;
	}

	public virtual float GetRange(int type){
		// Distance data is in hundredths: 250 gives a range of 2.5 units.
		_range = ReadDataController.listSolliderModel [type].distance_distance/100f;
		return _range;
	}
}
