/*
 * Drives a two-tab character purchase dialog. indexTab (1 or 2) picks which character panel and
 * tab highlight are shown. GetInforPanel redraws both and hides the buy button once the saved
 * unlock flag for that tab is set. Start opens the dialog on tab 1, and BuyChar requests the
 * in-app product for the current tab, then closes the dialog.
 */
using UnityEngine;

public class DialogBuyCharacter : MonoBehaviour {
	public GameObject[] chars;
	public tk2dSprite[] btnTab;
	public GameObject btnBuy;
	int indexTab;

	void ClickTab1(){
		btnTab[0].SetSprite("tab1");
		btnTab[1].SetSprite("tab2");
		chars[0].gameObject.SetActive(true);
		chars[1].gameObject.SetActive(false);
		indexTab = 1;
		GetInforPanel();
		AudioController.Play("Click");
	}
	void ClickTab2(){
		btnTab[0].SetSprite("tab2");
		btnTab[1].SetSprite("tab1");
		chars[0].gameObject.SetActive(false);
		chars[1].gameObject.SetActive(true);
		indexTab = 2;
		GetInforPanel();
		AudioController.Play("Click");
	}
	void BuyChar(){
		// Tab 1 requests the first product and any other value requests the second; the dialog
		// hides right after the call returns.
		if (indexTab == 1) 
			InAppController.PurchaseProduct ("com.welritec.devil.vs.titan.frozen");
		else
			InAppController.PurchaseProduct ("com.welritec.devil.vs.titan.yur");
		GetInforPanel ();
		gameObject.SetActive (false);
		AudioController.Play("Click");
	}
	void GetInforPanel(){
		if (indexTab == 1) {
			btnTab[0].SetSprite("tab1");
			btnTab[1].SetSprite("tab2");
			chars[0].gameObject.SetActive(true);
			chars[1].gameObject.SetActive(false);
			if(SaveVariable.isUnlockBing)
				btnBuy.SetActive(false);
			else
				btnBuy.SetActive(true);
		} else {
			btnTab[0].SetSprite("tab2");
			btnTab[1].SetSprite("tab1");
			chars[0].gameObject.SetActive(false);
			chars[1].gameObject.SetActive(true);
			if(SaveVariable.isUnlockYuu)
				btnBuy.SetActive(false);
			else
				btnBuy.SetActive(true);
		}
	}
	void CloseDialog(){
		gameObject.SetActive (false);
		AudioController.Play("Click");
	}
	void Start () {
		indexTab = 1;
		GetInforPanel ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
