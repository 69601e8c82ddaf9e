using UnityEngine;

/// <summary>
/// Shows one gift picked at random each time the dialog opens and passes that index to the ad when
/// accepted.
/// </summary>
public class DialogGiftController : MonoBehaviour {
	public GameObject[] _arrGift;
	int rd;
	void OnEnable(){

		// The int overload of Random.Range excludes the upper bound, so rd is always a valid index
		// into _arrGift.
		rd = Random.Range(0,_arrGift.Length);
		for(int i = 0; i < _arrGift.Length;i++){
			if(i == rd)
				_arrGift[i].SetActive(true);
			else
				_arrGift[i].SetActive(false);
		}
	}
	void Accept(){
		// rd stays the index shown at open time, so the reward matches the visible gift.
		AdsController.ShowAds (rd);
		gameObject.SetActive(false);
	}
	void Deaccept(){
		gameObject.SetActive(false);
	}
}
