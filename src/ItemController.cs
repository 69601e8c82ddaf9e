/*
 * Fills the shop grid with purchasable items defined by five parallel arrays, where an entry's
 * index is its type. On each enable it destroys the old tiles and drops the two hero entries that
 * are already unlocked. It then instantiates one ItemObject tile per remaining entry, copies its
 * data onto the tile and routes the tile's click to OpenBuyItem on the object tagged UIController.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemController : MonoBehaviour {
	public GameObject _itemOb;
	public Transform _content;
	private List<Item_Game> arrItem = new List<Item_Game>();
	public tk2dUIScrollableArea _scroll;
	/// <summary>
	/// arrName, arrPrice, arrNameIcon and arrDes are read by the same index, so all four must keep
	/// the same length and order.
	/// </summary>
	private string[] arrName = new string[]{"Chease","ShieldMana","Ankh","Blade Master",
		"Frozen Queen"};
	private int[] arrPrice = new int[] {3, 3, 5, 200, 300};
	private string[] arrNameIcon = new string[]{"goumai_nainao", "goumai_xunzhang", "goumai_chengsheng",
		"zandou_txtb_jineng14", "zandou_txtb_jineng13"};
	private string[] arrDes = new string[]{"Use to fill up the value of life", "Increase 25-point in the value of honor, can be reused", 
		"Use to the resurrection of the hero and the use of the death of King Statue",
		"Juggernaut Orc tribes in the elite fighters , with superb fencing Blade Master is a formidable fighting machine.", 
		"Frozen Queen is the most powerful Terran female mage , her stunt Jinzhou level powerful range of skills."};
	// Use this for initialization
	void OnEnable () {
		InstanceItem();
	}
	public void InstanceItem(){
		foreach (Transform child in _content) {
			GameObject.Destroy (child.gameObject);
		}
		arrItem.Clear();
		for(int i = 0 ; i < arrName.Length; i ++){
			Item_Game item = new Item_Game();
			item.type = i;
			item.name = arrName[i];
			item.price = arrPrice[i];
			item._iconName = arrNameIcon[i];
			item.des = arrDes[i];
			// Entries 3 and 4 are listed only while isUnlockYuu or isUnlockBing is false. type
			// keeps the array index, so after a skip an item's list position and its type differ.
			if(i == 3){
				if(!SaveVariable.isUnlockYuu){
					arrItem.Add(item);
				}
			}else if(i == 4){
				if(!SaveVariable.isUnlockBing){
					arrItem.Add(item);
				}
			}else{
				arrItem.Add(item);
			}
		}
		int countRow = 0;
		int countColumn = 0;
		for(int i = 0; i < arrItem.Count; i++){
			// Four tiles per row; the i > 3 guard keeps i = 0 from starting a new row. i = 5 lands
			// at row index 1, column 1, giving local position (2.17, -3.38).
			if(i > 3 && i%4 == 0){
				countColumn ++;
				countRow = 0;
			}
			GameObject item = Instantiate(_itemOb);
			item.GetComponent<ItemObject>().icon.SetSprite(arrItem[i]._iconName);
			item.GetComponent<ItemObject>()._name.text = arrItem[i].name;
			item.GetComponent<ItemObject>()._value.text = arrItem[i].price + string.Empty;
			item.GetComponent<ItemObject>().price = arrItem[i].price;
			item.GetComponent<ItemObject>().name = arrItem[i].name;
			item.GetComponent<ItemObject>()._iconName = arrItem[i]._iconName;
			item.GetComponent<ItemObject>().des = arrItem[i].des;
			item.GetComponent<ItemObject>().type = arrItem[i].type;
			item.GetComponent<tk2dUIItem>().sendMessageTarget = GameObject.FindGameObjectWithTag("UIController");
			item.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "OpenBuyItem";
			item.transform.parent = _content;
			item.transform.localPosition = new Vector3(0.69f + (countRow) * 1.48f, -1.15f - (2.23f)*countColumn, 0f);
			countRow ++;
		}
		_scroll.ContentLength = GetComponent<tk2dUIScrollableArea>().MeasureContentLength();
	}
	void OnDisable () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
