/*
 * One row of the mission list. RewardMission marks the mission claimed in the regular or daily
 * saved array and lowers its controller's pending counter. It then credits coins or diamonds by
 * parsing the amount shown in _coinValue.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
    public TMPro.TextMeshPro _name;
    public TMPro.TextMeshPro _des;
    public TMPro.TextMeshPro _coinValue;
    public TMPro.TextMeshPro _progress;
    public tk2dSprite _icon;
    public GameObject _btnReward;
    public tk2dClippedSprite _progressBar;
	public GameObject _isComplete;
	public int _typeReward;
	public int id;
	public GameObject _received;
	public GameObject _notReceived;
	public int type;
	public MissionController _controller;


	// Use this for initialization
	void Start () {
	
	}

	public void RewardMission ()
	{
		AudioController.Play ("Click");
		if(type == 1)
		{
			SaveVariable.arrMission [id] = true;
			_controller._countMission --;
		}
		else
		{
			SaveVariable.arrMissionDaily [id] = true;
			_controller._countDailyMission --;
		}

		if (_typeReward == 1) 
		{
			// The reward amount is read back from the label text that MissionController wrote, so
			// that text must stay a plain integer.
			SaveVariable._coin += int.Parse (_coinValue.text);
		} 
		else
		{
			SaveVariable._diamon += int.Parse (_coinValue.text);
		}

		Received ();

	}

	public void Received ()
	{
		_received.SetActive (true);
		_notReceived.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
