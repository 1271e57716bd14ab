/*
 * Shows one chest view at a time: LoadChest hides the others, activates chestUIs[chestId] and
 * calls its Load. ForceClose refreshes PanelChest, and the physical back button does nothing.
 */
using UnityEngine;


public class PopupChestInfo : sPopup
{
    [SerializeField]
    private ChestInfoUI[] chestUIs;

    public void LoadChest(int chestId)
    {
        foreach (ChestInfoUI chestUI in chestUIs)
        {
            if (chestUI.gameObject.activeInHierarchy)
            {
                chestUI.gameObject.SetActive(false);
            }
        }
        chestUIs[chestId].gameObject.SetActive(true);
        chestUIs[chestId].Load();
    }


    public override void ForceClose()
    {
        base.ForceClose();
        UISystem.GetPanel<PanelChest>().Refresh();
    }

    public override void OnPhysicBackButtonDown()
    {
        
    }
}
