using UnityEngine;

/// <summary>
/// Name, text colour and border of one rarity.
/// </summary>
[System.Serializable]
public class ItemRarityInfo
{
	public string rarityName;
	public string rarityHexColor;
	public Sprite border;
}
