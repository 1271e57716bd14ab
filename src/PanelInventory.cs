/*
 * Tabbed inventory panel that logs its screen on Init. On Open it sets the shared title, reloads
 * the current tab and shows tutorial 3; reloading and selling act on whichever tab is current.
 */
using UnityEngine;

public class PanelInventory : sPanelTab
{
    [SerializeField]
    private ShareContent shareContent;

    public override void Init()
    {
        base.Init();
        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Inventory");
    }

    public override void Open()
    {
        base.Open();

        shareContent.SetTitle("Inventory");

        ReloadInventory();

        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(3);
    }

    /// <summary>
    /// The current tab must implement InventoryFunc, or the cast yields null and the call throws.
    /// </summary>
    public void ReloadInventory()
    {
        (tabs[currentIndex] as InventoryFunc).Reload();
    }

    public override void OnPhysicBackButtonDown()
    {
        UISystem.OpenPanel<PanelMain>();
    }

    public void OpenSellPopup()
    {
        // SellAll is passed as the callback, so the sale acts on the tab that is current when the
        // popup invokes it.
        UISystem.ShowPopup<PopupSellAll>().LoadPopup(SellAll);
    }

    public void SellAll()
    {
        (tabs[currentIndex] as InventoryFunc).SellAll();
    }
}
