/*
 * Drives the map-selection screen: opening and closing its dialogs, switching two sets of tabs,
 * filling the info and store dialogs from the tapped item's components, and editing the loadout
 * lists held in SaveVariable. On Awake it resets time scale, hides the banner, saves, starts menu
 * music, and reads friendly and defense models through ReadDataController.ds to unlock any whose
 * level_open has been reached. Update mirrors coins and diamonds into two pairs of text meshes
 * every frame and returns to the main menu on Escape. Several handlers call SwitchTut on the
 * tagged TutorialController while the tutorial runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UISelectMapController : MonoBehaviour
{
    /// <summary>
    /// Parallel to arrPanel: tab i shows panel i, so arrPanel needs at least as many entries as
    /// arrBtnTab.
    /// </summary>
    public GameObject[] arrBtnTab;
    public GameObject[] arrPanel;

    /// <summary>
    /// Second tab set, paired with arrPanel2 and _switchBtn2 the same way as the first set.
    /// </summary>
    public GameObject[] arrBtnTab2;
    public GameObject[] arrPanel2;

    /// <summary>
    /// Shown only while the first tab of the first set is selected.
    /// </summary>
    public GameObject _switchBtn;
    public GameObject _switchBtn2;

    public GameObject _dialog;

    public GameObject _dialogInfo;
    public GameObject _dialogInfoEnemy;

    public GameObject _dialogMission;
    public GameObject _dialogItemStore;
    public GameObject _dialogBuyChar;

    public GameObject _dialogSelectSkill;

    public GameObject _dialogBuyGold;
    public GameObject _dialogActivity;

    public GameObject _soldierManager;
    public GameObject _heroManager;

    public GameObject _dialogAds;

    public SkillHeroChooseManager _choiceSkillHero;

    public SoldierChooseManager _choiceSoldierHero;

    public tk2dTextMesh _txtGold;
    public tk2dTextMesh _txtDiamon;

    public tk2dTextMesh _txtGold2;
    public tk2dTextMesh _txtDiamon2;

    public SkillHeroManager _skillManager;

    /// <summary>
    /// Filled in Awake from the database and used only there to unlock entries.
    /// </summary>
    private List<friendly_model> listFriendModel = new List<friendly_model>();
    private List<defense_model> listDefenseModel = new List<defense_model>();

    public void SelectedLevel(tk2dUIItem item)
    {
		AudioController.Play("Click");
        _dialog.SetActive(true);

        SaveVariable._levelSelected = item.gameObject.GetComponent<LevelMap>().level;

        // The tutorial is advanced only at step 0, so later level taps leave it alone.
        if(TutorialController.indexTut == 0)
        {
          GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
        }
    }

    public void OpenDialogActivity()
    {
		AudioController.Play("Click");
        _dialogActivity.SetActive(true);
    }

    private void BackBtn()
    {
        Application.LoadLevel("MainMenu");
    }

    public void CloseDialog()
    {
        AudioController.Play("Click");
        _dialog.SetActive(false);
        // Closing the level dialog also calls GetCountMission on the skill manager, as closing the
        // mission dialog does.
        _skillManager.GetCountMission();
    }

    public void ViewAds(tk2dUIItem item)
    {
          // Opens the ads dialog and hides the pressed button itself; no click sound is played
          // here.
          _dialogAds.SetActive(true);
          item.gameObject.SetActive(false);
    }

    public void CloseDialogMission()
    {
		AudioController.Play("Click");
        _dialogMission.SetActive(false);
        _skillManager.GetCountMission();
    }

    public void OpemDialogMission()
    {
		AudioController.Play("Click");
        _dialogMission.SetActive(true);
    }

    public void OpenBuyChar()
    {
		AudioController.Play("Click");
          _dialogBuyChar.SetActive(true);
    }

    public void CloseDialogSelect()
    {
		AudioController.Play("Click");
        // Goes back from skill selection to the level dialog, the reverse of
        // OpenSelectSkilAndsoldier.
        _dialog.SetActive(true);
        _dialogSelectSkill.SetActive(false);
    }

    public void TabSelect(tk2dUIItem item)
    {
        AudioController.Play("Click");
        // Each tab is matched by comparing its tk2dUIItem with the pressed one. Example with three
        // tabs, pressing the second: tabs 0 and 2 turn transparent and hide their panels, panel 1
        // shows and _switchBtn hides because i is not 0. If nothing matches, every panel hides and
        // _switchBtn is left as it was.
        for (var i = 0; i < arrBtnTab.Length; i++)
        {
            if (arrBtnTab[i].GetComponent<tk2dUIItem>() != item)
            {
                arrBtnTab[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
                arrPanel[i].SetActive(false);
            }
            else
            {
                arrBtnTab[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                arrPanel[i].SetActive(true);
                if (i == 0)
                {
                    _switchBtn.SetActive(true);
                }
                else
                {
                    _switchBtn.SetActive(false);
                }
            }
        }
    }

    public void TabSelect2(tk2dUIItem item)
    {
        AudioController.Play("Click");
        // Same matching as TabSelect, applied to the second tab set and _switchBtn2.
        for (var i = 0; i < arrBtnTab2.Length; i++)
        {
            if (arrBtnTab2[i].GetComponent<tk2dUIItem>() != item)
            {
                arrBtnTab2[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
                arrPanel2[i].SetActive(false);
            }
            else
            {
                arrBtnTab2[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                arrPanel2[i].SetActive(true);
                if (i == 0)
                {
                    _switchBtn2.SetActive(true);
                }
                else
                {
                    _switchBtn2.SetActive(false);
                }
            }
        }
    }

    public void UpgradeAction()
    {
        // Refreshes whichever manager is active; both run if both are active, neither if none is.
        if (_soldierManager.activeSelf)
        {
            _soldierManager.GetComponent<SoldierManager>().GetSoldier();
        }

        if (_heroManager.activeSelf)
        {
            _heroManager.GetComponent<SkillHeroManager>().UpgradeInfo();
        }
    }

    public void InfoUpgrade(tk2dUIItem item)
    {
		AudioController.Play("Click");
        // Locked skills open no dialog.
        if (item.GetComponent<SkillHero>().isUnlock)
        {
              // Types 1 to 3 each copy one level list into DialogInfo; any other type copies none,
              // so the dialog keeps the lists it already had.
              switch (item.GetComponent<SkillHero>()._type)
              {
                  case 1:
                      _dialogInfo.GetComponent<DialogInfo>().listSkillLevel1 = item.gameObject.GetComponent<SkillHero>().listSkillLevel1;
                      break;
                  case 2:
                      _dialogInfo.GetComponent<DialogInfo>().listFriendlyLevel = item.gameObject.GetComponent<SkillHero>().listFriendlyLevel;
                      break;
                  case 3:
                      _dialogInfo.GetComponent<DialogInfo>().listDefenseLevel = item.gameObject.GetComponent<SkillHero>().listDefenseLevel;
                      break;
                  default:
                      break;
              }

             _dialogInfo.GetComponent<DialogInfo>()._name.text = item.GetComponent<SkillHero>()._nameTxt + "";
             _dialogInfo.GetComponent<DialogInfo>()._des.text = item.GetComponent<SkillHero>()._desTxt + "";
            _dialogInfo.GetComponent<DialogInfo>()._mainIcon.SetSprite(item.gameObject.GetComponent<SkillHero>()._iconName);
            _dialogInfo.GetComponent<DialogInfo>()._id = item.GetComponent<SkillHero>()._id;
            _dialogInfo.GetComponent<DialogInfo>()._levelMax = item.GetComponent<SkillHero>()._levelMax;
            _dialogInfo.GetComponent<DialogInfo>()._type = item.GetComponent<SkillHero>()._type;
            // All fields are set before the dialog is activated.
            _dialogInfo.SetActive(true);

            // While the tutorial runs, each opened info dialog also calls SwitchTut.
            if(SaveVariable._isTut)
            {
                  GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
            }
        }
    }

    public void OpenDialogInfo()
    {
		AudioController.Play("Click");
        _dialogInfoEnemy.SetActive(true);
    }

    public void OpenSelectSkilAndsoldier()
    {
		AudioController.Play("Click");
        _dialog.SetActive(false);
        _dialogSelectSkill.SetActive(true);
    }

    public void PlayGame()
    {
		AudioController.Play("Click");

		// The tutorial is only marked complete once past step 7; starting a game earlier leaves
		// both flags unchanged.
		if(SaveVariable._isTut && TutorialController.indexTut > 7)
		{
		    SaveVariable._isTut = false;
		    SaveVariable._isCompleteTut = true;
		}

        Application.LoadLevel("Loading GamePlay");
    }

    public void DeActiveSkill(tk2dUIItem choiceBox)
    {
		AudioController.Play("Click");
        // indexHeroSelect picks which of three skill lists to edit; any other value changes
        // nothing.
        switch (SaveVariable.indexHeroSelect)
        {
            case 1:
                // The box index is removed only if the list is long enough. Example: with one
                // skill selected, tapping box 1 does nothing, while box 0 empties the list.
                if (SaveVariable.arrSkill1Selected.Count > choiceBox.GetComponent<ChoiceBox>().index)
                {
                    SaveVariable.arrSkill1Selected.RemoveAt(choiceBox.GetComponent<ChoiceBox>().index);
                    _choiceSkillHero.ReloadCurrentSkill();
                }
                break;
            case 2:
                if (SaveVariable.arrSkill2Selected.Count > choiceBox.GetComponent<ChoiceBox>().index)
                {
                    SaveVariable.arrSkill2Selected.RemoveAt(choiceBox.GetComponent<ChoiceBox>().index);
                    _choiceSkillHero.ReloadCurrentSkill();
                }
                break;
            case 3:
                if (SaveVariable.arrSkill3Selected.Count > choiceBox.GetComponent<ChoiceBox>().index)
                {
                    SaveVariable.arrSkill3Selected.RemoveAt(choiceBox.GetComponent<ChoiceBox>().index);
                    _choiceSkillHero.ReloadCurrentSkill();
                }
                break;
            default:
                break;
        }
    }

    public void DeActiveSoldier(tk2dUIItem choiceBox)
    {
		AudioController.Play("Click");
        // Same bounds check as DeActiveSkill, on the shared soldier list.
        if (SaveVariable.arrFriendlyModelSelected.Count > choiceBox.GetComponent<ChoiceBox>().index)
        {
            SaveVariable.arrFriendlyModelSelected.RemoveAt(choiceBox.GetComponent<ChoiceBox>().index);
            _choiceSoldierHero.ReloadCurrentSoldier();
        }
    }

    public void SelectSkill(tk2dUIItem skill)
    {
        AudioController.Play("Click");
        // -1 means the tapped skill is not yet in the list.
        int foundIndex = -1;

        // The tutorial advances before the toggle, whether or not the list then changes.
        if(SaveVariable._isTut)
        {
            GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
        }

        switch (SaveVariable.indexHeroSelect)
        {
            case 1:
                    for (var i = 0; i < SaveVariable.arrSkill1Selected.Count; i++)
                    {
                        // Skills are matched by id, not by object, so another model with the same
                        // id counts as selected.
                        if (skill.gameObject.GetComponent<ItemChoose>()._skillModel.id == SaveVariable.arrSkill1Selected[i].id)
                        {
                            foundIndex = i; break;
                        }
                    }

                    // A tap toggles: a selected skill is removed, an unselected one is added only
                    // while fewer than 2 are chosen. Example: with A and B selected, tapping C
                    // changes nothing and tapping A leaves only B.
                    if (foundIndex != -1)
                    {
                        SaveVariable.arrSkill1Selected.RemoveAt(foundIndex);
                    }
                    else if (SaveVariable.arrSkill1Selected.Count < 2)
                    {
                        SaveVariable.arrSkill1Selected.Add(skill.gameObject.GetComponent<ItemChoose>()._skillModel);
                    }
                break;
            case 2:
                    for (var i = 0; i < SaveVariable.arrSkill2Selected.Count; i++)
                    {
                        if (skill.gameObject.GetComponent<ItemChoose>()._skillModel.id == SaveVariable.arrSkill2Selected[i].id)
                        {
                            foundIndex = i; break;
                        }
                    }

                    if (foundIndex != -1)
                    {
                        SaveVariable.arrSkill2Selected.RemoveAt(foundIndex);
                    }
                    else if (SaveVariable.arrSkill2Selected.Count < 2)
                    {
                        SaveVariable.arrSkill2Selected.Add(skill.gameObject.GetComponent<ItemChoose>()._skillModel);
                    }
                break;
            case 3:
                    for (var i = 0; i < SaveVariable.arrSkill3Selected.Count; i++)
                    {
                        if (skill.gameObject.GetComponent<ItemChoose>()._skillModel.id == SaveVariable.arrSkill3Selected[i].id)
                        {
                            foundIndex = i; break;
                        }
                    }

                    if (foundIndex != -1)
                    {
                        SaveVariable.arrSkill3Selected.RemoveAt(foundIndex);
                    }
                    else if (SaveVariable.arrSkill3Selected.Count < 2)
                    {
                        SaveVariable.arrSkill3Selected.Add(skill.gameObject.GetComponent<ItemChoose>()._skillModel);
                    }
                break;
            default:
                break;
        }

        // The choice display is reloaded even when indexHeroSelect matched no case.
        _choiceSkillHero.ReloadCurrentSkill();
    }

    public void SelectSoldier(tk2dUIItem soldier)
    {
		AudioController.Play("Click");
        int foundIndex = -1;
        for (var i = 0; i < SaveVariable.arrFriendlyModelSelected.Count; i++)
        {
            if (soldier.gameObject.GetComponent<ItemChoose>()._soldierModel.id == SaveVariable.arrFriendlyModelSelected[i].id)
            {
                foundIndex = i; break;
            }
        }

        // Same toggle as SelectSkill with a cap of 5 soldiers; with five chosen, a new soldier is
        // ignored until one is removed.
        if (foundIndex != -1)
        {
            SaveVariable.arrFriendlyModelSelected.RemoveAt(foundIndex);
        }
        else if (SaveVariable.arrFriendlyModelSelected.Count < 5)
        {
            SaveVariable.arrFriendlyModelSelected.Add(soldier.gameObject.GetComponent<ItemChoose>()._soldierModel);
        }

	     // Unlike SelectSkill, the tutorial advances after the list has changed.
	     if(SaveVariable._isTut)
        {
              GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>().SwitchTut();
        }
        _choiceSoldierHero.ReloadCurrentSoldier();
    }


    public void OpenBuyItem(tk2dUIItem item)
    {
		AudioController.Play("Click");
        // Copies type, icon, price, description and name from the tapped ItemObject into
        // InforStore, then activates the dialog with those values in place.
        _dialogItemStore.GetComponent<InforStore>()._type = item.GetComponent<ItemObject>().type;
        _dialogItemStore.GetComponent<InforStore>()._icon.SetSprite(item.GetComponent<ItemObject>()._iconName);
        _dialogItemStore.GetComponent<InforStore>()._price = item.GetComponent<ItemObject>().price;
        _dialogItemStore.GetComponent<InforStore>()._txtDes.text = item.GetComponent<ItemObject>().des;
        _dialogItemStore.GetComponent<InforStore>()._txtName.text = item.GetComponent<ItemObject>().name;
        _dialogItemStore.SetActive(true);
    }

    void Awake()
    {
        // Time scale persists across scene loads, so it is reset to 1 here.
        Time.timeScale = 1;
		AdsController.HideBanner();
        // The game is saved each time this scene wakes.
        SaveVariable.SaveGame();
		AudioController.Play("Menu");
        MyDataService ds = ReadDataController.ds;

        listFriendModel = ds.GetFriendlyModel("Select * From friendly_model");
        listDefenseModel = ds.GetDefenseModel("Select * From defense_model");

        for (var i = 0; i < listFriendModel.Count; i++)
        {
            // A soldier at level 0 is unlocked to level 1 once the current map reaches its
            // level_open; levels above 0 are left alone. Example: level_open 3 with
            // _currentLevelMap 3 unlocks, with 2 it stays 0. arrSoldierLevel is indexed by model
            // id, so it must cover every id.
            if (SaveVariable.arrSoldierLevel[listFriendModel[i].id] == 0 && SaveVariable._currentLevelMap >= listFriendModel[i].level_open)
            {
                SaveVariable.arrSoldierLevel[listFriendModel[i].id] = 1;
            }
        }

        for (var i = 0; i < listDefenseModel.Count; i++)
        {
            // Same unlock rule for defense models through arrDefenseLevel.
            if (SaveVariable.arrDefenseLevel[listDefenseModel[i].id] == 0 && SaveVariable._currentLevelMap >= listDefenseModel[i].level_open)
            {
                SaveVariable.arrDefenseLevel[listDefenseModel[i].id] = 1;
            }
        }
    }

    public void BuyGold()
    {
		AudioController.Play("Click");
        _dialogBuyGold.SetActive(true);
        // The buy dialog is activated first and then switched to its tab; BuyDiamon does the same
        // with Tab1Selected.
        _dialogBuyGold.GetComponent<BuyDialogController>().Tab2Selected();
    }

    public void BuyDiamon()
    {
		AudioController.Play("Click");
        _dialogBuyGold.SetActive(true);
        _dialogBuyGold.GetComponent<BuyDialogController>().Tab1Selected();
    }

    void Update()
    {
        // Both text pairs are rewritten every frame, so they follow any change to coins or
        // diamonds made elsewhere.
        _txtGold.text = SaveVariable._coin + "";
        _txtDiamon.text = SaveVariable._diamon + "";

        _txtGold2.text = SaveVariable._coin + "";
        _txtDiamon2.text = SaveVariable._diamon + "";


        // Escape loads the main menu directly, like BackBtn, with no click sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
