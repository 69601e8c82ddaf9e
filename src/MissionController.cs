/*
 * Builds the regular and daily mission lists each time the panel is enabled and tears them down
 * when it is disabled. For each task record, CheckType or CheckTypeDaily first loads progress and
 * target into shared fields. The Get method then instantiates a Mission row and copies those
 * fields, the reward and the claim state into it. Rows report claims back by decrementing
 * _countMission or _countDailyMission, which Update shows as badges next to the live coin and
 * diamond totals.
 */
using UnityEngine;

public class MissionController : MonoBehaviour {

	public GameObject[] arrMissionTab;
	public tk2dSprite[] arrBtnTab;
	public Transform _contentTask;
	public tk2dUIScrollableArea scrollTask;
	public tk2dUIScrollableArea scrollTaskDaily;
	public Transform _contentDailyTask;
	public GameObject _mission;
	/// <summary>
	/// _valueReward, _typeReward and the current and total fields are scratch state, overwritten
	/// for each row while the lists are built.
	/// </summary>
	public float _valueReward;
	public float _curentValue;
	public float _curentValueDaily;
	public float _totalvalue;
	public float _totalvalueDaily;
	public int _typeReward;
	public GameObject _labelMission;
	public GameObject _labelDailyMission;
	public tk2dTextMesh txtGold;
	public tk2dTextMesh txtDiamon;
	/// <summary>
	/// Number of completed but unclaimed missions, recounted on enable and lowered by
	/// Mission.RewardMission.
	/// </summary>
	public int _countMission;
	public int _countDailyMission;

	void OnEnable () 
	{
		// Both lists are rebuilt from scratch here because OnDisable destroys every row.
		GetMission ();
		GetMissionDaily ();
	}

	void GetMissionDaily()
	{
		_countDailyMission = 0;
		for (int i = 0; i < ReadDataController.listTaskModel2.Count; i ++)
		{

			// Must run before the row is filled, since it sets _curentValueDaily and
			// _totalvalueDaily, which are read below.
			CheckTypeDaily(i);

			GameObject go = Instantiate (_mission, Vector3.zero, _mission.transform.rotation) as GameObject;
			go.transform.parent = _contentDailyTask;
			// Rows stack downward 1.38 units apart, e.g. row 2 sits at y = -0.67 - 2 * 1.38 =
			// -3.43.
			go.transform.localPosition = new Vector3 (-3.6f, -0.67f - i * 1.38f, 0f);
			// A gold award of -1 means the task pays diamonds instead. _typeReward 1 is coins and
			// 2 is diamonds, matching Mission.RewardMission.
			if (ReadDataController.listTaskModel2 [i].award_gold != -1) 
			{
				_valueReward  = ReadDataController.listTaskModel2[i].award_gold;
				go.GetComponent<Mission> ()._icon.SetSprite ("coin");
				_typeReward = 1;
			} 
			else 
			{
				_valueReward = ReadDataController.listTaskModel2[i].award_diamond;
				go.GetComponent<Mission> ()._icon.SetSprite ("drill");
				_typeReward = 2;
			}
			go.GetComponent<Mission> ()._coinValue.text = _valueReward + "";
			go.GetComponent<Mission> ()._name.text = ReadDataController.listTaskModel2[i].name + "";
			go.GetComponent<Mission> ()._des.text = ReadDataController.listTaskModel2[i].description + "";
			go.GetComponent<Mission> ()._progress.text = _curentValueDaily + "/" + _totalvalueDaily;
			go.GetComponent<Mission> ()._controller = this;
			go.GetComponent<Mission> ()._typeReward = _typeReward;
			go.GetComponent<Mission> ().type = 2;
			// The clip rect's x offset slides the bar: progress 3 of 10 gives x = -0.7, while any
			// ratio above 1 is pinned to a full bar at x = 0.
			if (_curentValueDaily / _totalvalueDaily > 1) 
			{
				go.GetComponent<Mission> ()._progressBar.ClipRect = new Rect(0, 0,1, 1);
			} 
			else
			{
				go.GetComponent<Mission> ()._progressBar.ClipRect = new Rect(-1 + _curentValueDaily / _totalvalueDaily, 0 ,1, 1);
			}

			go.GetComponent<Mission> ().id = i;
			// The claim button and complete marker show only when the target is reached and the
			// reward has not been taken. Only such rows add to the badge count.
			if(_curentValueDaily >= _totalvalueDaily && !SaveVariable.arrMissionDaily[i])
			{
				go.GetComponent<Mission> ()._btnReward.SetActive (true);
				go.GetComponent<Mission> ()._isComplete.SetActive (true);
				_countDailyMission++;
			}
			else
			{
				go.GetComponent<Mission> ()._btnReward.SetActive (false);
				go.GetComponent<Mission> ()._isComplete.SetActive (false);
			}
			// Claimed rows switch to the received state whatever their progress.
			if(SaveVariable.arrMissionDaily [i])
			{
				go.GetComponent<Mission> ().Received ();
			}
		}
		// A fixed scroll length, not derived from the number of rows.
		scrollTaskDaily.ContentLength = 42.2f;
	}

	void GetMission ()
	{
		_countMission = 0;
		for (int i = 0; i < ReadDataController.listTaskModel.Count; i ++)
		{
			
			// Loads _curentValue and _totalvalue for this task before the row reads them.
			CheckType (i);
			
			GameObject go = Instantiate (_mission, Vector3.zero, _mission.transform.rotation) as GameObject;
			go.transform.parent = _contentTask;
			go.transform.localPosition = new Vector3 (-3.6f, -0.67f - i * 1.38f, 0f);
			if (ReadDataController.listTaskModel [i].award_gold != -1) 
			{
				_valueReward  = ReadDataController.listTaskModel[i].award_gold;
				go.GetComponent<Mission> ()._icon.SetSprite ("coin");
				_typeReward = 1;
			} 
			else 
			{
				_valueReward = ReadDataController.listTaskModel[i].award_diamond;
				go.GetComponent<Mission> ()._icon.SetSprite ("drill");
				_typeReward = 2;
			}
			go.GetComponent<Mission> ()._coinValue.text = _valueReward + "";
			go.GetComponent<Mission> ()._name.text = ReadDataController.listTaskModel[i].name + "";
			go.GetComponent<Mission> ()._des.text = ReadDataController.listTaskModel[i].description + "";
			go.GetComponent<Mission> ()._controller = this;
			go.GetComponent<Mission> ()._progress.text = _curentValue + "/" + _totalvalue;
			go.GetComponent<Mission> ()._typeReward = _typeReward;
			go.GetComponent<Mission> ().type = 1;
			if (_curentValue / _totalvalue > 1) 
			{
				go.GetComponent<Mission> ()._progressBar.ClipRect = new Rect(0, 0,1, 1);
			} 
			else
			{
				go.GetComponent<Mission> ()._progressBar.ClipRect = new Rect(-1 + _curentValue / _totalvalue, 0 ,1, 1);
			}

			go.GetComponent<Mission> ().id = i;
			if(_curentValue >= _totalvalue && !SaveVariable.arrMission[i])
			{
				go.GetComponent<Mission> ()._btnReward.SetActive (true);
				go.GetComponent<Mission> ()._isComplete.SetActive (true);
				_countMission++;
			}
			else
			{
				go.GetComponent<Mission> ()._btnReward.SetActive (false);
				go.GetComponent<Mission> ()._isComplete.SetActive (false);
			}
			if(SaveVariable.arrMission [i])
			{
				go.GetComponent<Mission> ().Received ();
			}
		}
		scrollTask.ContentLength = 101.3f;
	}

	/// <summary>
	/// Destroys every instantiated row so the next OnEnable does not stack a second copy of the
	/// lists.
	/// </summary>
	void OnDisable () 
	{
		foreach(Transform child in _contentTask)
		{
			Destroy(child.gameObject);
		}
		foreach(Transform child in _contentDailyTask)
		{
			Destroy(child.gameObject);
		}
	}

	void CheckTypeDaily (int i)
	{
		// A task type with no case leaves _curentValueDaily at whatever the previous task set.
		switch (ReadDataController.listTaskModel2 [i].type) 
		{
		case 1:
			_curentValueDaily = SaveVariable._TotalAllyCalledDaily;
			break;
		case 2:
			_curentValueDaily = SaveVariable._TotalSkillCalledDaily;
			break;
		case 3:
			_curentValueDaily = SaveVariable._TotalEnemyKilledDaily;
			break;
		case 4:
			// Level tasks count cleared levels, one less than the current level map.
			_curentValueDaily = SaveVariable._currentLevelMap - 1;
			break;
		case 9:
			_curentValueDaily = SaveVariable._TotalFailureDaily;
			break;
		case 10:
			_curentValueDaily = SaveVariable._TotalSpentDaily;
			break;
		default:
			break;
		}

		// Level tasks (type 4) take their target from b_level; every other type uses total_num.
		if(ReadDataController.listTaskModel2[i].type == 4)
		{
			_totalvalueDaily = ReadDataController.listTaskModel2 [i].b_level;
		}
		else
		{
			_totalvalueDaily = ReadDataController.listTaskModel2 [i].total_num;
		}
	}

	void CheckType (int i)
	{
		// Codes from 1 to 15 read saved running totals. Codes 101 to 113 read the saved soldier,
		// skill and defense level arrays at fixed indices, and 1111 and 2222 read single saved
		// values.
		switch (ReadDataController.listTaskModel [i].type) 
		{
		case 1:
			_curentValue = SaveVariable._TotalAllyCalled;
			break;
		case 2:
			_curentValue = SaveVariable._TotalLightingCalled;
			break;
		case 3:
			_curentValue = SaveVariable._TotalSkeletonKilled;
			break;
		case 4:
			_curentValue = SaveVariable._TotalFailure;
			break;
		case 5:
			_curentValue = SaveVariable._TotalSpent;
			break;
		case 6:
			_curentValue = SaveVariable._TotalSwordCalled;
			break;
		case 7:
			_curentValue = SaveVariable._TotalSniperCalled;
			break;
		case 8:
			_curentValue = SaveVariable._TotalPriestCalled;
			break;
		case 9:
			_curentValue = SaveVariable._TotalCavalryCalled;
			break;
		case 10:
			_curentValue = SaveVariable._TotalEflCalled;
			break;
		case 12:
			_curentValue = SaveVariable._TotalArmorUsed;
			break;
		case 13:
			_curentValue = SaveVariable._TotalSummonAllyCalled;
			break;
		case 14:
			_curentValue = SaveVariable._TotalSummonTankCalled;
			break;
		case 15:
			_curentValue = SaveVariable._TotalRevialUsed;
			break;
		case 101:
			_curentValue = SaveVariable._currentLevelMap - 1;
			break;
		case 102:
			_curentValue = SaveVariable.arrSoldierLevel [1];
			break;
		case 103:
			_curentValue = SaveVariable.arrSkillLevel [15];
			break;
		case 104:
			_curentValue = SaveVariable.arrDefenseLevel [2];
			break;
		case 105:
			_curentValue = SaveVariable.arrSoldierLevel[2];
			break;
		case 106:
			_curentValue = SaveVariable.arrSoldierLevel[10];
			break;
		case 107:
			_curentValue = SaveVariable.arrSoldierLevel[5];
			break;
		case 108:
			_curentValue = SaveVariable.arrSoldierLevel[8];
			break;
		case 109:
			_curentValue = SaveVariable.arrSkillLevel[110];
			break;
		case 110:
			_curentValue = SaveVariable.arrSkillLevel[17];
			break;
		case 111:
			_curentValue = SaveVariable.arrDefenseLevel[3];
			break;
		case 112:
			_curentValue = SaveVariable.arrDefenseLevel[4];
			break;
		case 113:
			_curentValue = SaveVariable.arrDefenseLevel[1];
			break;
		case 2222:
			_curentValue = SaveVariable._guide;
			break;
		case 1111:
			_curentValue = SaveVariable._firstPurchase;
			break;
		default:
			break;
		}
		// Only codes strictly between 100 and 1000, the level-array tasks, take their target from
		// up_level. Codes 1111 and 2222 fall outside this range and use total_num.
		if((ReadDataController.listTaskModel[i].type > 100 && ReadDataController.listTaskModel[i].type < 1000))
		{
			_totalvalue = ReadDataController.listTaskModel[i].up_level;
		}
		else
		{
			_totalvalue = ReadDataController.listTaskModel[i].total_num;
		}
	}

	void Tab1Select ()
	{
		// The shown tab's button gets sprite tab1 and the hidden one's gets tab2, so the
		// highlighted button follows the visible list.
		arrMissionTab [0].SetActive(true);
		arrBtnTab [0].SetSprite ("tab1");
		arrMissionTab [1].SetActive(false);
		arrBtnTab [1].SetSprite ("tab2");
		AudioController.Play ("Click");
	}
	
	void Tab2Select ()
	{
		arrMissionTab [1].SetActive(true);
		arrBtnTab [1].SetSprite ("tab1");
		arrMissionTab [0].SetActive(false);
		arrBtnTab [0].SetSprite ("tab2");
		AudioController.Play ("Click");
	}

	// Update is called once per frame
	void Update () 
	{
		txtGold.text = SaveVariable._coin + "";
		txtDiamon.text = SaveVariable._diamon + "";
		// The badge appears only while some reward is unclaimed, and its first child's text shows
		// how many.
		if(_countMission > 0)
		{
			_labelMission.SetActive(true);
			_labelMission.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = _countMission + "";
		}
		else
		{
			_labelMission.SetActive(false);
		}
		if(_countDailyMission > 0)
		{
			_labelDailyMission.SetActive(true);
			_labelDailyMission.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = _countDailyMission + "";
		}
		else
		{
			_labelDailyMission.SetActive(false);
		}
	}
}
