
/// <summary>
/// Runs the callback given to LoadPopup at most once on Sell, then closes.
/// </summary>
public class PopupSellAll : sPopup
{
	private OnAction callback;

	public void LoadPopup(OnAction callback)
	{
		this.callback = callback;
	}

	public void Sell()
	{
		if (callback != null)
		{
			callback();
			callback = null;
		}
		Close();
	}
}
