using UnityEngine;

/// <summary>
/// Goods listed in the shop.
/// </summary>
public class ItemShopDatabase : MonoBehaviour
{
	public SellableItemInfo[] sellItems;
}
