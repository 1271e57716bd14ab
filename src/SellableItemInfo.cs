/// <summary>
/// One shop entry: a template id and how many come in it.
/// </summary>
[System.Serializable]
public class SellableItemInfo
{
	public int itemId;
	public int quantity;
}
