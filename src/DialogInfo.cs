/*
 * Shows the upgrade panel for one item, chosen by _type and _id. Type 1 reads arrSkillLevel and
 * listSkillLevel1, type 2 arrSoldierLevel and listFriendlyLevel, and type 3 arrDefenseLevel and
 * listDefenseLevel. Each time the object is enabled, GetInfoCurrent reads the saved level, takes
 * the current and next rows from the matching list, sets the price and rebuilds one stat row per
 * stat the item has. UpgradeAction spends coins or diamonds held in SaveVariable, raises the saved
 * level and calls GetInfoCurrent again, so the panel moves to the new level. _type, _id, _levelMax
 * and the lists must be set before the object is enabled.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
public class DialogInfo : MonoBehaviour {
	public TextMeshPro txtPrice;
	public TextMeshPro _name;
	public TextMeshPro _des;
	public GameObject valueUpgrade;
	/// <summary>
	/// Parent of the cloned stat rows; all its children are destroyed at the start of each refresh.
	/// </summary>
	public Transform posVisibleUpgarde;

	public tk2dSprite _mainIcon;
	public tk2dSprite _valueIcon;
	/// <summary>
	/// Count of rows placed so far in the current refresh; it sets each row's vertical offset.
	/// </summary>
	int posIndex = 0;
	/// <summary>
	/// Zero-based index into the level list for the current level, clamped to _levelMax - 1.
	/// </summary>
	public int _level;
	/// <summary>
	/// Number of levels; the item counts as maxed once its saved level reaches this value.
	/// </summary>
	public int _levelMax;
	public int _type;
	public int _id;
	/// <summary>
	/// One entry per shown stat: x is the current value, y the next-level value and z a code from 1
	/// to 10 that picks the row icon.
	/// </summary>
	List<Vector3> listAttributes = new List<Vector3>();
	
	public List<skills_level> listSkillLevel1 = new List<skills_level>();
	public List<friendly_level> listFriendlyLevel = new List<friendly_level>();
	public List<defense_level> listDefenseLevel = new List<defense_level>();


	/// <summary>
	/// -1 marks a stat the current item lacks; a stat whose data value is exactly -1 also gets no
	/// row.
	/// </summary>
	int _nextMoney = -1;
	int _nextDiamon = -1;
	float _damage = -1;
	float _friendly_damage = -1;
	int _life = -1;
	int _reduce_hurt = -1;
	int _reduce_move_speed = -1;
	int _reduce_attack_speed = -1;
	int _improve_per = -1;
	float _duration = -1;
	int _rebound_hurt_per = -1;
	int _tigger_prob = -1;

	/// <summary>
	/// Next-level values, filled only below max; at max the row's next-value text is blanked
	/// instead.
	/// </summary>
	float _next_damage = -1;
	float _next_friendly_damage = -1;
	int _next_life = -1;
	int _next_reduce_hurt = -1;
	int _next_reduce_move_speed = -1;
	int _next_reduce_attack_speed = -1;
	int _next_improve_per = -1;
	float _next_duration = -1;
	int _next_rebound_hurt_per = -1;
	int _next_tigger_prob = -1;

	bool isMax = false;
	void OnEnable(){
		GetInfoCurrent ();
	}
	/// <summary>
	/// Loads the current and next level data for the item, then redraws the price and the stat rows
	/// from scratch.
	/// </summary>
	void GetInfoCurrent(){
		switch (_type) {
		// Saved levels count from 1 while the lists count from 0, so a saved level of 3 reads list
		// row 2.
		case 1 : _level = SaveVariable.arrSkillLevel[_id] -1;break;
		case 2 : _level = SaveVariable.arrSoldierLevel[_id] -1;break;
		case 3 : _level = SaveVariable.arrDefenseLevel[_id] -1;break;
		}

		// Example with _levelMax 5: saved level 4 gives _level 3, below 4, so row 4 supplies the
		// next values. Saved level 5 or more gives 4 or more, so _level is clamped to 4 and isMax
		// is set.
		if(_level < _levelMax -1){
			isMax = false;
		}
		else{
			_level = _levelMax -1;
			isMax = true;
		}


		// Old rows are removed so that repeated refreshes don't stack rows on top of each other.
		listAttributes.Clear ();
		foreach (Transform child in posVisibleUpgarde) {
			Destroy(child.gameObject);
		}
		// The dialog is reused for every item: stats the item below doesn't set go back to -1, so get no row.
		_damage = _friendly_damage = _duration = -1;
		_life = _reduce_hurt = _reduce_move_speed = _reduce_attack_speed = _improve_per = _rebound_hurt_per = _tigger_prob = -1;
		switch (_type) {
		case 1 : 
			// Skills fill every stat except friendly damage; soldiers fill damage, life and
			// friendly damage; defenses fill only damage and life.
			_nextMoney = listSkillLevel1[_level].next_money;
			_nextDiamon = listSkillLevel1[_level].next_diamond;
			_damage =  listSkillLevel1[_level].skills_damage;
			if(!isMax){
				_next_damage = listSkillLevel1[_level+1].skills_damage;
				_next_life = listSkillLevel1[_level+1].life;
				_next_reduce_hurt  = listSkillLevel1[_level+1].reduce_hurt;
				_next_reduce_move_speed  = listSkillLevel1[_level+1].reduce_move_speed;
				_next_reduce_attack_speed  = listSkillLevel1[_level+1].reduce_attack_speed;
				_next_improve_per  = listSkillLevel1[_level+1].improve_per;
				_next_duration  = listSkillLevel1[_level+1].duration;
				_next_rebound_hurt_per  = listSkillLevel1[_level+1].rebound_hurt_per;
				_next_tigger_prob = listSkillLevel1[_level+1].tigger_prob;
			}

			_life = listSkillLevel1[_level].life;
			_reduce_hurt = listSkillLevel1[_level].reduce_hurt;
			_reduce_move_speed = listSkillLevel1[_level].reduce_move_speed;
			_reduce_attack_speed = listSkillLevel1[_level].reduce_attack_speed;
			_improve_per = listSkillLevel1[_level].improve_per;
			_duration = listSkillLevel1[_level].duration;
			_rebound_hurt_per = listSkillLevel1[_level].rebound_hurt_per;
			_tigger_prob = listSkillLevel1[_level].tigger_prob;
			break;
		case 2 : 
			if(!isMax)
			{
				_next_damage = listFriendlyLevel[_level+1].attack;
				_next_life = listFriendlyLevel[_level+1].life;
				_next_friendly_damage = listFriendlyLevel[_level+1].friendly_damage;
			}

			_nextMoney = listFriendlyLevel[_level].next_money;
			_nextDiamon = listFriendlyLevel[_level].next_diamond;
			_damage = listFriendlyLevel[_level].attack;
			_life = listFriendlyLevel[_level].life;
			_friendly_damage = listFriendlyLevel[_level].friendly_damage;
			break;
		case 3 :
			if(!isMax)
			{
				// The attack column is text, and only the part before the first comma is parsed:
				// "120,150" gives 120. The string must hold a comma with a whole number before it.
				_next_damage = int.Parse(listDefenseLevel[_level+1].attack.Substring(0,listDefenseLevel[_level+1].attack.IndexOf(",")));
				_next_life = listDefenseLevel[_level+1].life;
			}

			_nextMoney = listDefenseLevel[_level].next_money;
			_nextDiamon = listDefenseLevel[_level].next_diamond;
			_damage = int.Parse(listDefenseLevel[_level].attack.Substring(0,listDefenseLevel[_level].attack.IndexOf(",")));
			_life = listDefenseLevel[_level].life;
			break;
		}

		// Rows restart at the top for every refresh.
		posIndex = 0;
		if(!isMax){
			_valueIcon.gameObject.SetActive(true);
			// Coin price wins when above 0, as UpgradeAction charges it; otherwise the gem price and
			// the "drill" icon are used.
			if (_nextMoney > 0) {
				_valueIcon.SetSprite ("coin");
				txtPrice.text = _nextMoney + string.Empty;
			} else {
				_valueIcon.SetSprite("drill");
				txtPrice.text = _nextDiamon + string.Empty;
			}
		}else{
			_valueIcon.gameObject.SetActive(false);
			txtPrice.text = "max";
		}
		// Rows are added in this fixed order, which is also their top-to-bottom order on screen.
		if(_damage != -1)
			listAttributes.Add(new Vector3(_damage,_next_damage,1));
		if(_life != -1)
			listAttributes.Add(new Vector3(_life,_next_life,2));
		if(_reduce_hurt != -1)
			listAttributes.Add(new Vector3(_reduce_hurt,_next_reduce_hurt,3));
		if(_reduce_move_speed != -1)
			listAttributes.Add(new Vector3(_reduce_move_speed,_next_reduce_move_speed,4));
		if(_reduce_attack_speed != -1)
			listAttributes.Add(new Vector3(_reduce_attack_speed,_next_reduce_attack_speed,5));
		if(_improve_per != -1)
			listAttributes.Add(new Vector3(_improve_per,_next_improve_per,6));
		if(_duration != - 1)
			listAttributes.Add(new Vector3(_duration,_next_duration,7));
		if(_rebound_hurt_per != -1)
			listAttributes.Add(new Vector3(_rebound_hurt_per,_next_rebound_hurt_per,8));
		if(_tigger_prob != -1)
			listAttributes.Add(new Vector3(_tigger_prob,_next_tigger_prob,9));
		if(_friendly_damage != -1)
			listAttributes.Add(new Vector3(_friendly_damage,_next_friendly_damage,10));

		// Each case writes the values into the valueUpgrade template and then clones it, so the
		// clone carries those texts; the cases differ only in the icon sprite.
		foreach(Vector3 v in listAttributes){
			switch((int)v.z){
			case 1:
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_wuli");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				// Each row steps down 0.4 units, so the third row sits at y = -0.8. At max the
				// next-value text is empty and rows are placed at x 1.75 instead of 0.
				GameObject tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				// The clone is parented before its localPosition is set, so the offset is measured
				// from posVisibleUpgarde.
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 2 : 
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_xue");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 3 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_jdsh");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 4 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_jiansu");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 5 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_gongji");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 6 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_shengming");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 7 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_cxsj");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 8 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_ftsh");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 9 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_baoji");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			case 10 :
				valueUpgrade.GetComponent<ItemUpgrade>()._icon.SetSprite("qianghua_gongji");
				valueUpgrade.GetComponent<ItemUpgrade>().valueCurrent.text =  v.x + string.Empty;
				valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text =  v.y + string.Empty;
				if(isMax){
					valueUpgrade.GetComponent<ItemUpgrade>().valueNext.text = string.Empty;
				}
				tempObj = (GameObject) Instantiate(valueUpgrade, Vector3.zero, transform.rotation);
				tempObj.transform.parent = posVisibleUpgarde;
				if(!isMax){
					tempObj.transform.localPosition = new Vector3(0.0f,-0.4f*posIndex,0.0f);
				}else{
					tempObj.transform.localPosition = new Vector3(1.75f,-0.4f*posIndex,0.0f);
				}
				posIndex ++;
				break;
			}
		}
	}
	/// <summary>
	/// Performs one upgrade purchase for the shown item and refreshes the panel on success.
	/// </summary>
	public void UpgradeAction(){
		switch (_type) {
		case 1 :
			// This rechecks the saved level rather than isMax; at max no money is spent, and only
			// the tutorial step below runs.
			if(SaveVariable.arrSkillLevel[_id]-1 < _levelMax -1){
				// A positive coin price is the one charged. If coins fall short, the gold shop
				// opens and diamonds are not tried. Only coin spending adds to the two spent
				// totals.
				if(_nextMoney > 0 && SaveVariable._coin >= _nextMoney){
					SaveVariable._coin -= _nextMoney;
					SaveVariable._TotalSpent += _nextMoney;
					SaveVariable._TotalSpentDaily+=_nextMoney;
					AudioController.Play("Upgrade");
					SaveVariable.arrSkillLevel[_id] ++;
					// Refreshes the price and rows for the new level, which also updates
					// _nextMoney and _nextDiamon for the next press.
					GetInfoCurrent();
				}
				else if(_nextMoney > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyGold();
				}
				else if(_nextDiamon > 0 && SaveVariable._diamon >= _nextDiamon){
					SaveVariable.arrSkillLevel[_id] ++;
					SaveVariable._diamon -= _nextDiamon;
					GetInfoCurrent();
					AudioController.Play("Upgrade");
				}
				else if(_nextDiamon > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyDiamon();
				}
			}
			break;
		case 2 : 
			if(SaveVariable.arrSoldierLevel[_id]-1 < _levelMax -1){
				if(_nextMoney > 0 && SaveVariable._coin >= _nextMoney){
					SaveVariable._coin -= _nextMoney;
					SaveVariable._TotalSpent += _nextMoney;
					SaveVariable._TotalSpentDaily+=_nextMoney;
					AudioController.Play("Upgrade");
					SaveVariable.arrSoldierLevel[_id] ++;
					GetInfoCurrent();
				}
				else if(_nextMoney > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyGold();
				}
				else if(_nextDiamon > 0 && SaveVariable._diamon >= _nextDiamon){
					SaveVariable._diamon -= _nextDiamon;
					SaveVariable.arrSoldierLevel[_id] ++;
					GetInfoCurrent();
					AudioController.Play("Upgrade");
				}
				else if(_nextDiamon > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyDiamon();
				}
			}
			break;
		case 3 :
			if(SaveVariable.arrDefenseLevel[_id]-1 <_levelMax -1){
				if(_nextMoney > 0 && SaveVariable._coin >= _nextMoney){
					SaveVariable._coin -= _nextMoney;
					SaveVariable._TotalSpent += _nextMoney;
					SaveVariable._TotalSpentDaily+=_nextMoney;
					SaveVariable.arrDefenseLevel[_id] ++;
					AudioController.Play("Upgrade");
					GetInfoCurrent();
				}
				else if(_nextMoney > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyGold();
				}
				else if(_nextDiamon > 0 && SaveVariable._diamon >= _nextDiamon){
					SaveVariable._diamon -= _nextDiamon;
					SaveVariable.arrDefenseLevel[_id] ++;
					GetInfoCurrent();
					AudioController.Play("Upgrade");
				}
				else if(_nextDiamon > 0){
					GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().BuyDiamon();
				}
			}
			break;
		}
		// The tutorial step runs after every press, whether or not an upgrade happened.
		if(SaveVariable._isTut)
			GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
	}	

	/// <summary>
	/// Closing also advances the tutorial while it is active.
	/// </summary>
	public void CloseDialog(){
		AudioController.Play("Click");
		gameObject.SetActive(false);
		if(SaveVariable._isTut)
			GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
