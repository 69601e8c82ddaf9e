/*
 * Drives a daily-login reward panel with three tabs, plus two one-off chest purchases. Start opens
 * the first tab, and that tab's handler runs CheckDay, which masks or marks each day tile from the
 * stored last-claim day and streak index in SaveVariable. RewardDaily grants the table entry at
 * that index, stores today as the claim day, sets both chest flags back to true and reruns
 * CheckDay so the claim button hides until the next day. OnEnable shows each chest button only
 * while its SaveVariable flag is set, and the buy handlers hide the pressed button once they start
 * a purchase.
 */
using UnityEngine;
using System;

public class ActivityReward : MonoBehaviour {

	public GameObject[] _arrDay;
	public GameObject[] _arrButton;
	public GameObject[] _arrRewardBtn;
	public GameObject[] _arrTabs;

	/// <summary>
	/// Each entry pairs a reward kind in x with an amount in y; RewardDaily maps kind 1 to _coin, 2
	/// to _diamon and 3 to _ankh, so the third entry gives 700 coins and the fourth gives 3
	/// _diamon.
	/// </summary>
	private Vector2[] _arrReward = new Vector2[]{new Vector2(1, 100), new Vector2(1, 300), new Vector2(1, 700), 
		new Vector2(2, 3), new Vector2(1, 1000), new Vector2(3, 2), new Vector2(2, 5) };

	// Use this for initialization
	void Start () {
		Tab1Click();
	}

	/// <summary>
	/// Runs each time the panel is shown, so the chest buttons follow flags changed since it was
	/// last open; button 0 of _arrRewardBtn is left to CheckDay.
	/// </summary>
	void OnEnable () {
		if (SaveVariable._isGoldChest) {
			_arrRewardBtn[1].SetActive(true);
		} else {
			_arrRewardBtn[1].SetActive(false);
		}

		if (SaveVariable._isDiamondChest) {
			_arrRewardBtn[2].SetActive(true);
		} else {
			_arrRewardBtn[2].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	private void CheckDay () {
		// DayOfYear wraps at the new year, so a day before the stored one counts on from last year's end.
		int _day = System.DateTime.Now.DayOfYear;
		// Worked case: a stored day of 365 and today being day 1, after a 365-day year, gives 1 +
		// 365 = 366, a difference of 1, so the streak continues.
		if (_day < SaveVariable.dayNow) _day += new DateTime(DateTime.Now.Year - 1, 12, 31).DayOfYear;
		// A difference of 1 means the player returns on the next day: tiles before dayIndex show
		// as claimed, the tile at dayIndex is unmasked but unclaimed, later tiles stay masked, and
		// the claim button shows.
		if (_day - SaveVariable.dayNow == 1) {
			for (int i=0; i<_arrDay.Length;i++) {
				if (i < SaveVariable.dayIndex) {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(false);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(true);
				} else if (i == SaveVariable.dayIndex) {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(false);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(false);
				} else {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(true);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(false);
				}
			}

			_arrRewardBtn[0].SetActive(true);
		} else if (_day - SaveVariable.dayNow > 1 || _day - SaveVariable.dayNow < 0) {
			SaveVariable.dayIndex = 0;
			for (int i=0; i<_arrDay.Length;i++) {
				if (i == SaveVariable.dayIndex) {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(false);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(false);
				} else {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(true);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(false);
				}
			}

			_arrRewardBtn[0].SetActive(true);
		} else {
			for (int i=0; i<_arrDay.Length;i++) {
				if (i < SaveVariable.dayIndex) {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(false);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(true);
				} else {
					_arrDay[i].GetComponent<DayReward>()._mask.SetActive(true);
					_arrDay[i].GetComponent<DayReward>()._active.SetActive(false);
				}
			}

			_arrRewardBtn[0].SetActive(false);
		}
	}

	/// <summary>
	/// The selected tab's button gets sprite huodong2 and the others get huodong3; only this tab
	/// handler calls CheckDay.
	/// </summary>
	private void Tab1Click () {
		_arrButton[0].GetComponent<tk2dSprite>().SetSprite("huodong2");
		_arrButton[1].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrButton[2].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrTabs[0].SetActive(true);
		_arrTabs[1].SetActive(false);
		_arrTabs[2].SetActive(false);

		CheckDay();
	}

	private void Tab2Click () {
		_arrButton[1].GetComponent<tk2dSprite>().SetSprite("huodong2");
		_arrButton[0].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrButton[2].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrTabs[1].SetActive(true);
		_arrTabs[0].SetActive(false);
		_arrTabs[2].SetActive(false);
	}

	private void Tab3Click () {
		_arrButton[2].GetComponent<tk2dSprite>().SetSprite("huodong2");
		_arrButton[1].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrButton[0].GetComponent<tk2dSprite>().SetSprite("huodong3");
		_arrTabs[2].SetActive(true);
		_arrTabs[1].SetActive(false);
		_arrTabs[0].SetActive(false);
	}

	private void CloseDialog () {
		gameObject.SetActive(false);
	}

	//////////// BUY GOLD CHEST //////////////
	private void BuyGoldChest (tk2dUIItem item) {
		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.15000golds.package");
		item.gameObject.SetActive(false);
	}

	//////////// BUY DIAMON CHEST //////////////
	private void BuyDiamonChest (tk2dUIItem item) {
		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.100gems.package");
		item.gameObject.SetActive(false);
	}

	///////////REWARD DAILY///////////
	private void RewardDaily () {
		// Grants only when the stored claim day differs from today's day of the year; the sound,
		// the date store, the flag reset and CheckDay below run either way.
		if ((SaveVariable.dayNow - DateTime.Now.DayOfYear) != 0) {
			// dayIndex indexes the seven-entry table; after the seventh day a new week starts.
			SaveVariable.dayIndex %= _arrReward.Length;
			switch ((int)(_arrReward[SaveVariable.dayIndex].x)) {
			case 1:
				SaveVariable._coin += (int)(_arrReward[SaveVariable.dayIndex].y);
				break;
			case 2:
				SaveVariable._diamon += (int)(_arrReward[SaveVariable.dayIndex].y);
				break;
			case 3:
				SaveVariable._ankh += (int)(_arrReward[SaveVariable.dayIndex].y);
				break;
			default:
				break;
			}

			// Advances the streak after granting; after the seventh entry dayIndex becomes 7,
			// which the modulo above turns back to 0 on the next claim.
			SaveVariable.dayIndex ++;
		}

		AudioController.Play("Click");
		// Storing today makes the next CheckDay see a difference of 0 and hide the claim button.
		SaveVariable.dayNow = DateTime.Now.DayOfYear;
		SaveVariable.ResetDailyReward();
		SaveVariable._isGoldChest = true;
		SaveVariable._isDiamondChest = true;
		CheckDay();
	}
}
