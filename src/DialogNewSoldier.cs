/*
 * Shows one newly available soldier: ActiveNewHero makes only the chosen model visible and sets
 * its display name, and a click hides the dialog and advances SaveVariable.indexNewHero.
 */
using UnityEngine;

public class DialogNewSoldier : MonoBehaviour {
	public GameObject[] arrSoldiers;
	public TMPro.TextMeshPro _nameSoldiers;

	private string[] arrName = new []{"Knight", "Sniper","Witch", "Water Elemental", "Holy priest",
		"Mortar Team", "Paladin", "Elf warrior", "Human Knight", "Demon Hunter"};

	public void ActiveNewHero(int id){
		for(int i = 0; i < arrSoldiers.Length; i++){
			if(i == id){
				arrSoldiers[i].SetActive(true);
			}else{
				arrSoldiers[i].SetActive(false);
			}
		}
		SetNameSoldier(arrName[id]);
	}
	public void SetNameSoldier(string name){
		_nameSoldiers.text = name + string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnMouseDown(){
		gameObject.SetActive(false);
		// Advancing the index stops SkillHeroManager from reopening this dialog for the same unit,
		// because it matches units by indexNewHero + 2.
		SaveVariable.indexNewHero ++;
	}

}
