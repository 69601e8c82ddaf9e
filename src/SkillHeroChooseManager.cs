/*
 * Reads the hero's opened battle skills from the data service and lays them out as clickable
 * tiles. It then mirrors the hero's saved choice into the slots and masks each tile already
 * chosen. GetSkill rebuilds everything and ends by calling ReloadCurrentSkill, which can also run
 * on its own to refresh the slots and masks over the existing tiles. Tile clicks go to SelectSkill
 * on the object tagged UIController.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the selected hero's battle skills (ids 100 and up, its own and the shared ones, already
/// opened) as tiles in _content and shows the hero's chosen skills in the fixed arrSkillChoice slots.
/// </summary>
public class SkillHeroChooseManager : MonoBehaviour {
	public GameObject _skill;
	public GameObject[] arrSkillChoice;
	public List<skills_model> listSkillModel = new List<skills_model>();
	public Transform _content;

	List<ItemChoose> listItemChoose = new List<ItemChoose> ();
	List<skills_model> arrSkillSelect = new List<skills_model>();

	void OnEnable () {
		// Rebuilt on every enable, since the hero may have changed since the last time.
		GetSkill ();
	}

	/// <summary>
	/// Hero index 2 or 3 picks that hero's own saved list; any other value falls back to the first
	/// hero's list.
	/// </summary>
	List<skills_model> GetSkillSelected(){
		switch (SaveVariable.indexHeroSelect) {
		case 2:
			return SaveVariable.arrSkill2Selected;
		case 3:
			return SaveVariable.arrSkill3Selected;
		default:
			return SaveVariable.arrSkill1Selected;
		}
	}

	public void ReloadCurrentSkill(){
		arrSkillSelect = GetSkillSelected ();
		// Slot i shows the i-th chosen skill; slots past the list's count hide their icon and
		// close mark.
		for (int i = 0; i< arrSkillChoice.Length; i++) {
			if(arrSkillSelect.Count > i){
				arrSkillChoice[i].GetComponent<ChoiceBox>().closeIcon.SetActive(true);
				arrSkillChoice[i].GetComponent<ChoiceBox>().icon.gameObject.SetActive(true);
				arrSkillChoice[i].GetComponent<ChoiceBox>().isHave = true;
				arrSkillChoice[i].GetComponent<ChoiceBox>()._skillModel = arrSkillSelect[i];
				// The sprite name is photo_url cut before ".png", so photo_url must contain it;
				// for example "axe.png" gives "axe".
				arrSkillChoice[i].GetComponent<ChoiceBox>().icon.SetSprite(arrSkillSelect[i].photo_url.Substring(0,arrSkillSelect[i].photo_url.IndexOf(".png")));
			}else{
				arrSkillChoice[i].GetComponent<ChoiceBox>().closeIcon.SetActive(false);
				arrSkillChoice[i].GetComponent<ChoiceBox>().icon.gameObject.SetActive(false);
			}
		}

		// A tile is masked when its skill id matches any chosen skill's id.
		for (int i = 0;i< listItemChoose.Count ;i++) {
			bool isInList = false;
			for(int j = 0; j < arrSkillSelect.Count; j++){
				if(listItemChoose[i]._skillModel.id == arrSkillSelect[j].id){
					isInList = true;
					break;
				}
			}
			listItemChoose[i]._mask.SetActive(isInList);
		}
	}
	public void GetSkill(){
		listItemChoose.Clear ();
		foreach (Transform child in _content) {
			Destroy(child.gameObject);
		}

		MyDataService ds = ReadDataController.ds;
		// The skills kept belong to the selected hero or are shared (heroid -1), and have a saved
		// level above zero, so arrSkillLevel must reach every id the query returns.
		listSkillModel = ds.GetSkillModel("Select * From skills_model where id >= 100 ORDER BY level_open").FindAll(s => (s.heroid == SaveVariable.indexHeroSelect || s.heroid == -1) && SaveVariable.arrSkillLevel[s.id] > 0);
		int row = 0;
		int col = 0;
		for (int i = 0; i < listSkillModel.Count; i++) {
			// Tiles go four to a line, with row as the x step and col as the y step, so i = 5
			// gives row 1, col 1 at (2.18, -2.38).
			if(i > 3 && i % 4 == 0){
				col ++ ;
				row = 0;
			}
			GameObject skill;
			skill = Instantiate (_skill);
			skill.GetComponent<ItemChoose> ().type = 1;
			skill.GetComponent<tk2dUIItem>().sendMessageTarget =GameObject.FindGameObjectWithTag("UIController");
			skill.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "SelectSkill";

			skill.GetComponent<ItemChoose>()._name.text = listSkillModel[i].name;
			skill.GetComponent<ItemChoose>()._skillModel = listSkillModel[i];

			skill.GetComponent<ItemChoose> ()._icon.SetSprite (listSkillModel [i].photo_url.Substring (0, listSkillModel [i].photo_url.IndexOf (".png")));
			skill.transform.localScale = new Vector3 (1, 1, 1);
			skill.transform.parent = _content;
			skill.transform.localPosition = new Vector3(0.82f + row * 1.36f, -0.73f - 1.65f *col,0);
			listItemChoose.Add(skill.GetComponent<ItemChoose>());
			row ++;
		}
		// The slots, and the mask on each tile already chosen.
		ReloadCurrentSkill ();
	}
}
