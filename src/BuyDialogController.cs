/*
 * Runs a two-tab shop dialog: six handlers pass store product ids to InAppController, and six
 * exchange handlers trade _diamon for _coin directly in SaveVariable. Update rewrites both balance
 * labels every frame, so they show any change made here or by a finished purchase without an
 * explicit refresh. A successful exchange logs an analytics event through the object tagged GA and
 * then saves the game through UnlockProduct; a failed one changes nothing and switches to the
 * first tab instead.
 */
using UnityEngine;

public class BuyDialogController : MonoBehaviour {

	/// <summary>
	/// Variable Buy Diamon
	/// </summary>
	public GameObject[] arBtn;
	public GameObject[] arrTabs;
	public tk2dTextMesh txtGold;
	public tk2dTextMesh txtDiamon;

	public GoogleAnalyticsV3 googleAnalytic;

	private void CloseDialog () {
		AudioController.Play("Click");

		gameObject.SetActive(false);
	}
	/// <summary>
	/// The selected tab's button gets huodong2 and the other gets huodong3; the exchange handlers
	/// also call this when the balance is short, which plays the click sound a second time.
	/// </summary>
	public void Tab1Selected () {
		AudioController.Play("Click");

		arBtn[0].GetComponent<tk2dSprite>().SetSprite("huodong2");
		arBtn[1].GetComponent<tk2dSprite>().SetSprite("huodong3");
		arrTabs[0].SetActive(true);
		arrTabs[1].SetActive(false);
	}
	public void Tab2Selected () {
		AudioController.Play("Click");

		arBtn[1].GetComponent<tk2dSprite>().SetSprite("huodong2");
		arBtn[0].GetComponent<tk2dSprite>().SetSprite("huodong3");
		arrTabs[1].SetActive(true);
		arrTabs[0].SetActive(false);
	}

	/// <summary>
	/// Appending string.Empty turns the int balances into text.
	/// </summary>
	void Update () {
		txtGold.text = SaveVariable._coin + string.Empty;
		txtDiamon.text = SaveVariable._diamon + string.Empty;
	}

	//////////** BUY DIAMON **//////////
	private void BuyDiamon1 () {
		AudioController.Play("Click");

		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.20gems");
	}
	/// <summary>
	/// Shared by every exchange handler to save the new balances right after they change.
	/// </summary>
	private void UnlockProduct () {
		SaveVariable.SaveGame();
	}
	private void BuyDiamon2 () {
		AudioController.Play("Click");
		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.45gems");
	}
	private void BuyDiamon3 () {
		AudioController.Play("Click");
		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.100gems");
	}
	private void BuyDiamon4 () {
		AudioController.Play("Click");
		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.300gems");
	}
	private void BuyDiamon5 () {
		AudioController.Play("Click");

		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.700gems");
	}
	private void BuyDiamon6 () {
		AudioController.Play("Click");

		InAppController.PurchaseProduct("com.ffs.devil.vs.titan.1500gems");
	}

	//////////** BUY GOLD **//////////
	private void ExchangeGold1 () {
		AudioController.Play("Click");

		// The >= check means an exact balance is enough: 6 _diamon leaves 0.
		if (SaveVariable._diamon >= 6) {
			SaveVariable._diamon -= 6;
			SaveVariable._coin += 2000;
			// The GA object is looked up by tag on each exchange, and the event label carries the
			// gold amount as text.
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "2000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
	private void ExchangeGold2 () {
		AudioController.Play("Click");

		if (SaveVariable._diamon >= 12) {
			SaveVariable._diamon -= 12;
			SaveVariable._coin += 4000;
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "4000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
	private void ExchangeGold3 () {
		AudioController.Play("Click");

		if (SaveVariable._diamon >= 20) {
			SaveVariable._diamon -= 20;
			SaveVariable._coin += 8000;
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "8000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
	private void ExchangeGold4 () {
		AudioController.Play("Click");

		if (SaveVariable._diamon >= 30) {
			SaveVariable._diamon -= 30;
			SaveVariable._coin += 12000;
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "12000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
	private void ExchangeGold5 () {
		AudioController.Play("Click");

		if (SaveVariable._diamon >= 50) {
			SaveVariable._diamon -= 50;
			SaveVariable._coin += 22000;
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "22000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
	private void ExchangeGold6 () {
		AudioController.Play("Click");

		if (SaveVariable._diamon >= 100) {
			SaveVariable._diamon -= 100;
			SaveVariable._coin += 45000;
			GameObject.FindGameObjectWithTag("GA").GetComponent<GoogleAnalyticsV3>().LogEvent("Exchange", "Gold", "45000", 1);
			UnlockProduct();
		} else {
			Tab1Selected();
		}
	}
}
