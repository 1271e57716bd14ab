/*
 * Chest panel that shows the price or stock of three chests. Open calls Refresh once, logs the
 * screen and opens tutorial 8. Refresh reads the special chest data and the player's gold and
 * gems, coloring each price red when it cannot be paid and the soul chest count red at zero. Only
 * the gem chest timer is redrawn each frame in Update, so prices and soul count stay as drawn
 * until Refresh runs again, and OpenChest passes an index to the chest info popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelChest : sPanel
{

    [SerializeField]
    private ShareContent shareContent;

    #region NormalChest
    [SerializeField, Header("Normal Chest")]
    private Text normalChestRequire;

    #endregion

    #region SoulChest
    [SerializeField, Header("Soul Chest")]
    private Text soulChestCurrentCount;
    [SerializeField]
    private Text soulChestCurrentMonster;
    #endregion

    #region GemChest
    [SerializeField, Header("Gem Chest")]
    private Text gemChestRequire;
    [SerializeField]
    private Text gemChestTimeRequire;
    #endregion


    public override void Open()
    {
        base.Open();
        Refresh();
        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Chest");
        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(8);
    }

    public void Refresh()
    {
        SpecialChestDatabase specialChest = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        // Gold equal to the price counts as enough, so the price shows in yellow.
        if (gameData.gold >= specialChest.NormalChestPrice)
        {
            normalChestRequire.text = string.Format("<color=yellow>{0}</color>", specialChest.NormalChestPrice);
        }
        else
        {
            normalChestRequire.text = string.Format("<color=red>{0}</color>", specialChest.NormalChestPrice);
        }

        // With none left the count reads as a red 0 before the slash and maximum; any positive
        // count stays uncolored.
        if (specialChest.currentSoulChestCount > 0)
        {
            soulChestCurrentCount.text = string.Format("{0}/{1}", specialChest.currentSoulChestCount, specialChest.MaxSoulChest);
        }
        else
        {
            soulChestCurrentCount.text = string.Format("<color=red>{0}</color>/{1}", specialChest.currentSoulChestCount, specialChest.MaxSoulChest);
        }

        soulChestCurrentMonster.text = specialChest.currentSoulCountString;


        if (gameData.gem >= specialChest.GemChestPrice)
        {
            gemChestRequire.text = string.Format("<color=aqua>{0}</color>", specialChest.GemChestPrice);
        }
        else
        {
            gemChestRequire.text = string.Format("<color=red>{0}</color>", specialChest.GemChestPrice);
        }
    }

    /// <summary>
    /// Runs every frame so the gem chest countdown stays current; 125 seconds shows as 2:05.
    /// </summary>
    private void Update()
    {
        SpecialChestDatabase specialChest = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        // Zero or negative seconds means the gem chest can be opened now.
        if (specialChest.gemChestCurrentSecond <= 0)
        {
            gemChestTimeRequire.text = "Available";
        }
        else
        {
            gemChestTimeRequire.text = string.Format("Avaiable in {0}:{1:00}", specialChest.gemChestCurrentSecond / 60, specialChest.gemChestCurrentSecond % 60);
        }
    }

    public void OpenChest(int chestIndex)
    {

        // The index goes to the popup as given, with no range check here.
        UISystem.ShowPopup<PopupChestInfo>().LoadChest(chestIndex);
        
    }

}
