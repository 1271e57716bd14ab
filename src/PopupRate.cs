/*
 * A rating prompt that closes itself when the session is too short or the player has opted out;
 * that opt-out is stored in PlayerPrefs.
 */
using UnityEngine;

public class PopupRate : sPopup
{
	[SerializeField]
	private int minSessionTime;

	[SerializeField]
	private int addedTime;

	[SerializeField]
	private string androidRate;

	[SerializeField]
	private string iosRate;

	[SerializeField]
	private string wpRate;

	private bool allowRatePopup;

	private string key_rate = "__Rate__";

	public override void Init()
	{
		base.Init();
		// A missing key defaults to 1, so prompting is allowed until DisableRate writes 0.
		allowRatePopup = PlayerPrefs.GetInt(key_rate, 1) == 1;
	}

	public override void Show()
	{
		base.Show();
	}

	public override void OnPhysicBackButtonDown()
	{
	}

	public void CheckClose()
	{
		if (UISystem.Instance.GetSessionTime() < minSessionTime || !allowRatePopup)
		{
			Close();
		}
	}

	public void Rate()
	{
		Application.OpenURL(androidRate);
		DisableRate();
		Close();
	}

	public void Later()
	{
		// This postpones the prompt for the current run only, because the raised threshold is not
		// saved.
		minSessionTime += addedTime;
		Close();
	}

	public void Never()
	{
		DisableRate();
		Close();
	}

	private void DisableRate()
	{
		allowRatePopup = false;
		PlayerPrefs.SetInt(key_rate, 0);
		PlayerPrefs.Save();
	}
}
