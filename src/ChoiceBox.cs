using UnityEngine;

/// <summary>
/// One slot of the chosen team; index is the slot's place in the chosen list, and the model is
/// the soldier or skill the slot shows.
/// </summary>
public class ChoiceBox : MonoBehaviour {
	public GameObject closeIcon;
	public tk2dSprite icon;
	public bool isHave;
	public int index;
	public friendly_model _soldierModel;
	public skills_model _skillModel;
}
