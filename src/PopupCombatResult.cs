/*
 * Shows the result of a fight in one popup with three layouts, win, lose and MMR, chosen by
 * toggling winObj, loseObj and mmrObj. The win path both displays the reward and applies it to
 * gameData, then saves and logs analytics events. Each Show call starts WaitToEnd, which blocks UI
 * input briefly, may open an ad after a win subject to a cooldown, and then reveals the
 * tap-to-skip prompt. ShowDamageResult scales two bars against the larger damage, and the Return
 * methods close this popup and PopupCombat and clear the popup stack before opening a panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupCombatResult : sPopup
{
    [SerializeField]
    private Text headerText;

    [SerializeField]
    private Image logo;

    [SerializeField]
    [Header("Win")]
    private GameObject winObj;
    [SerializeField]
    private Sprite logoWin;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private Text gemText;
    [SerializeField]
    private Text expText;
    [SerializeField]
    private Text soulText;
    [SerializeField]
    private ItemEquipmentUIFactory factory;
    [SerializeField]
    private Transform root;

    [SerializeField]
    [Header("Lose")]
    private GameObject loseObj;
    [SerializeField]
    private Sprite logoLose;

    [SerializeField]
    private GameObject tapToSkip;

    [Header("MMR")]

    [SerializeField]
    private GameObject mmrObj;
    [SerializeField]
    private Text myMMR;
    [SerializeField]
    private Text opMMR;
    [SerializeField]
    private Text myDamageText;
    [SerializeField]
    private Image myDamageImg;
    [SerializeField]
    private Text opDamageText;
    [SerializeField]
    private Image opDamageImg;

    /// <summary>
    /// Compared in WaitToEnd against the difference in UISystem session time, so it uses the same
    /// unit as GetSessionTime.
    /// </summary>
    [SerializeField]
    private float adsTimeCooldown;

    /// <summary>
    /// Starts at 0, so the first ad appears after a win once session time passes the cooldown.
    /// </summary>
    private int lastAdsTime;

    public override void Init()
    {
        base.Init();
        // The item factory is set up once here; each Show method calls ClearAll to drop entries
        // from the previous result.
        factory.Init();
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Applies the reward as well as showing it: currency, soul and items are added to gameData
    /// each time this is called, so one reward must be shown once.
    /// </summary>
    public void ShowWinResult(CombatReward reward)
    {
        headerText.text = "Obtain reward";
        logo.sprite = logoWin;

        factory.ClearAll();
        winObj.SetActive(true);
        loseObj.SetActive(false);
        mmrObj.SetActive(false);

        SoundSystem.soundBGs.Stop();
        SoundSystem.soundEffects.PlaySoundEffect("bg_win");

        //Show reward

        goldText.text = reward.goldAdd.ToString();
        gemText.text = reward.gemAdd.ToString();
        // At or past the level cap there is no next-level requirement, so the percentage is shown
        // as 0.
        if (GameSystem.gameData.level >=
            DatabaseSystem.Get<HeroDatabase>().LevelDatabase.levelCap)
        {
            expText.text = string.Format( "{0}\n({1:F2}%)", reward.expAdd, 0 ); //max level
        }
        else
        {
            int reqExp = DatabaseSystem.Get<HeroDatabase>().LevelDatabase.GetNextLevelExp( GameSystem.gameData.level );
            // Float math avoids integer truncation: expAdd 50 with reqExp 200 shows "50" and
            // "(25.00%)".
            expText.text = string.Format( "{0}\n({1:F2}%)", reward.expAdd, reward.expAdd * 100f / reqExp );
        }
        
        soulText.text = reward.soulAdd.ToString();

        //Add Reward
        GameSystem.gameData.exp += reward.expAdd;
        GameSystem.gameData.gold += reward.goldAdd;
        GameSystem.gameData.gem += reward.gemAdd;

        DatabaseSystem.Get<RewardDatabase>().SpecialChest.AddSoulToChest( reward.soulAdd );

        foreach (ItemData data in reward.items)
        {
            var ui = factory.GetInstance(root);
            // Anything not ItemEquipmentData is treated as stackable for both the UI entry and the
            // inventory.
            if (data is ItemEquipmentData)
            {
                ui.LoadItem((ItemEquipmentData)data);
                GameSystem.gameData.Inventory.AddEquipItem((ItemEquipmentData)data);
            }
            else
            {
                ui.LoadItem(data as ItemStackableData);
                GameSystem.gameData.Inventory.AddMiscItem(data as ItemStackableData);
            }
        }

        // One save after all currency and items are added keeps them persisted together.
        GameSystem.gameData.Save();

        //Log
        if (reward.goldAdd > 0)
        {
            // Analytics events are sent only for amounts above zero.
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent( "Combating", "Combat Result", "Get gold", reward.goldAdd );
        }

        if (reward.expAdd > 0)
        {
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent( "Combating", "Combat Result", "Get exp", reward.expAdd );
        }

        if (reward.gemAdd > 0)
        {
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent( "Combating", "Combat Result", "Get gem", reward.gemAdd );
        }

        if (reward.soulAdd > 0)
        {
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent( "Combating", "Combat Result", "Get soul", reward.soulAdd );
        }
        
        UISystem.ShowPopup<PopupRate>().CheckClose();

        StartCoroutine(WaitToEnd(true));
    }

    /// <summary>
    /// The lose path grants nothing and does not save.
    /// </summary>
    public void ShowLoseResult()
    {
        headerText.text = "Try again";
        logo.sprite = logoLose;

        factory.ClearAll();

        SoundSystem.soundBGs.Stop();
        SoundSystem.soundEffects.PlaySoundEffect("bg_lose");

        winObj.SetActive(false);
        loseObj.SetActive(true);
        mmrObj.SetActive(false);

        StartCoroutine(WaitToEnd(false));
    }

    /// <summary>
    /// MMR values are signed changes: zero or positive shows green with a '+', negative shows red
    /// with its own minus sign, so 0 gives "+0" and -12 gives "-12".
    /// </summary>
    public void ShowMMRResult(bool isWin, int myMMR, int oppMMR)
    {
        headerText.text = "Battle Report";
        SoundSystem.soundBGs.Stop();

        factory.ClearAll();

        if (isWin)
        {
            SoundSystem.soundEffects.PlaySoundEffect("bg_win");
        }
        else
        {
            SoundSystem.soundEffects.PlaySoundEffect("bg_lose");
        }

        winObj.SetActive(false);
        loseObj.SetActive(false);
        mmrObj.SetActive(true);

        if (myMMR >= 0)
        {
            this.myMMR.text = string.Format( "Your point <color=#01ff13>+{0}</color>", myMMR );
        }
        else
        {
            this.myMMR.text = string.Format( "Your point <color=#f64000>{0}</color>", myMMR );
        }

        if (oppMMR >= 0)
        {
            opMMR.text = string.Format( "Opp's point <color=#01ff13>+{0}</color>", oppMMR );
        }
        else
        {
            opMMR.text = string.Format( "Opp's point <color=#f64000>{0}</color>", oppMMR );
        }

        StartCoroutine( WaitToEnd( isWin ) );
    }

    /// <summary>
    /// The larger damage fills its bar and the other gets the ratio: my 300 and opponent 120 give
    /// bars 1 and 0.4. The first branch needs myDamage above opDamage, so its divisor is never
    /// zero, and a nonzero tie falls to the else branch with both bars full.
    /// </summary>
    public void ShowDamageResult(int myDamage, int opDamage)
    {
        myDamageText.text = myDamage.ToString();
        opDamageText.text = opDamage.ToString();

        if (myDamage > opDamage)
        {
            myDamageImg.fillAmount = 1;
            opDamageImg.fillAmount = opDamage * 1f / myDamage;
        }
        else
        {
            opDamageImg.fillAmount = 1;
            // Both at 0 count as equal, so both bars are full.
            myDamageImg.fillAmount = opDamage > 0 ? myDamage * 1f / opDamage : 1f;
        }
    }

    /// <summary>
    /// Input is disabled for 0.6 seconds so a tap cannot skip the result at once; after a win an ad
    /// opens only when the cooldown has passed since the last one.
    /// </summary>
    IEnumerator WaitToEnd(bool win)
    {
        UISystem.EnableUIInteractive(false);
        tapToSkip.SetActive(false);

        yield return Utils.Yielder.GetTimeYielder(0.6f);

        if (win)
        {
            if (UISystem.Instance.GetSessionTime() - lastAdsTime > adsTimeCooldown)
            {
                lastAdsTime = UISystem.Instance.GetSessionTime();
                UISystem.ShowPopup<PopupAds>();
            }
        }
        
        UISystem.EnableUIInteractive(true);
        tapToSkip.SetActive(true);
    }

    public override void ForceClose()
    {
        base.ForceClose();
        // Restores panels hidden during combat and hides the banner ad.
        UISystem.TemporaryHidePanel(false);
        ThirdPartySystem.Get<GoogleAdmob>().HideBanner();
    }

    /// <summary>
    /// Empty so the hardware back button does nothing on this popup.
    /// </summary>
    public override void OnPhysicBackButtonDown(){ }

    /// <summary>
    /// Closes this popup and PopupCombat and clears the popup stack, so each Return method opens
    /// its panel with no popups left behind.
    /// </summary>
    public void CloseAll()
    {
        Close();
        UISystem.GetPopup<PopupCombat>().Close();
        UISystem.ClearPopupStack();
    }

    public void ReturnMainMenu()
    {
        CloseAll();
        UISystem.OpenPanel<PanelMain>();
    }

    public void ReturnEquipment()
    {
        CloseAll();
        UISystem.OpenPanel<PanelEquipment>();
    }

    public void ReturnAlchemy()
    {
        CloseAll();
        UISystem.OpenPanel<PanelAlchemy>();
    }

    public void ReturnShop()
    {
        CloseAll();
        UISystem.OpenPanel<PanelShop>();
    }
}
