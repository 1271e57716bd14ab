/*
 * Main menu panel: on Open it sets the shared title, logs the screen and shows tutorial 1.
 * OpenShop, OpenAlchemy and the similar methods switch to other panels, and OpenAdventure also
 * refreshes the adventure panel's tab.
 */
using UnityEngine;

public class PanelMain : sPanel
{
    [SerializeField]
    private ShareContent shareContent;

    public override void Open()
	{
		base.Open();

        shareContent.SetTitle("Main Menu");

		ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Main Menu");

        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(1);
    }

	public void OpenAdventure()
	{
		UISystem.OpenPanel<PanelAdventure>().RefreshTab();
	}

	public void OpenShop()
	{
		UISystem.OpenPanel<PanelShop>();
	}

    public void OpenInstanceMap()
    {
        UISystem.OpenPanel<PanelInstance>();
    }

	public void OpenAlchemy()
	{
		UISystem.OpenPanel<PanelAlchemy>();
	}

    public void OpenChest()
    {
        UISystem.OpenPanel<PanelChest>();
    }

	public override void OnPhysicBackButtonDown()
	{
		// Here the physical back button shows the quit popup and runs its CheckRate instead of
		// moving to another panel.
		UISystem.ShowPopup<PopupQuit>().CheckRate();
    }

	public void OpenLeaderboard()
	{
	}

	public void OpenForgottenTower()
	{
		UISystem.OpenPanel<PanelForgottenTower>();
	}
}
