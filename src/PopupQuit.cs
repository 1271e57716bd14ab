/*
 * A quit confirmation popup; the back button is ignored, and Quit ends the application.
 */
using UnityEngine;

public class PopupQuit : sPopup
{
	public override void Show()
	{
		base.Show();
	}

	public void CheckRate()
	{
		UISystem.ShowPopup<PopupRate>().CheckClose();
	}

	public override void OnPhysicBackButtonDown()
	{
	}

	public void Quit()
	{
		Application.Quit();
	}
}
