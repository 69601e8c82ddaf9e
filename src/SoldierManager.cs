/*
 * Builds the grid of friendly units and defenses, showing each through a SkillHero tile. Every
 * enable destroys the old tiles, then instantiates one tile per friendly_model row (type 2) and
 * one per defense_model row (type 3). It orders all the tiles by levelOpen, places them four per
 * row and resizes the scroll area.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierManager : MonoBehaviour {
	public GameObject itemSoldier;
	public Transform _content;
	public List<friendly_model> listFriendModel = new List<friendly_model>();
	public List<defense_model> listDefenseModel = new List<defense_model>();
	/// <summary>
	/// Holds this rebuild's tiles so they can be reordered before positioning.
	/// </summary>
	private List<GameObject> listArrSkill = new List<GameObject>();
    
	// Use this for initialization
	void OnEnable () {
		GetSoldier();
	}

	public void GetSoldier(){
		foreach (Transform child in _content) {
			GameObject.Destroy(child.gameObject);
		}
		listArrSkill.Clear();
		MyDataService ds = ReadDataController.ds;
		listFriendModel = ds.GetFriendlyModel("Select * From friendly_model");
		listDefenseModel = ds.GetDefenseModel("Select * From defense_model");
		int countRow = 0;
		int countColumn = 0;	
		for (int i = 0; i < listFriendModel.Count; i ++) {
			GameObject item = Instantiate(itemSoldier);
			// Saved level 0 means locked. _level becomes the saved level minus one, so a locked
			// tile gets -1.
			if(SaveVariable.arrSoldierLevel[listFriendModel[i].id] > 0){
				item.GetComponent<SkillHero>().isUnlock = true;
			}else{
				item.GetComponent<SkillHero>().isUnlock = false;
			}
			item.GetComponent<SkillHero>()._level = SaveVariable.arrSoldierLevel[listFriendModel[i].id]-1;
			item.GetComponent<SkillHero>()._nameTxt = listFriendModel[i].name;
			item.GetComponent<SkillHero>()._desTxt = listFriendModel[i].description;
			// photo_url1 must contain ".png", because the part before it becomes the sprite name.
			item.GetComponent<SkillHero>()._iconName = listFriendModel[i].photo_url1.Substring(0, listFriendModel[i].photo_url1.IndexOf(".png"));
			item.GetComponent<SkillHero>()._id = listFriendModel[i].id;
			item.GetComponent<SkillHero>()._type = 2;
			item.GetComponent<SkillHero>().levelOpen = listFriendModel[i].level_open;
			// Tiles are parented now but positioned only after sorting, which sets their
			// localPosition later.
			item.transform.parent = _content;
			item.GetComponent<SkillHero>()._levelMax = listFriendModel[i].max_level;
			listArrSkill.Add(item);
		}
		for (int i = 0; i < listDefenseModel.Count; i ++) {
			GameObject item = Instantiate(itemSoldier);
			if(SaveVariable.arrDefenseLevel[listDefenseModel[i].id] > 0){
				item.GetComponent<SkillHero>().isUnlock = true;
			}else{
				item.GetComponent<SkillHero>().isUnlock = false;
			}
			item.GetComponent<SkillHero>()._level = SaveVariable.arrDefenseLevel[listDefenseModel[i].id]-1;
			item.GetComponent<SkillHero>()._nameTxt = listDefenseModel[i].name;
			item.GetComponent<SkillHero>()._iconName = listDefenseModel[i].photo_url.Substring(0, listDefenseModel[i].photo_url.IndexOf(".png"));
			item.GetComponent<SkillHero>()._desTxt = listDefenseModel[i].description;
			item.GetComponent<SkillHero>()._id = listDefenseModel[i].id;
			item.GetComponent<SkillHero>()._type = 3;
			item.GetComponent<SkillHero>().levelOpen = listDefenseModel[i].level_open;
			item.transform.parent = _content;
			item.GetComponent<SkillHero>()._levelMax = listDefenseModel[i].max_level;
			listArrSkill.Add(item);
		}
		// Compares every pair and swaps whenever tile i opens earlier than tile j. When both loops
		// finish, the list is in ascending levelOpen order.
		for(int i = 0; i < listArrSkill.Count; i ++){
			for(int j = 0;j < listArrSkill.Count; j ++){
				if(listArrSkill[i].GetComponent<SkillHero>().levelOpen < listArrSkill[j].GetComponent<SkillHero>().levelOpen){
					GameObject temp = listArrSkill[i];
					listArrSkill[i] = listArrSkill[j];
					listArrSkill[j] = temp;
				}
			}
		}
		for(int i = 0; i < listArrSkill.Count; i ++){
			// Uses the same layout as the hero grid: the ninth tile (i = 8) starts the third row
			// at (0.69, -5.61).
			if(i > 3 && i%4 == 0){
				countColumn ++;
				countRow = 0;
			}
			listArrSkill[i].transform.localPosition = new Vector3(0.69f + (countRow) * 1.48f, -1.15f - (2.23f)*countColumn, 0f);
			countRow ++;
		}
		// Content length is measured after placement so scrolling covers every row.
		GetComponent<tk2dUIScrollableArea>().ContentLength = GetComponent<tk2dUIScrollableArea>().MeasureContentLength();
	}

	
}
