/// <summary>
/// One item type; stackable items go to the misc bag instead of being forged.
/// </summary>
[System.Serializable]
public class ItemType
{
	public int id;
	public string name;
	public bool stackable;
}
