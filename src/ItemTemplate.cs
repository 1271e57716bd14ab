using UnityEngine;

/// <summary>
/// Shared data of one item kind: type, name, price, stack size, base stats and one icon per grade.
/// </summary>
[System.Serializable]
public class ItemTemplate
{
	public int templateId;
	public int typeId;
	public string baseName;
	public string description;
	public int basePrice;
	public int goldPerLevel;
	public int maxQuantity;
	public TemplateStat[] baseStats;
	[SerializeField] private Sprite[] icons;

	/// <summary>
	/// Grade 1 is the first icon; grades outside the list use the nearest one.
	/// </summary>
	public Sprite GetItemIconAtGrade(int grade)
	{
		return icons[Mathf.Clamp(grade - 1, 0, icons.Length - 1)];
	}
}
