/*
 * Draws one upgrade tile for a skill, friendly unit or defense from fields a manager sets right
 * after instantiating it. Awake routes the tile's clicks to the object tagged UIController. Start
 * picks the unlocked or locked background. For unlocked tiles it also loads the level table chosen
 * by _type and shows the cost of the next level, or "max".
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillHero : MonoBehaviour {
	public tk2dTextMesh txtLevelValue;
	public tk2dSprite icon;
	public TMPro.TextMeshPro _name;
	public tk2dSprite _iconValue;
	public TMPro.TextMeshPro _value;
	public GameObject txtLevelParent;
	public GameObject txtMax;
	/// <summary>
	/// _level is zero-based: the managers store the saved level minus one, and the tile displays
	/// _level + 1.
	/// </summary>
	public int _id;
	public int _level;
	public string _iconName;
	public string _nameTxt;
	public string _desTxt;
	public string _iconValueNameSprite;
	public string _valueTxt;
	/// <summary>
	/// _type selects the level table in Start: 1 for skills_level, 2 for friendly_level, 3 for
	/// defense_level.
	/// </summary>
	public int _type;
	public int _levelMax;
	public int levelOpen;
	public bool isUnlock;
	public List<skills_level> listSkillLevel1 = new List<skills_level>();
	public List<friendly_level> listFriendlyLevel = new List<friendly_level>();
	public List<defense_level> listDefenseLevel = new List<defense_level>();
	void Awake(){
		GetComponent<tk2dUIItem>().sendMessageTarget = GameObject.FindGameObjectWithTag("UIController");
	}
	// Use this for initialization
	void Start () {
		MyDataService ds = ReadDataController.ds;
		if(isUnlock){
			icon.SetSprite(_iconName);
			GetComponent<tk2dSprite>().SetSprite("goods_bj");
			GetComponent<tk2dButton>().buttonDownSprite = "goods_bj_1";
			GetComponent<tk2dButton>().buttonUpSprite = "goods_bj";
			GetComponent<tk2dSprite>().SortingOrder = 3;
			txtLevelValue.text = _level + 1 + string.Empty;
			_name.text = _nameTxt;
			switch(_type){
			case 1:
				listSkillLevel1 = ds.GetSkillLevel("Select *  from skills_level where skillsid = '" + _id + "'");
				// The row at index _level holds the cost to reach the next level. Coins take
				// precedence over diamonds, and a row with neither shows "max" with the price icon
				// hidden.
				if(_level < _levelMax){
					if(listSkillLevel1[_level].next_money > 0){
						_iconValue.SetSprite("coin");
						_value.text = listSkillLevel1[_level].next_money + string.Empty;
					}else if(listSkillLevel1[_level].next_diamond > 0){
						_iconValue.SetSprite("drill");
						_value.text = listSkillLevel1[_level].next_diamond + string.Empty;
					}else{
						_value.text = "max";
						_iconValue.GetComponent<MeshRenderer>().enabled = false;
					}
				}else{
					_value.text = "max";
					_iconValue.GetComponent<MeshRenderer>().enabled = false;
				}
				break;
			case 2:
				listFriendlyLevel = ds.GetFriendlyLevel("Select *  from friendly_level where friendlyid = '" + _id + "'");
				// Friendly units reach "max" one level earlier. With _levelMax 5 and _level 4,
				// skills read row 4, but this branch shows "max".
				if(_level < _levelMax - 1){
					if(listFriendlyLevel[_level].next_money > 0){
						_value.text = listFriendlyLevel[_level].next_money + string.Empty;
					}else if(listFriendlyLevel[_level].next_diamond > 0){
						_iconValue.SetSprite("drill");
						_value.text = listFriendlyLevel[_level].next_diamond + string.Empty;
					}else{
						_value.text = "max";
						_iconValue.GetComponent<MeshRenderer>().enabled = false;
					}
				}else{
					_value.text = "max";
					_iconValue.GetComponent<MeshRenderer>().enabled = false;
				}
				break;
			case 3:
				listDefenseLevel = ds.GetDefenseLevel("Select *  from defense_level where defenseid = '" + _id + "'");
				if(_level < _levelMax){
					if(listDefenseLevel[_level].next_money > 0){
						_iconValue.SetSprite("coin");
						_value.text = listDefenseLevel[_level].next_money + string.Empty;
					}else if(listDefenseLevel[_level].next_diamond > 0){
						_iconValue.SetSprite("drill");
						_value.text = listDefenseLevel[_level].next_diamond + string.Empty;
					}else{
						_iconValue.GetComponent<MeshRenderer>().enabled = false;
						_value.text = "max";
					}
				}else{
					_iconValue.GetComponent<MeshRenderer>().enabled = false;
					_value.text = "max";
				}
				break;
			}
		}else{
			// Locked tiles only swap their background sprites and sort order; their name, level
			// and price text stay as the prefab has them.
			GetComponent<tk2dSprite>().SetSprite("goods_bj_3");
			GetComponent<tk2dButton>().buttonDownSprite = "goods_bj_2";
			GetComponent<tk2dButton>().buttonUpSprite = "goods_bj_3";
			GetComponent<tk2dSprite>().SortingOrder = 8;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
