using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Brings the level's waves out at the right end of the path and places the soldiers, the free
/// summons and the tank. The lists hold what is on the field, emptied for each battle.
/// </summary>
public class SpawnController : MonoBehaviour {
	public static List<GameObject> listEnemyCurrent = new List<GameObject>();
	public static List<GameObject> listSoldierCurrent = new List<GameObject>();
	// One flag a soldier type: set while a soldier that may be called once at a time is alive.
	public static bool[] arrCnum;

	public GameObject[] arrSoldiers;			// one prefab a soldier type
	public GameObject[] arrEnemies;				// one prefab an enemy type (typeEnemy)
	public GameObject _tank;
	public Transform posSoldier;

	private Vector3[] _pathHero;
	private Vector3[] _pathEnemy;
	private int _enemyLeft;

	void Awake () {
		listEnemyCurrent = new List<GameObject>();
		listSoldierCurrent = new List<GameObject>();
		arrCnum = new bool[ReadDataController.listSolliderModel.Count];
	}

	void Start () {
		_pathHero = GameObject.FindGameObjectWithTag ("Path").GetComponent<Paths> ().arrPathsHero;
		// Enemies walk the hero's path from right to left.
		_pathEnemy = (Vector3[])_pathHero.Clone ();
		System.Array.Reverse (_pathEnemy);
		List<plot_invasion> listWave = ReadDataController.ds.GetSpawn ("Select * From plot_invasion Where plotid = ?", SaveVariable._levelSelected);
		for (int i = 0; i < listWave.Count; i++) {
			_enemyLeft += listWave[i].listid.Split (',').Length;
			StartCoroutine (Wave (listWave[i]));
		}
	}

	/// <summary>
	/// A wave starts at its time from the battle's start; its enemies come one a second.
	/// </summary>
	IEnumerator Wave (plot_invasion wave) {
		yield return new WaitForSeconds (wave.time);
		string[] ids = wave.listid.Split (',');
		for (int i = 0; i < ids.Length; i++) {
			if (i > 0) {
				yield return new WaitForSeconds (1f);
			}
			SpawnEnemy (int.Parse (ids[i]) - 1);
		}
	}

	void SpawnEnemy (int type) {
		GameObject enemy = (GameObject)Instantiate (arrEnemies[type], _pathEnemy[0], arrEnemies[type].transform.rotation);
		enemy.GetComponent<MeleeEnemy> ().typeEnemy = type;
		enemy.GetComponent<MeleeEnemy> ().PathsMove = _pathEnemy;
		enemy.GetComponent<HealthEnemy> ()._healthMax = ReadDataController.listEnemyModel[type].life;
		listEnemyCurrent.Add (enemy);
		// The level can be won once its last enemy is out.
		_enemyLeft--;
		if (_enemyLeft == 0) {
			GameController.checkWin = true;
		}
	}

	/// <summary>
	/// The click of a soldier button: a ready button pays the soldier's energy and calls it.
	/// </summary>
	public void SpawnSoldier (tk2dUIItem item) {
		BtnSoldiers btn = item.GetComponent<BtnSoldiers> ();
		friendly_model model = ReadDataController.listSolliderModel[btn._type];
		if (btn.isActive && !btn.isCoudown && !(model.allow_cnum == 1 && arrCnum[btn._type])) {
			UIController.curentEnergy -= model.call_charges;
			btn.CoutDown ();
			SpawnSoldierType (btn._type, posSoldier.position);
			if (model.allow_cnum == 1) {
				arrCnum[btn._type] = true;
			}
			SaveVariable._TotalAllyCalled++;
			SaveVariable._TotalAllyCalledDaily++;
			switch (btn._type) {
			case 0:
				SaveVariable._TotalSwordCalled++;
				break;
			case 1:
				SaveVariable._TotalSniperCalled++;
				break;
			case 4:
				SaveVariable._TotalPriestCalled++;
				break;
			case 7:
				SaveVariable._TotalEflCalled++;
				break;
			case 8:
				SaveVariable._TotalCavalryCalled++;
				break;
			}
		}
	}

	/// <summary>
	/// The summon gate's free soldier: the chosen team's soldier at index.
	/// </summary>
	public void SpawnSoldierCurrent (int index, Vector3 position) {
		SpawnSoldierType (SaveVariable.arrFriendlyModelSelected[index].id - 1, position);
	}

	// The soldier gets the life of its saved level; the buffing soldier (type 4) its buff factor.
	void SpawnSoldierType (int type, Vector3 position) {
		friendly_level level = ReadDataController.listSolliderLevel[type][SaveVariable.arrSoldierLevel[type + 1] - 1];
		GameObject soldier = (GameObject)Instantiate (arrSoldiers[type], position, arrSoldiers[type].transform.rotation);
		soldier.GetComponent<MeleeSollider> ().typeSoldier = type;
		soldier.GetComponent<HealthSoldier> ()._health = level.life;
		if (type == 4) {
			soldier.GetComponent<MeleeSollider> ().InscreaseDamageBuff = level.friendly_damage;
		}
		listSoldierCurrent.Add (soldier);
	}

	/// <summary>
	/// The tank drives the hero's path from its left end, with the tank skill's damage.
	/// </summary>
	public void SpawnTank () {
		GameObject tank = (GameObject)Instantiate (_tank, _pathHero[0], _tank.transform.rotation);
		tank.GetComponent<TankController> ().PathsMove = _pathHero;
		tank.GetComponent<TankController> ().damage = GameController.GetSkill (105).skills_damage;
	}

	public void SoldierWin () {
		foreach (GameObject soldier in listSoldierCurrent) {
			if (soldier != null && !soldier.GetComponent<MeleeSollider> ().isDie) {
				soldier.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "win", true);
			}
		}
	}
}
