/*
 * Shop tab panel: on Open it sets the shared title, logs the screen and shows tutorial 4; the back
 * button returns to PanelMain.
 */
using UnityEngine;

public class PanelShop : sPanelTab
{
	[SerializeField]
	private ShareContent shareContent;

	public override void Open()
	{
		base.Open();

		shareContent.SetTitle("Shop");

		ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Shop");

        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(4);
    }

	public override void OnPhysicBackButtonDown()
	{
		UISystem.OpenPanel<PanelMain>();
	}
}
