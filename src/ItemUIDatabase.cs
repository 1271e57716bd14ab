using UnityEngine;

/// <summary>
/// Item look: one rarity per extra option count, and the background icon of each grade.
/// </summary>
public class ItemUIDatabase : MonoBehaviour
{
	[SerializeField] private ItemRarityInfo[] rarities;
	[SerializeField] private Sprite[] gradeIcons;

	public ItemRarityInfo GetRarity(int extraOptionCount)
	{
		return rarities[extraOptionCount];
	}

	/// <summary>
	/// Grade 0 is the plain background for stackables; grades past the list use the last icon.
	/// </summary>
	public Sprite GetGradeIcon(int grade)
	{
		return gradeIcons[Mathf.Clamp(grade, 0, gradeIcons.Length - 1)];
	}
}
