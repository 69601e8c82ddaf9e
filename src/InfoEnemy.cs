/*
 * Lists the distinct enemy types that invade the selected level as a horizontal scroll row. On
 * enable it reads the plot_invasion rows for SaveVariable._levelSelected, splits each
 * comma-separated listid into unique ids, then instantiates one prefab per id. Clicking an entry
 * moves the marker arrow under it. On disable the arrow goes back to its original parent and every
 * entry is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoEnemy : MonoBehaviour {
	public Transform _content;
	public GameObject[] _enemies;
	public tk2dUIScrollableArea scroll;
	private int dem = 0;
	public Transform _arrow;
	public Transform _parentTranform;
	private List<string> idEnemy = new List<string>();
	public List<plot_invasion> listPlotInvasion = new List<plot_invasion>();
	// Use this for initialization
	void OnEnable () {
		GetDataEnemy();
		InstanceEnemy();
	}

	void OnDisable(){
		// The arrow is reparented first because it may be a child of an entry, and destroying that
		// entry would destroy the arrow with it.
		_arrow.parent = _parentTranform;
		foreach (Transform child in _content) {
			GameObject.Destroy(child.gameObject);
		}
	}
	public void GetInforHero(tk2dUIItem item){
		_arrow.transform.position = new Vector3(item.transform.position.x, _arrow.transform.position.y, _arrow.transform.position.z);
		_arrow.parent = item.transform;
	}
	private void GetDataEnemy(){
		listPlotInvasion.Clear();
		idEnemy.Clear();
		listPlotInvasion = ReadDataController.ds.GetSpawn("Select * From plot_invasion Where plotid = " + SaveVariable._levelSelected);
		for(int i = 0; i < listPlotInvasion.Count; i++){
			// Peels ids off the front of listid one comma at a time and overwrites the row's
			// listid with the rest. For "3,5,3" it adds "3" and "5" and leaves "3" after the last
			// comma, which the block below skips as a duplicate.
			while(listPlotInvasion[i].listid.Contains(",")){
				string idEnemyTemp = listPlotInvasion[i].listid.Substring(0, listPlotInvasion[i].listid.IndexOf(","));
				bool isDuplicateId = false;
				// A trailing comma, as in "4,", empties listid so the loop stops.
				if(listPlotInvasion[i].listid.IndexOf(",") == listPlotInvasion[i].listid.Length-1){
					listPlotInvasion[i].listid = string.Empty;
				}else{
					listPlotInvasion[i].listid = listPlotInvasion[i].listid.Substring(listPlotInvasion[i].listid.IndexOf(",") + 1, 
						listPlotInvasion[i].listid.Length - listPlotInvasion[i].listid.IndexOf(",") - 1);
				}
				for(int j = 0; j < idEnemy.Count; j ++){
					if(idEnemy[j].Equals(idEnemyTemp)){
						isDuplicateId = true;
					}
				}
				if(!isDuplicateId){
					idEnemy.Add(idEnemyTemp);
				}
				
			}
			if(listPlotInvasion[i].listid.Length > 0){
				string idEnemyTemp = listPlotInvasion[i].listid.Substring(0, listPlotInvasion[i].listid.Length);
				bool isDuplicateId = false;
				for(int j = 0; j < idEnemy.Count; j ++){
					if(idEnemy[j].Equals(idEnemyTemp)){
						isDuplicateId = true;
					}
				}
				if(!isDuplicateId){
					idEnemy.Add(idEnemyTemp);
				}
			}
		}
	}
	private void InstanceEnemy(){
		int nextPos = 0;

		for(int i = 0 ; i < idEnemy.Count; i ++){
			// Ids are 1-based, so id "3" selects _enemies[2]. Entries sit 1.9 units apart, and the
			// same spacing sets the scroll length.
			GameObject enemy = Instantiate(_enemies[int.Parse(idEnemy[i])-1], Vector3.zero, transform.rotation) as GameObject;
			enemy.transform.parent = _content;
			enemy.transform.localPosition = new Vector3(1.9f*nextPos, 0, 0);
			nextPos ++;
			enemy.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
			enemy.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "GetInforHero";
		}
		scroll.ContentLength = idEnemy.Count * 1.9f;
	}
	
	public void CloseDialog(){
		AudioController.Play("Click");
		gameObject.SetActive(false);
	}
	void Update () {
	
	}
}
