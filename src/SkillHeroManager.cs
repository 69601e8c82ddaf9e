/*
 * Runs the hero panel: a grid of the selected hero's skills, arrows that cycle through unlocked
 * heroes, and a badge counting finished missions. Each enable rebuilds the grid for
 * SaveVariable.indexHeroSelect and recounts missions. GetSkillHero also opens the new-soldier
 * dialog when the current map level matches a unit's level_open, and it unlocks any skill whose
 * level_open has been reached. CheckType and CheckTypeDaily fill shared fields that
 * GetCountMission reads right after each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillHeroManager : MonoBehaviour {
	public GameObject itemHero;
	public Transform _content;
	public GameObject[] arrHeroes;
	/// <summary>
	/// _curentValue and _totalvalue, and their Daily pair, are scratch fields written by CheckType
	/// and CheckTypeDaily and read by GetCountMission.
	/// </summary>
	private float _curentValue;
	private float _totalvalue;
	private float _curentValueDaily;
	private float _totalvalueDaily;
	/// <summary>
	/// Number of regular and daily tasks whose target is met and whose saved flag is still false;
	/// it is shown on _notice when above zero.
	/// </summary>
	public int countMS = 0;
	public GameObject _notice;
	public tk2dTextMesh _countNotice;
	public List<skills_model> listSkillModel = new List<skills_model>();
	public List<friendly_model> listFriendModel = new List<friendly_model>();
	public GameObject _dialogNewSoldier;
	public tk2dSprite _nameHero;
	public GameObject _buyCharDialog;

	/// <summary>
	/// Indexed by heroId - 1.
	/// </summary>
	private string[] nameImageHero = new[]{"dalibao_1_1", "dalibao_4_1","dalibao_3_1"};
	void OnEnable () {
		
			GetSkillHero(SaveVariable.indexHeroSelect);
	
		GetCountMission();
	}

	void Start(){
		if(!SaveVariable._isTut && !SaveVariable.isUnlockBing && !SaveVariable.isUnlockBing && SaveVariable._levelSelected%2 != 0){
			_buyCharDialog.SetActive(true);
		}
	}

	/// <summary>
	/// Each CheckType(i) call must come before the comparison for task i, since the comparison
	/// reads the fields that call just wrote.
	/// </summary>
	public void GetCountMission(){
		countMS = 0;
		for(int i = 0; i < ReadDataController.listTaskModel.Count; i ++){
			CheckType(i);
			// A type that no case in CheckType matches keeps _curentValue from the previous task,
			// while _totalvalue still changes.
			if(_curentValue >= _totalvalue && !SaveVariable.arrMission[i]){
				countMS ++;
			}
		}
		for(int j = 0; j < ReadDataController.listTaskModel2.Count; j ++){
			CheckTypeDaily(j);
			if(_curentValueDaily >= _totalvalueDaily && !SaveVariable.arrMissionDaily[j]){
				countMS ++;
			}
		}
		
		
		if(countMS > 0){
			_countNotice.text = countMS + string.Empty;
			_notice.SetActive(true);
		}else{
			_notice.SetActive(false);
		}
	}

	public void GetSkillHero(int heroId){
		// heroId must be 1 to 3; any other value is out of range for nameImageHero and arrHeroes.
		_nameHero.SetSprite(nameImageHero[heroId-1]);
		foreach (Transform child in _content) {
			GameObject.Destroy(child.gameObject);
		}
		for(int i = 0 ; i < arrHeroes.Length; i ++){
			if(i != heroId-1){
				arrHeroes[i].SetActive(false);
			}else{
				arrHeroes[i].SetActive(true);
			}
		}
		MyDataService ds = ReadDataController.ds;
		listSkillModel = new List<skills_model>();
		listFriendModel = ds.GetFriendlyModel("Select * From friendly_model");
		for (int j = 0; j < listFriendModel.Count; j ++) {
			// Skips j = 0 and fires only for the unit whose id is indexNewHero + 2 and which opens
			// on this map level. For example, id 4 with indexNewHero 2 shows arrSoldiers[3],
			// "Water Elemental".
			if(listFriendModel[j].level_open == SaveVariable._currentLevelMap && j > 0 && SaveVariable.indexNewHero ==  listFriendModel[j].id - 2){
				_dialogNewSoldier.SetActive(true);
				_dialogNewSoldier.GetComponent<DialogNewSoldier>().ActiveNewHero(listFriendModel[j].id - 1);
			}
		}
		listSkillModel.Clear();
		// Takes the rows for this hero plus shared rows with heroid '-1', ordered so the
		// earliest-opening skills come first in the grid.
		listSkillModel = ds.GetSkillModel("Select * From skills_model where heroid = '" + heroId +  "' or heroid = " + "'-1' ORDER BY level_open");
		int countRow = 0;
		int countColumn = 0;
		// Always builds ten tiles, so the query must return at least ten rows.
		for (int i = 0; i < 10; i++) {
			if(i > 3 && i%4 == 0){
				countColumn ++;
				countRow = 0;
			}
			GameObject item = Instantiate(itemHero);
			item.GetComponent<SkillHero>()._nameTxt = listSkillModel[i].name;
			item.GetComponent<SkillHero>()._desTxt = listSkillModel[i].description;

			// A skill at saved level 0 is raised to level 1 once _currentLevelMap reaches its
			// level_open. This write changes SaveVariable, not just the display.
			if(SaveVariable.arrSkillLevel[listSkillModel[i].id] == 0 && SaveVariable._currentLevelMap >= listSkillModel[i].level_open){
				SaveVariable.arrSkillLevel[listSkillModel[i].id] = 1;
			}
			if(SaveVariable.arrSkillLevel[listSkillModel[i].id] > 0){
				item.GetComponent<SkillHero>()._level = SaveVariable.arrSkillLevel[listSkillModel[i].id]-1;
				item.transform.localScale = new Vector3(1,1,1);
				// The icon name is photo_url up to ".png", so every photo_url must contain it.
				item.GetComponent<SkillHero>()._iconName = listSkillModel[i].photo_url.Substring(0, listSkillModel[i].photo_url.IndexOf(".png"));
				item.GetComponent<SkillHero>()._type = 1;
				item.GetComponent<SkillHero>()._id = listSkillModel[i].id;
				item.GetComponent<SkillHero>().isUnlock = true;
				item.transform.parent = _content;
				// Four tiles per row, 1.48 apart horizontally and 2.23 vertically, so tile 4
				// starts the second row at (0.69, -3.38).
				item.transform.localPosition = new Vector3(0.69f + (countRow) * 1.48f, -1.15f - (2.23f)*countColumn, 0f);
			}else{
				item.transform.localScale = new Vector3(1,1,1);
				item.GetComponent<SkillHero>()._iconName = listSkillModel[i].photo_url.Substring(0, listSkillModel[i].photo_url.IndexOf(".png"));
				item.GetComponent<SkillHero>()._type = 1;
				item.GetComponent<SkillHero>()._id = listSkillModel[i].id;
				item.GetComponent<SkillHero>().isUnlock = false;
				item.transform.parent = _content;
				item.transform.localPosition = new Vector3(0.69f + (countRow) * 1.48f, -1.15f - (2.23f)*countColumn, 0f);
			}
			item.GetComponent<SkillHero>()._levelMax = listSkillModel[i].max_level;
			// During the tutorial, the first tile is handed to the TutorialController.
			if(i == 0 && SaveVariable._isTut){
				GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut2(item);
			}
			countRow ++;
		}	
		GetComponent<tk2dUIScrollableArea>().ContentLength = GetComponent<tk2dUIScrollableArea>().MeasureContentLength();
	}

	public void NextHero(){
		AudioController.Play("Click");
		// Cycling needs at least one extra hero unlocked; otherwise the buy-character dialog
		// opens.
		if(SaveVariable.isUnlockYuu || SaveVariable.isUnlockBing){
			List<int> listTagHeroes = new List<int>();
			listTagHeroes.Add(1);
			if(SaveVariable.isUnlockYuu){
				listTagHeroes.Add(2);
			}
			if(SaveVariable.isUnlockBing){
				listTagHeroes.Add(3);
			}
			// listTagHeroes is ascending, so stepping the index wraps through the unlocked heroes.
			// With only hero 2 unlocked the list is [1, 2], and hero 2 steps to hero 1. A current
			// hero missing from the list gives -1, which steps to hero 1.
			int index = listTagHeroes.IndexOf(SaveVariable.indexHeroSelect);
			if(index == listTagHeroes.Count-1){
				index = 0;
			}else{
				index ++;
			}
			SaveVariable.indexHeroSelect = listTagHeroes[index];
			GetSkillHero(SaveVariable.indexHeroSelect);
		}else{
			GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().OpenBuyChar();
		}
	}
	public void BackHero(){
		AudioController.Play("Click");
		if(SaveVariable.isUnlockYuu || SaveVariable.isUnlockBing){
			List<int> listTagHeroes = new List<int>();
			listTagHeroes.Add(1);
			if(SaveVariable.isUnlockYuu){
				listTagHeroes.Add(2);
			}
			if(SaveVariable.isUnlockBing){
				listTagHeroes.Add(3);
			}
			int index = listTagHeroes.IndexOf(SaveVariable.indexHeroSelect);
			// Stepping back from the first entry wraps to the last: with [1, 3], hero 1 goes to
			// hero 3.
			if(index == 0){
				index = listTagHeroes.Count-1;
			}else{
				index --;
			}
			SaveVariable.indexHeroSelect = listTagHeroes[index];
			GetSkillHero(SaveVariable.indexHeroSelect);
		}else{
			GameObject.FindGameObjectWithTag("UIController").GetComponent<UISelectMapController>().OpenBuyChar();
		}
			
	}

	private void CheckTypeDaily(int i){
		switch(ReadDataController.listTaskModel2[i].type){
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
			// Map-level tasks compare one less than _currentLevelMap with b_level, so map level 6
			// counts as 5.
			_curentValueDaily = SaveVariable._currentLevelMap - 1;
			break;
		case 9:
			_curentValueDaily = SaveVariable._TotalFailureDaily;
			break;
		case 10:
			_curentValueDaily = SaveVariable._TotalSpentDaily;
			break;
		}
		// Only type 4 uses b_level as its target; every other daily type uses total_num.
		if(ReadDataController.listTaskModel2[i].type == 4){
			_totalvalueDaily = ReadDataController.listTaskModel2[i].b_level;
		}else{
			_totalvalueDaily = ReadDataController.listTaskModel2[i].total_num;
		}
	}
	private void CheckType(int i){
		switch(ReadDataController.listTaskModel[i].type){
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
			// Types 102 to 113 read the saved level of one fixed soldier, skill or defense entry,
			// indexed by its id.
			_curentValue = SaveVariable.arrSoldierLevel[1];
			break;
		case 103:
			_curentValue = SaveVariable.arrSkillLevel[15];
			break;
		case 104:
			_curentValue = SaveVariable.arrDefenseLevel[2];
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
		
		}
		// Types 101 to 999 compare against up_level; all other types, including 1111 and 2222, use
		// total_num.
		if(ReadDataController.listTaskModel[i].type > 100 && ReadDataController.listTaskModel[i].type < 1000){
			_totalvalue = ReadDataController.listTaskModel[i].up_level;
		}else{
			_totalvalue = ReadDataController.listTaskModel[i].total_num;
		}
	}
	/// <summary>
	/// Rebuilds the grid for the current hero so that changed levels and costs are reloaded.
	/// </summary>
	public void UpgradeInfo(){
		GetSkillHero(SaveVariable.indexHeroSelect);
	}
	void Update () {
	
	}

}
