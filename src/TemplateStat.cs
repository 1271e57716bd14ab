using UnityEngine;

/// <summary>
/// A base stat of a template: min to max at item level 1, growing by minPerLevel to maxPerLevel per
/// further level.
/// </summary>
[System.Serializable]
public class TemplateStat
{
	public int statId;
	public int min;
	public int max;
	public int minPerLevel;
	public int maxPerLevel;

	/// <summary>
	/// Both ends inclusive, e.g. min 2, max 4, per level 1 to 2 at level 3 gives 4 to 8.
	/// </summary>
	public int GetRandomValue(int iLevel)
	{
		return Random.Range(min + minPerLevel * (iLevel - 1), max + maxPerLevel * (iLevel - 1) + 1);
	}
}
