/*
 * A shop dialog for one item. OnEnable picks the single-price or the two-price panel by _type.
 * Buy1 and Buy2 spend SaveVariable._diamon on one or five units, and Update copies the owned count
 * into _count. When diamonds fall short, each assigned UI controller is asked to open its diamond
 * purchase. CloseDialog hides the dialog and restores GameController.GameTimeScale.
 */
using UnityEngine;

public class InforStore : MonoBehaviour
{
	public int _type;
	public int _price;
	public int _currentCount;
	public TMPro.TextMeshPro _txtName;
	public TMPro.TextMeshPro _txtDes;
	public tk2dSprite _icon;
	public tk2dTextMesh _count;
	public GameObject _panel1;
	public GameObject _panel2;
	public ItemController _itemController;
    public UISelectMapController _uiController;
	public UIController _uiController2;

	void OnEnable ()
	{
		// Types 3 and 4 are one-off unlocks, so they get a panel with one price. Types 0 to 2 also
		// offer a pack of five at four times the price, e.g. 50 each or 200 for five.
		if(_type > 2)
		{
			_panel2.SetActive (true);
			_panel1.SetActive (false);
			_panel2.GetComponent<PanelBuyItem>()._price1.text = _price + "";
		}
		else
		{
			_panel2.SetActive (false);
			_panel1.SetActive (true);
			_panel1.GetComponent<PanelBuyItem>()._price1.text = _price + "";
			_panel1.GetComponent<PanelBuyItem>()._price2.text = (_price * 4) + "";
		}
	}

	void CloseDialog ()
	{
		AudioController.Play ("Click");
        if (_itemController != null)
        {
            _itemController.InstanceItem();
        }
		// Deactivating does not return to the caller early: Buy1 still goes on to deduct the price
		// after calling this.
		this.gameObject.SetActive (false);
		Time.timeScale = GameController.GameTimeScale;
	}

	void Buy1 ()
	{
		AudioController.Play ("Click");
		if(SaveVariable._diamon >= _price)
		{
			switch(_type)
			{
				case 0:
					SaveVariable._phomai ++;
					break;
				case 1:
					SaveVariable._shield ++;
					break;
				case 2:
					SaveVariable._ankh ++;
					break;
				case 3:
					SaveVariable.isUnlockYuu = true;
					CloseDialog ();
					break;
				case 4:
					SaveVariable.isUnlockBing = true;
					CloseDialog ();
					break;
				default:
					break;
			}
			SaveVariable._diamon -= _price;
		}
		else
		{
            if (_uiController != null)
            {
                _uiController.BuyDiamon();
            }
			if (_uiController2 != null) 
			{
				_uiController2.BuyDiamon();
			}
		}
	}

	void Buy2()
	{
		AudioController.Play ("Click");
		if(SaveVariable._diamon >= _price * 4)
		{
			switch(_type)
			{
				case 0:
					SaveVariable._phomai += 5;
					break;
				case 1:
					SaveVariable._shield += 5;
					break;
				case 2:
					SaveVariable._ankh += 5;
					break;
				default:
					break;
			}
			SaveVariable._diamon -= _price * 4;
		}
		else
		{
            if (_uiController != null)
            {
                _uiController.BuyDiamon();
            }
			if (_uiController2 != null) 
			{
				_uiController2.BuyDiamon();
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(_type)
		{
			case 0:
				_count.text = SaveVariable._phomai + "";
				break;
			case 1:
				_count.text = SaveVariable._shield + "";
				break;
			case 2:
				_count.text = SaveVariable._ankh + "";
				break;
			case 3:
				// Unlock types have no stock count, so the label reads zero.
				_count.text = "0";
				break;
			case 4:
				_count.text = "0";
				break;
			default:
				break;
		}
	}
}
