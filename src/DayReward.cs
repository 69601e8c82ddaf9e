using UnityEngine;

public class DayReward : MonoBehaviour {

	/// <summary>
	/// Mask covers locked days; active marks days already collected.
	/// </summary>
	public GameObject _mask;
	public GameObject _active;
	public int _id;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

}
