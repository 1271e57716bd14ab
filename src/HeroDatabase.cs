/*
 * Database entry holding the inspector-set hero list and the level experience table, with lookup
 * by hero id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HeroDatabase : BaseDatabase
{
	[SerializeField] List<HeroData> heroes;
	[SerializeField] LevelDatabase levelDatabase;

	/// <summary>
	/// Linear search for the first hero with this id, or null; the stored object itself is
	/// returned, so changes to it show in every later lookup.
	/// </summary>
	public HeroData GetHero(int id)
	{
		for (int i = 0; i < heroes.Count; i++)
		{
			if (heroes[i].Id == id)
			{
				return heroes[i];
			}
		}
		return null;
	}

	public LevelDatabase LevelDatabase { get { return levelDatabase; } }

	public override void Init()
	{
	}

	/// <summary>
	/// Reads one comma-separated row of 22 columns in the order of the chain below, from id and
	/// name through double-turn chance. Fewer columns throw IndexOutOfRangeException, a non-integer
	/// throws FormatException, extra columns are ignored, and a comma inside the name shifts every
	/// later column.
	/// </summary>
	HeroData GetHero(HeroData.Builder builder, string data)
	{
		string[] results = data.Split(',');
		int index = 0;
		builder.Build()
		.SetId(int.Parse(results[index]))
		.SetName(results[++index])
		.SetExpRate(int.Parse(results[++index]))
		.SetGoldRate(int.Parse(results[++index]))
		.SetLuckRate(int.Parse(results[++index]))
		.SetHP(int.Parse(results[++index]))
		.SetHPRecoveryPoint(int.Parse(results[++index]))
		.SetHPRecoveryPercent(int.Parse(results[++index]))
		.SetMinDamage(int.Parse(results[++index]))
		.SetMaxDamage(int.Parse(results[++index]))
		.SetCriticalChance(int.Parse(results[++index]))
		.SetAttackSpeed(int.Parse(results[++index]))
		.SetAttackRating(int.Parse(results[++index]))
		.SetEvasion(int.Parse(results[++index]))
		.SetDefense(int.Parse(results[++index]))
		.SetDamageReducePoint(int.Parse(results[++index]))
		.SetBlockChance(int.Parse(results[++index]))
		.SetBlockEffectChance(int.Parse(results[++index]))
		.SetDamageReflectPoint(int.Parse(results[++index]))
		.SetDamageReflectPercent(int.Parse(results[++index]))
		.SetLifeStealPercent(int.Parse(results[++index]))
		.SetDoubleTurnChance(int.Parse(results[++index]));

		return builder.GetUnit();
	}
}
