/*
 * Adventure panel: on open it sets the shared title, logs the screen and opens tutorial 5, and the
 * back button walks back through the tabs.
 */
using UnityEngine;

public class PanelAdventure : sPanelTab
{
    [SerializeField]
    private ShareContent shareContent;

    public override void Open()
    {
        base.Open();
        shareContent.SetTitle("Adventure");
        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Adventure");
        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(5);
    }

    public override void DefaultActionOnOpen()
    {
        base.DefaultActionOnOpen();
    }

    public override void OnPhysicBackButtonDown()
    {
        // From tab 0 the back button leaves to the main panel instead.
        if (currentIndex > 0)
        {
            OpenTab(currentIndex - 1);
        }
        else
        {
            UISystem.OpenPanel<PanelMain>();
        }
    }
}
