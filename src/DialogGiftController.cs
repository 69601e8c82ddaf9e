using UnityEngine;

/// <summary>
/// Shows one gift picked at random each time the dialog opens and passes that index to the ad when
/// accepted.
/// </summary>
public class DialogGiftController : MonoBehaviour {
	public GameObject[] _arrGift;
	int giftIndex;
	void OnEnable(){

		// The int overload of Random.Range excludes the upper bound, so giftIndex is always a valid index
		// into _arrGift.
		giftIndex = Random.Range(0,_arrGift.Length);
		for(int i = 0; i < _arrGift.Length;i++){
			if(i == giftIndex)
				_arrGift[i].SetActive(true);
			else
				_arrGift[i].SetActive(false);
		}
	}
	void Accept(){
		// giftIndex stays the index shown at open time, so the reward matches the visible gift.
		AdsController.ShowAds (giftIndex);
		gameObject.SetActive(false);
	}
	void Deaccept(){
		gameObject.SetActive(false);
	}
}
