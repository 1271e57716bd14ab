using UnityEngine;

/// <summary>
/// How one stat is shown (statFormat takes the value as {0}), the name affixes it gives an item,
/// and its forge cost: valuePerPoint budget points buy one point of the stat.
/// </summary>
[System.Serializable]
public class ItemStatInfo
{
	public int statId;
	public string statName;
	public string statFormat;
	[SerializeField] private float valuePerPoint = 1;
	[SerializeField] private Affix[] affixes;

	public string GetPropertyDescription(int value)
	{
		return string.Format(statFormat, value);
	}

	/// <summary>
	/// The affix of the highest tier whose minValue the value reaches; empty below the first tier.
	/// Tiers are expected in ascending minValue.
	/// </summary>
	public string GetAffixes(int value)
	{
		string affix = string.Empty;
		for (int i = 0; i < affixes.Length; i++)
		{
			if (value >= affixes[i].minValue)
			{
				affix = affixes[i].affix;
			}
		}
		return affix;
	}

	/// <summary>
	/// Converts a forge budget into stat points, at least 1; usedValue is the budget those points
	/// cost. E.g. 120 at 10 per point gives 12.
	/// </summary>
	public int GetStatAmountByValue(int value, out int usedValue)
	{
		int amount = Mathf.Max(1, (int)(value / valuePerPoint));
		usedValue = (int)(amount * valuePerPoint);
		return amount;
	}

	[System.Serializable]
	public class Affix
	{
		public int minValue;
		public string affix;
	}
}
