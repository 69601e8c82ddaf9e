/*
 * Holds one shop entry's price, name, icon name, description, count and type.
 */
using UnityEngine;

public class Item_Game : MonoBehaviour {
	public int price;
	public string name;
	public string _iconName;
	public string des;
	public int _currentCount;
	public int type;
}
