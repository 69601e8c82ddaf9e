using UnityEngine;

/// <summary>
/// A tile in a pick list; type 1 hides the value icon, type 2 shows it for the soldier cost.
/// </summary>
public class ItemChoose : MonoBehaviour {
	public GameObject _mask;
	public tk2dSprite _icon;
	public TMPro.TextMeshPro _name;

	public GameObject _valueIcon;
	public tk2dTextMesh _value;
	public int type;

	public skills_model _skillModel;
	public friendly_model _soldierModel;

	// Use this for initialization
	void OnEnable () {
		// Read on enable, so type must be set before the tile becomes active; other values leave
		// the icon as it is.
		switch (type) {
		case 1 :
			_valueIcon.SetActive(false);
			break;
		case 2 :
			_valueIcon.SetActive(true);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
