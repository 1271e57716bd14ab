/*
 * Tab panel for instance maps: opening it sets the shared title and shows tutorial 6, and the
 * physical back button returns to PanelMain.
 */
using UnityEngine;

public class PanelInstance : sPanelTab
{
    [SerializeField]
    private ShareContent shareContent;

    public override void Open()
    {
        base.Open();

        shareContent.SetTitle("Instance");

        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(6);
    }

    public override void OnPhysicBackButtonDown()
    {
        UISystem.OpenPanel<PanelMain>();
    }
}
