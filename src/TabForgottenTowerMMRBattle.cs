/*
 * Shows matchmaking opponents in a set of unit slots, lets the player select one, pay gems to see
 * more of its details, and start a battle against it. Init must run before Open, because it gives
 * this tab to every slot and to the info panel, and they call back into it. The first Open clears
 * the slots and forces an opponent request, and its callback fills each slot from the stored
 * opponent data. The selected slot is shared state used by the unlock, battle and mark-as-dead
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabForgottenTowerMMRBattle : sTab
{
    private float expireTime;
    [SerializeField]
    private float refreshTime;
    /// <summary>
    /// Time.time of the last opponent request, which is the start of the refresh cooldown.
    /// </summary>
    private float curTime = 0;
    [SerializeField]
    private MMRBattleUnitUI[] units;
    [SerializeField]
    private MMRUnitAdditionInfo unitInfo;
    [SerializeField]
    private GameObject battleButton;
    private float remainTime;
    private MMRBattleUnitUI selectedUI;
    /// <summary>
    /// Only the first Open resets the slots and fetches opponents, so reopening the tab keeps the
    /// current list.
    /// </summary>
    bool firstTime = true;
    public override void Init()
    {
        base.Init();
        foreach (MMRBattleUnitUI ui in units) {
            ui.SetConfig(this);
        }
        this.unitInfo.SetConfig(this);
    }

    public override void Open()
    {
        base.Open();
        if (this.firstTime)
        {
            foreach (MMRBattleUnitUI ui in units)
            {
                ui.SetData(null);
            }
            this.unitInfo.ClearMessage();
            this.firstTime = false;
            this.RefreshEnemy(true);
        }
        
    }

    #region Load data
    public void RefreshEnemy(bool forceRefresh = false) {
        // Example: refreshTime 30, last request at 100, now 112 gives 112-100 < 30, so the request
        // is refused and the message reads "18s", truncated by the int cast.
        if (!forceRefresh && Time.time - this.curTime < this.refreshTime) {
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog("Refresh MMR", "You need to wait " + ((int)(this.curTime - Time.time + this.refreshTime) )+"s to refresh");
            return;
        }
        NetworkSystem.API.RequestMMROpponent(OnRequestMMROpponentCallback);
        UISystem.ShowPopup<PopupLoading>();
        // The cooldown starts when the request is sent, so a failed request also starts it.
        this.curTime = Time.time;
    }

    private void OnRequestMMROpponentCallback(int code)
    {
        
        if (code == ConnectAPI.Code.EXECUTE_SUCCESS)
        {
            this.unitInfo.ShowSelectHeroMessage();
            MMROpponentData data = NetworkSystem.UserData.oppData;
            // data.datas must hold at least units.Length entries, one for each slot in order.
            for (int i = 0; i < this.units.Length; i++)
            {
                this.units[i].SetData(data.datas[i]);
            }
        }
        else {
            Debug.Log(code);
            this.unitInfo.ShowConnectionError();
        }
        // The loading popup opened in RefreshEnemy closes on both success and error.
        UISystem.ClosePopup<PopupLoading>();
    }


    public void SelectMMRUnitInfo(MMRBattleUnitUI ui) {
        // The old highlight is always removed. A null or dead ui leaves selectedUI as it was and
        // only hides the battle button.
        if (this.selectedUI != null) {
            this.selectedUI.SetSelected(false);
        }
        if (ui != null && !ui.IsDead)
        {
            this.selectedUI = ui;
            this.selectedUI.SetSelected(true);
            this.unitInfo.SetSelected(this.selectedUI);
            this.battleButton.SetActive(true);
        }
        else {
            this.battleButton.SetActive(false);
        }
    }

    public void UnlockCurrentHeroUI()
    {
        if (this.selectedUI != null && !this.selectedUI.IsDead && this.selectedUI.IsLockExternalInfo)
        {
            // Unlocking costs 5 gems. Below that, the player is offered the free-gems popup.
            if (GameSystem.gameData.gem >= 5)
            {
                UISystem.ShowPopup<PopupDialog>().ShowOptionDialog("Unlock Information", string.Format("Do you want to pay <color=aqua>5 gems</color> to get more information of [{0}] ?", this.selectedUI.OppData.name), "Ok", "Cancel", OnUnlockSuccess);
            }
            else {
                UISystem.ShowPopup<PopupDialog>().ShowOptionDialog("Not enough Gems", string.Format("Out of gems !", this.selectedUI.OppData.name), "Get more", "Cancel", OnGetMoreGemSuccess);
            }
        }
    }

    private void OnUnlockSuccess() {
        GameSystem.gameData.gem -= 5;
        this.selectedUI.Unlock();
        this.unitInfo.RefreshInfo();
    }

    private void OnGetMoreGemSuccess() {
        UISystem.ShowPopup<PopupFreeGems>();
    }

    public void Battle()
    {
        if (this.selectedUI != null && !this.selectedUI.IsDead) {
            UISystem.ShowPopup<PopupCombatLeaderboard>().LoadCombatLeaderboard(this.selectedUI.OppData.uid);
        }
    }


    /// <summary>
    /// Marking as dead also calls SelectMMRUnitInfo(null), which removes the highlight and hides
    /// the battle button.
    /// </summary>
    public void MarkSelectedOppAsDead(bool dead) {
        if (dead)
        {
            this.selectedUI.MarkAsDie();
            this.unitInfo.RefreshInfo();

            this.battleButton.SetActive(false);
            this.SelectMMRUnitInfo(null);
        }
        else {
            this.unitInfo.RefreshInfo();
        }
    }

    public void BackToInfo() {
        UISystem.GetPanel<PanelForgottenTower>().OpenTab(0);
    }
    #endregion

}
