/*
 * Runs the battle screen's HUD: an energy counter refilled on a timer and upgradable through four
 * caps, soldier and skill buttons built from the saved selections, speed toggle, pause, item
 * purchase, and the win, revival and game-over dialogs with their rewards and ads. Energy sits in
 * static fields so other code can add to it through IncreaseEnergy. Start resets it, derives the
 * refill interval and cap from the saved defense level, spawns the buttons and starts the
 * self-rescheduling IncreaseAuto. UpgradeEnergy restarts that chain faster, and Update redraws the
 * counters and bar each frame and shows the upgrade button when enough energy is banked.
 */
using UnityEngine;
using System;
using TMPro;
using DG.Tweening;

public class UIController : MonoBehaviour
{
    public tk2dSlicedSprite bgEnergy;
    public tk2dSlicedSprite barEnergy;
    public GameObject btnUpgrade;

    /// <summary>
    /// Seconds between automatic energy points; it starts at 1 and is divided by 1.5 per energy
    /// level.
    /// </summary>
    private float _timeIncreaseEnergy;
    /// <summary>
    /// Cap per energy level, indexed by curentLevelEnergy from 0 to 3; bar widths are 30 plus twice
    /// the value.
    /// </summary>
    public static int[] arrMaxEnergy = { 50, 75, 100, 125 };
    public static int curentLevelEnergy;
    public static int curentEnergy;
    public GameObject _winOb;

    private bool isCheckWin = false;
    public GameObject _btnSoldier;
    public Transform _posBtnSoldier;

    public GameObject _btnSkill;
    public Transform _posBtnSkill;
    public tk2dTextMesh txtValueEnergy;
    public GameObject _pauseDialog;
    public GameObject _gameOverDialog;
    public GameObject _revivalDialog;
    public GameObject _buyRevivalDialog;
    public GameObject _dialogBuyGold;
    public GameObject _dialogBuyItem;

    public TextMeshPro txtGoldAward;
    public TextMeshPro txtGolddrop;
    public TextMeshPro txtDiamonDrop;
    public tk2dTextMesh txtPhoMai;
    public tk2dTextMesh txtShield;
    public tk2dSprite _iconHero;
    public tk2dTextMesh txtLevel;

    private void OnUserAttemptToRate()
    {
        SaveVariable._isRate = true;
    }

    void OnEnable()
    {
        // Subscribing on enable and removing on disable keeps the static event from calling this
        // controller while it is disabled.
        PlayerController.OnGameOver += GameOver;
        UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
    }

    void OnDisable()
    {
        PlayerController.OnGameOver -= GameOver;
        UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
    }

    /// <summary>
    /// Adds one point unless the current level's cap is reached.
    /// </summary>
    public static void IncreaseEnergy()
    {
        if (UIController.curentEnergy < UIController.arrMaxEnergy[UIController.curentLevelEnergy])
        {
            UIController.curentEnergy++;
        }
    }

    /// <summary>
    /// Each call schedules the next, so a single Invoke starts an endless chain; UpgradeEnergy
    /// cancels it before restarting so that two chains never run.
    /// </summary>
    private void IncreaseAuto()
    {
        if (UIController.curentEnergy < UIController.arrMaxEnergy[UIController.curentLevelEnergy])
        {
            UIController.curentEnergy++;
        }
        Invoke("IncreaseAuto", _timeIncreaseEnergy);
    }

    void Start()
    {
        SaveVariable.SaveGame();
        SaveVariable._GoldInMap = 0;
        SaveVariable._GemInMap = 0;
        AdsController.RequestInterstitial();
        // Reset before SettingBarEnergy divides it; saved level 3, for example, gives 1/1.5/1.5,
        // about 0.44 s.
        _timeIncreaseEnergy = 1f;
        curentEnergy = 0;
        // Saved levels 1 to 4 map to indexes 0 to 3, and 0 maps to 0; arrMaxEnergy has entries
        // only up to index 3.
        if (SaveVariable.arrDefenseLevel[4] > 0)
        {
            curentLevelEnergy = SaveVariable.arrDefenseLevel[4] - 1;
        }
        else
        {
            curentLevelEnergy = 0;
        }
        SettingBarEnergy();

        AudioController.Play("Batlle");

        // Heroes 1 to 3 choose the skill list and portrait; any other value keeps the previous
        // arrSkillSelected.
        switch (SaveVariable.indexHeroSelect)
        {
            case 1:
                SaveVariable.arrSkillSelected = SaveVariable.arrSkill1Selected;
                _iconHero.SetSprite("zandou_tx_tx12");
                break;
            case 2:
                SaveVariable.arrSkillSelected = SaveVariable.arrSkill2Selected;
                _iconHero.SetSprite("zandou_tx_tx14");
                break;
            case 3:
                SaveVariable.arrSkillSelected = SaveVariable.arrSkill3Selected;
                _iconHero.SetSprite("zandou_tx_tx13");
                break;
            default:
                break;
        }

        // Zero energy draws at 30 wide, the same as Update's formula gives.
        barEnergy.dimensions = new Vector2(30f, barEnergy.dimensions.y);

        // Also creates the skill buttons, which SpawnBtnSoldier calls at its end.
        SpawnBtnSoldier();


        txtLevel.text = SaveVariable._levelSelected + "";

        Invoke("IncreaseAuto", _timeIncreaseEnergy);
    }

    /// <summary>
    /// Fills the shared store dialog with one item and shows it; UsePhoMai and UseShield set
    /// timeScale to 0 before calling.
    /// </summary>
    public void BuyItem(int type, string _iconName, int price, string des, string name)
    {
        AudioController.Play("Click");
        _dialogBuyItem.GetComponent<InforStore>()._type = type;
        _dialogBuyItem.GetComponent<InforStore>()._icon.SetSprite(_iconName);
        _dialogBuyItem.GetComponent<InforStore>()._price = price;
        _dialogBuyItem.GetComponent<InforStore>()._txtDes.text = des;
        _dialogBuyItem.GetComponent<InforStore>()._txtName.text = name;
        _dialogBuyItem.SetActive(true);
    }

    /// <summary>
    /// Lays out one button per selected skill, right to left, 1.29 units apart. The icon name is
    /// photo_url cut before ".png"; if that text is absent, IndexOf gives -1 and Substring throws.
    /// </summary>
    void SpawnBtnSkill()
    {
        for (int i = 0; i < SaveVariable.arrSkillSelected.Count; i++)
        {
            GameObject go = Instantiate(_btnSkill);
            go.GetComponent<BtnSkills>()._type = SaveVariable.arrSkillSelected[i].id;
            go.GetComponent<BtnSkills>()._icon.SetSprite(SaveVariable.arrSkillSelected[i].photo_url.Substring(0, SaveVariable.arrSkillSelected[i].photo_url.IndexOf(".png")));
            go.GetComponent<BtnSkills>()._cd = SaveVariable.arrSkillSelected[i].skills_cd;
            go.transform.parent = _posBtnSkill;
            go.GetComponent<tk2dUIItem>().sendMessageTarget = GameObject.FindGameObjectWithTag("Player");
            go.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ActiveSkill";
            go.transform.localPosition = new Vector3(i * (-1.29f), 0, 0);
        }
    }

    void SpawnBtnSoldier()
    {
        for (int i = 0; i < SaveVariable.arrFriendlyModelSelected.Count; i++)
        {
            GameObject go = Instantiate(_btnSoldier);
            // Only allow_cnum 1 sets isCheckFight.
            if (SaveVariable.arrFriendlyModelSelected[i].allow_cnum == 1)
            {
                go.GetComponent<BtnSoldiers>().isCheckFight = true;
            }
            else
            {
                go.GetComponent<BtnSoldiers>().isCheckFight = false;
            }

            // Model ids are 1-based; the button type is 0-based.
            go.GetComponent<BtnSoldiers>()._type = SaveVariable.arrFriendlyModelSelected[i].id - 1;
            go.GetComponent<BtnSoldiers>()._icon.SetSprite(SaveVariable.arrFriendlyModelSelected[i].photo_url2.Substring(0, SaveVariable.arrFriendlyModelSelected[i].photo_url2.IndexOf(".png")));
            go.GetComponent<BtnSoldiers>()._value.text = SaveVariable.arrFriendlyModelSelected[i].call_charges + "";
            go.GetComponent<BtnSoldiers>()._cd = SaveVariable.arrFriendlyModelSelected[i].call_cd;
            go.transform.parent = _posBtnSoldier;
            // Clicks send SpawnSoldier to the object tagged ControllerSpawn; no message is sent on
            // press down.
            go.GetComponent<tk2dUIItem>().sendMessageTarget = GameObject.FindGameObjectWithTag("ControllerSpawn");
            go.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "SpawnSoldier";
            go.GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = "";
            go.transform.localPosition = new Vector3(i * 1.1f, 0, 0);
        }
        SpawnBtnSkill();
    }

    /// <summary>
    /// Toggles between 1 and 1.5, mirrored into GameController.GameTimeScale; any other scale, such
    /// as 0 while paused, is left unchanged.
    /// </summary>
    void SwitchTimeScale(tk2dUIItem item)
    {
        AudioController.Play("Click");
        if (Time.timeScale == 1)
        {
            Time.timeScale = 1.5f;
            GameController.GameTimeScale = 1.5f;
            item.GetComponent<tk2dSprite>().SetSprite("jiasu_2.fw");
        }
        else if (Time.timeScale == 1.5f)
        {
            Time.timeScale = 1f;
            GameController.GameTimeScale = 1f;
            item.GetComponent<tk2dSprite>().SetSprite("jiasu_1.fw");
        }

    }

    void SettingBarEnergy()
    {
        // Applies the same division UpgradeEnergy would for each level above 1; saved level 4
        // gives 1/3.375, about 0.30 s.
        if (SaveVariable.arrDefenseLevel[4] > 1)
        {
            for (int i = 0; i < SaveVariable.arrDefenseLevel[4] - 1; i++)
            {
                _timeIncreaseEnergy = _timeIncreaseEnergy / 1.5f;
            }
        }
        // Example: index 2 has cap 100, so the background is 230 wide.
        bgEnergy.dimensions = new Vector2(30 + arrMaxEnergy[curentLevelEnergy] * 2, bgEnergy.dimensions.y);
    }

    /// <summary>
    /// The cost is 30 at index 0 and the previous level's cap otherwise, for example 50 when
    /// leaving index 1; Update shows the button at these same thresholds. Restarting IncreaseAuto
    /// directly adds a point now and schedules the next at the shorter interval. Called at index 3,
    /// this indexes past arrMaxEnergy.
    /// </summary>
    public void UpgradeEnergy()
    {
        if (curentLevelEnergy == 0)
        {
            curentEnergy -= 30;
        }
        else
        {
            curentEnergy -= arrMaxEnergy[curentLevelEnergy - 1];
        }
        curentLevelEnergy++;
        _timeIncreaseEnergy = _timeIncreaseEnergy / 1.5f;
        bgEnergy.dimensions = new Vector2(30 + arrMaxEnergy[curentLevelEnergy] * 2, bgEnergy.dimensions.y);
        CancelInvoke("IncreaseAuto");
        IncreaseAuto();
        btnUpgrade.SetActive(false);
    }

    /// <summary>
    /// Acts only when GameController.checkWin is set. It restores normal speed, marks the win,
    /// tells SpawnController's soldiers to celebrate, and shows the result 5 s later.
    /// </summary>
    public void WinStage()
    {
        if (GameController.checkWin)
        {
            Time.timeScale = 1;
            Invoke("ShowWin", 5f);
            GameController.isWin = true;
            GameObject.FindGameObjectWithTag("ControllerSpawn").GetComponent<SpawnController>().SoldierWin();
        }

    }
    void ShowWin()
    {
        TutorialController.indexTut++;
        // From level 3 on, every third level asks for a rating until the user has tried to rate;
        // otherwise, and on other levels, banner and full-screen ads are shown.
        if (SaveVariable._levelSelected > 2)
        {
            if (SaveVariable._levelSelected % 3 == 0)
            {
                if (!SaveVariable._isRate)
                {
                    UniRate.Instance.PromptIfNetworkAvailable();
                }
                else
                {
                    AdsController.ShowBanner();
                    AdsController.ShowFull();
                }
            }
            else
            {
                AdsController.ShowBanner();
                AdsController.ShowFull();
            }
        }
        _winOb.SetActive(true);
        int goldAward = 0;
        // Clearing the newest unlocked level pays award_gold, a replay pays max_gool; listPlot is
        // indexed from level 1.
        if (SaveVariable._levelSelected == SaveVariable._currentLevelMap)
        {
            goldAward = ReadDataController.listPlot[SaveVariable._levelSelected - 1].award_gold;
        }
        else
        {
            goldAward = ReadDataController.listPlot[SaveVariable._levelSelected - 1].max_gool;
        }
        AudioController.Play("Win");
        txtGoldAward.text = goldAward + "";
        txtGolddrop.text = SaveVariable._GoldInMap + "";
        txtDiamonDrop.text = SaveVariable._GemInMap + "";
        // Gems and gold picked up in the map, plus the award, go into the saved totals.
        SaveVariable._diamon += SaveVariable._GemInMap;
        SaveVariable._coin += SaveVariable._GoldInMap + goldAward;
    }

    void PauseGame()
    {
        AudioController.Play("Click");
        Time.timeScale = 0;
        _pauseDialog.SetActive(true);
    }
    /// <summary>
    /// Raised through PlayerController.OnGameOver; it freezes time and offers a revival first.
    /// </summary>
    void GameOver()
    {
        Time.timeScale = 0;
        ShowRevival();
    }

    void ShowRevival()
    {
        _revivalDialog.SetActive(true);
        // From() scales up from zero over 1 s, and SetUpdate(true) lets the tween run while
        // timeScale is 0.
        _revivalDialog.transform.DOScale(new Vector3(0, 0, 0), 1).From().SetEase(Ease.OutBack, 2, 2).SetUpdate(true);
    }

    /// <summary>
    /// Enemies loop their win animation and live soldiers die. Failure counters rise and the dialog
    /// animates in. Time then resumes at 1.
    /// </summary>
    public void ShowGameOver()
    {
        foreach (GameObject iEnemy in SpawnController.listEnemyCurrent)
        {
            if (iEnemy != null)
            {
                iEnemy.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "win", true);
            }
        }
        foreach (GameObject iSoldier in SpawnController.listSoldierCurrent)
        {
            if (iSoldier != null)
            {
                iSoldier.GetComponent<MeleeSollider>().Die();
            }
        }
        SaveVariable._TotalFailure++;
        SaveVariable._TotalFailureDaily++;
        GameController.isGameOver = true;
        AudioController.Play("Lost");
        _gameOverDialog.SetActive(true);
        if (SaveVariable._levelSelected > 2)
        {
            AdsController.ShowBanner();
            AdsController.ShowFull();
        }
        _gameOverDialog.transform.DOScale(new Vector3(0, 0, 0), 1).From().SetEase(Ease.OutBack, 2, 2).SetUpdate(true);
        Time.timeScale = 1;
    }
    public void ShowRevivalBuy()
    {
        _buyRevivalDialog.SetActive(true);
        _buyRevivalDialog.transform.DOScale(new Vector3(0, 0, 0), 1).From().SetEase(Ease.OutBack, 2, 2).SetUpdate(true);
    }

    public void LetGo()
    {
        AudioController.Play("Click");
        Application.LoadLevel("SelectHeroes");
        // Unlocks the next level when the played level was the newest one, up to 50.
        if (SaveVariable._currentLevelMap < 50 && SaveVariable._levelSelected == SaveVariable._currentLevelMap)
        {
            SaveVariable._currentLevelMap++;
        }
    }

    /// <summary>
    /// Does nothing while the button cools down, and starts the cooldown even when the item must be
    /// bought. With stock, it uses one and sends MaxHealth to the Player object. Without stock, it
    /// pauses and offers store item 0 for 2.
    /// </summary>
    public void UsePhoMai(tk2dUIItem Item)
    {
        AudioController.Play("Click");
        if (!Item.GetComponent<BtnSkills>().isCoudown)
        {
            Item.GetComponent<BtnSkills>().CoutDown();
            if (SaveVariable._phomai > 0)
            {
                SaveVariable._phomai--;
                GameObject.FindGameObjectWithTag("Player").SendMessage("MaxHealth");
            }
            else
            {
                Time.timeScale = 0;
                BuyItem(0, "goumai_nainao", 2, "Use to fill up the value of life", "Chease");
            }
        }
    }

    public void UseShield(tk2dUIItem Item)
    {
        AudioController.Play("Click");
        if (!Item.GetComponent<BtnSkills>().isCoudown)
        {
            Item.GetComponent<BtnSkills>().CoutDown();
            if (SaveVariable._shield > 0)
            {
                Debug.Log(arrMaxEnergy[curentLevelEnergy]);
                SaveVariable._shield--;
                int max;
                // 50 at index 0 is the same as arrMaxEnergy[0].
                if (curentLevelEnergy == 0)
                {
                    max = 50;
                }
                else
                {
                    max = arrMaxEnergy[curentLevelEnergy];
                }

                // Adds 25 if it fits under the cap, otherwise fills to the cap; with cap 75 and 60
                // energy, 60 > 50, so energy becomes 75.
                if (UIController.curentEnergy <= max - 25)
                {
                    UIController.curentEnergy += 25;
                }
                else
                {
                    UIController.curentEnergy = arrMaxEnergy[curentLevelEnergy];
                }
            }
            else
            {
                Time.timeScale = 0;
                BuyItem(1, "goumai_xunzhang", 2, "Increase 25-point in the value of honor, can be reused", "Shield Mana");
            }
        }
    }

    public void BuyDiamon()
    {
        _dialogBuyGold.SetActive(true);
        _dialogBuyGold.GetComponent<BuyDialogController>().Tab1Selected();
    }

    void Update()
    {
        txtValueEnergy.text = UIController.curentEnergy + "";
        txtPhoMai.text = SaveVariable._phomai + "";
        txtShield.text = SaveVariable._shield + "";

        // The bar grows 2 units per point from its 30-unit base.
        barEnergy.dimensions = new Vector2(UIController.curentEnergy * 2 + 30, barEnergy.dimensions.y);
        // Shows upgrade at the cost UpgradeEnergy charges: 30 at index 0, the previous cap at
        // indexes 1 and 2; at index 3 neither branch runs, so the button stays as UpgradeEnergy
        // left it, hidden.
        if (curentLevelEnergy == 0)
        {
            if (UIController.curentEnergy >= 30)
            {
                btnUpgrade.SetActive(true);
            }
            else
            {
                btnUpgrade.SetActive(false);
            }
            return;
        }
        else if (curentLevelEnergy != 3)
        {
            if (UIController.curentEnergy >= arrMaxEnergy[curentLevelEnergy - 1])
            {
                btnUpgrade.SetActive(true);
            }
            else
            {
                btnUpgrade.SetActive(false);
            }
            return;
        }

    }

}
