/*
 * Builds the soldier selection grid and keeps it in step with the saved selection. GetSoldier
 * destroys the old grid, updates the slot boxes through ReloadCurrentSoldier, then queries the
 * unlocked soldier models and clones one ItemChoose per model, masking those already selected.
 * ReloadCurrentSoldier can be called again after the selection changes to update the slots and
 * masks of the existing grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierChooseManager : MonoBehaviour {
	public GameObject _soldier;
	public GameObject[] arrSoldierChoice;
	public List<friendly_model> listFriendModel = new List<friendly_model>();
	public Transform _content;

	List<ItemChoose> listItemChoose = new List<ItemChoose> ();
	List<friendly_model> arrSoldierSelect = new List<friendly_model>();
	// Use this for initialization
	void Start () {
		GetSoldier ();
	}

	/// <summary>
	/// Rebuilds the saved id list from the selected models, fills the first Count slot boxes and
	/// hides the rest, then masks each grid item whose model id is selected. listFriendModel
	/// becomes the saved selection list itself, not a copy, until GetSoldier replaces it.
	/// </summary>
	public void ReloadCurrentSoldier(){
		SaveVariable._idArrFriendlyModelSelected.Clear ();
		for (int i = 0; i < SaveVariable.arrFriendlyModelSelected.Count; i++) {
			SaveVariable._idArrFriendlyModelSelected.Add(SaveVariable.arrFriendlyModelSelected [i].id);
		}
		listFriendModel = SaveVariable.arrFriendlyModelSelected;
		for (int i = 0; i< arrSoldierChoice.Length; i++) {
			if(listFriendModel.Count > i){
				arrSoldierChoice[i].GetComponent<ChoiceBox>().closeIcon.SetActive(true);
				arrSoldierChoice[i].GetComponent<ChoiceBox>().icon.gameObject.SetActive(true);
				if(listFriendModel[i] != null){
					arrSoldierChoice[i].GetComponent<ChoiceBox>().isHave = true;
					arrSoldierChoice[i].GetComponent<ChoiceBox>()._soldierModel  = listFriendModel[i];
					// The sprite name is photo_url1 up to ".png", so "a.png" gives "a"; the string
					// must contain ".png".
					arrSoldierChoice[i].GetComponent<ChoiceBox>().icon.SetSprite(listFriendModel[i].photo_url1.Substring(0,listFriendModel[i].photo_url1.IndexOf(".png")));
				}
			}else{
				arrSoldierChoice[i].GetComponent<ChoiceBox>().closeIcon.SetActive(false);
				arrSoldierChoice[i].GetComponent<ChoiceBox>().icon.gameObject.SetActive(false);
			}
		}

		// When reached from GetSoldier the grid has just been cleared, so this loop does nothing
		// there.
		for (int i = 0;i< listItemChoose.Count ;i++) {
			bool isInList = false;
			for(int j = 0; j < listFriendModel.Count; j++){
				if(listItemChoose[i]._soldierModel.id == listFriendModel[j].id){
					isInList = true;
					break;
				}
			}
			if(isInList){
				if(listItemChoose[i]!= null)
					listItemChoose[i]._mask.SetActive(true);
			}else{
				if(listItemChoose[i]!= null)
					listItemChoose[i]._mask.SetActive(false);
			}
		}
	}
	public void GetSoldier(){
		listItemChoose.Clear ();
		foreach (Transform child in _content) {
			Destroy(child.gameObject);
		}

		ReloadCurrentSoldier ();
		MyDataService ds = ReadDataController.ds;
		// "< current map + 1" keeps models whose opening level is at most the current map level.
		listFriendModel = ds.GetFriendlyModel("Select * From friendly_model where level_open < " + (SaveVariable._currentLevelMap + 1));
		arrSoldierSelect = SaveVariable.arrFriendlyModelSelected;
		int row = 0;
		int col = 0;
		for (int i = 0; i < listFriendModel.Count; i++) {
			// Four items per line: at i = 4, 8 and so on, row resets to 0 and col steps by 1, so
			// row moves across and col moves down.
			if(i > 3 && i % 4 == 0){
				col ++ ;
				row = 0;
			}
			GameObject soldier;
			soldier = Instantiate (_soldier);
			soldier.GetComponent<ItemChoose> ().type = 2;
			// A click sends the message "SelectSoldier" to the object tagged UIController.
			soldier.GetComponent<tk2dUIItem>().sendMessageTarget =GameObject.FindGameObjectWithTag("UIController");
			soldier.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "SelectSoldier";
			
			soldier.GetComponent<ItemChoose> ()._value.text = listFriendModel [i].call_charges + string.Empty;
			soldier.GetComponent<ItemChoose>()._name.text = listFriendModel[i].name;
			soldier.GetComponent<ItemChoose>()._soldierModel = listFriendModel[i];
			for(int j = 0; j < arrSoldierSelect.Count;j++){
				if(soldier.GetComponent<ItemChoose>()._soldierModel.id == arrSoldierSelect[j].id){
					soldier.GetComponent<ItemChoose>()._mask.SetActive(true);
				}
			}
		
			soldier.GetComponent<ItemChoose> ()._icon.SetSprite (listFriendModel [i].photo_url1.Substring (0, listFriendModel [i].photo_url1.IndexOf (".png")));
			soldier.transform.localScale = new Vector3 (1, 1, 1);
			soldier.transform.parent = _content;
			// Example: i = 5 gives row 1 and col 1, which places the item at (2.18, -2.38).
			soldier.transform.localPosition = new Vector3(0.82f + row * 1.36f, -0.73f - 1.65f *col,0);
			listItemChoose.Add(soldier.GetComponent<ItemChoose>());
			// While the tutorial runs, each new item is passed to the tutorial controller.
			if(SaveVariable._isTut)
				GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut2(soldier);
			row ++;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
