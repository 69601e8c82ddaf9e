using UnityEngine;

/// <summary>
/// Holds the data of one shop cell so the buy dialog can read it.
/// </summary>
public class ItemObject : MonoBehaviour {
	public tk2dSprite icon;
	public tk2dTextMesh _name;
	public TMPro.TextMeshPro _value;
	public int price;
	/// <summary>
	/// name hides the Component.name member of the same name.
	/// </summary>
	public string name;
	public string _iconName;
	public string des;
	public int _currentCount;
	public int type;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
