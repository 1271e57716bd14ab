/*
 * Creates equipment with random stats and later improves it by enhancing, which raises item level,
 * or upgrading, which raises grade. Both forge methods split an overall level into item level and
 * grade and roll base stats from the item template. They then draw distinct extra stats from those
 * unlocked at that level, sizing each from a random budget converted through the stat database.
 * All methods share one builder and several cache lists, so each call overwrites what the previous
 * one left in them. Enhance and upgrade succeed on a roll against a chance that shrinks as grade
 * and level rise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemGenerator : MonoBehaviour {
	[SerializeField]private ItemStatForgeValue[] statForceValues;
	[SerializeField]private ItemOptionCountChance[] optionCountChances;

	private ItemEquipmentData.Builder itemBuilder = new ItemEquipmentData.Builder();

	private List<ItemPropertyValue> baseProperties = new List<ItemPropertyValue>();
	private List<ItemPropertyValue> extraProperties = new List<ItemPropertyValue>();

	private List<ItemStatForgeValue> cacheListForge = new List<ItemStatForgeValue>();

	public ItemEquipmentData ForgeItemFromMonster(int templateId, int iLevel, int magicFindValue){
		// Item level and grade come from iLevel; iLevel 25 gives item level 5 and grade 3, while
		// iLevel 20 gives item level 10 and grade 2 after the decrement.
		int itemlevel = (iLevel - 1) % 10 + 1;
		int grade = iLevel / 10 + 1;
		if (itemlevel % 10 == 0){
			grade--;
		}

		itemBuilder.CreateItem();
		itemBuilder.SetTemplateId(templateId);
		itemBuilder.SetItemLevel(itemlevel);
		itemBuilder.SetItemGrade(grade);

		baseProperties.Clear();
		extraProperties.Clear();

		ItemStatDatabase statDb = DatabaseSystem.Get<ItemDatabase>().statDatabase;
		ItemTemplate itemTemplate = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(templateId);

		for (int i = 0; i < itemTemplate.baseStats.Length; i++){
			baseProperties.Add(new ItemPropertyValue(itemTemplate.baseStats[i].statId, itemTemplate.baseStats[i].GetRandomValue(iLevel)));
		}

		// The drop gets extra stats when a roll in 0 to 1999 falls below 1000 plus magicFindValue:
		// with a magic find of 0 that happens half the time, and from 1000 upward it always
		// happens.
		int totalChance = 1000 + magicFindValue;
		if (UnityEngine.Random.Range(0, 2000) < totalChance){	//couldn't be over 2000
			int maxCount = GetItemOptionChance(iLevel);

			FetchAllAvaiableOptions(iLevel);

			//AutoStatValue = Level * Random(5 to 45)
			int sum = UnityEngine.Random.Range(5, 45);

			// Unity's integer Range excludes its upper bound, so the factors run from 5 to 44 and
			// from 1 to iLevel - 1; at iLevel 1, Range(1, 1) yields 1.
			sum *= UnityEngine.Random.Range(1, iLevel);

			// Each pick removes the stat from cacheListForge, so one item never gets the same
			// extra stat twice; this needs at least maxCount stats unlocked at iLevel.
			for (int i = 0; i < maxCount; i++){
				int randIndex = UnityEngine.Random.Range(0, cacheListForge.Count);
				var statData = statDb.GetStat(cacheListForge[randIndex].itemStatId);

				// Each stat takes 50 to 75 percent of the shared budget, so with a budget of 200 a
				// stat gets 100 to 150 before conversion.
				float percentValue = UnityEngine.Random.Range(0.5f, 0.75f);
				int statValueSum = (int)(percentValue * sum);

				//convert AutoStatValue back into StatValue
				int refStatValue;
				statValueSum = statData.GetStatAmountByValue(statValueSum, out refStatValue);

				extraProperties.Add(new ItemPropertyValue(cacheListForge[randIndex].itemStatId, statValueSum));

				cacheListForge.RemoveAt(randIndex);
			}

			itemBuilder.SetExtraProperties(extraProperties.ToArray());
		}

		itemBuilder.SetBaseProperties(baseProperties.ToArray());

		return itemBuilder.Build();
	}

	public ItemEquipmentData ForgeCustomizeItem(int templateId, int iLevel, int minOption, int maxOption){
		int itemlevel = (iLevel - 1) % 10 + 1;
		int grade = iLevel / 10 + 1;
		if (itemlevel % 10 == 0){
			grade--;
		}

		itemBuilder.CreateItem();
		itemBuilder.SetTemplateId(templateId);
		itemBuilder.SetItemLevel(itemlevel);
		itemBuilder.SetItemGrade(grade);

		baseProperties.Clear();
		extraProperties.Clear();

		ItemStatDatabase statDb = DatabaseSystem.Get<ItemDatabase>().statDatabase;
		ItemTemplate itemTemplate = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(templateId);

		for (int i = 0; i < itemTemplate.baseStats.Length; i++){
			baseProperties.Add(new ItemPropertyValue(itemTemplate.baseStats[i].statId, itemTemplate.baseStats[i].GetRandomValue(iLevel)));
		}

		int maxCount = UnityEngine.Random.Range(minOption, maxOption + 1);

		FetchAllAvaiableOptions(iLevel);

		//AutoStatValue = Level * Random(10 to 50)
		int sum = UnityEngine.Random.Range (10, 50);

		sum *= UnityEngine.Random.Range(1, iLevel);

		for (int i = 0; i < maxCount; i++){
			//pick random
			int randIndex = UnityEngine.Random.Range(0, cacheListForge.Count);
			var statData = statDb.GetStat(cacheListForge[randIndex].itemStatId);

			float percentValue = UnityEngine.Random.Range(0.05f, 0.85f);
			int statValueSum = (int)(percentValue * sum);

			//convert AutoStatValue back into StatValue
			int refStatValue;
			statValueSum = statData.GetStatAmountByValue(statValueSum, out refStatValue);
			extraProperties.Add(new ItemPropertyValue(cacheListForge[randIndex].itemStatId, statValueSum));

			cacheListForge.RemoveAt(randIndex);
		}

		itemBuilder.SetExtraProperties(extraProperties.ToArray());
		itemBuilder.SetBaseProperties(baseProperties.ToArray());

		return itemBuilder.Build();
	}

	/// <summary>
	/// Tiers are expected in rising minILevel order. The first tier whose minILevel exceeds ilevel
	/// stops the scan and the tier before it is used; past the last threshold, the last tier
	/// applies. With thresholds 1, 10 and 20, ilevel 15 uses the 10 tier and ilevel 25 uses the 20
	/// tier. If the chosen tier yields no count, the last tier is rolled, and 1 is the final
	/// fallback.
	/// </summary>
	public int GetItemOptionChance(int ilevel){
		if (optionCountChances.Length == 0)
			return 1;

		ItemOptionCount iOC = null;
		for (int i = 1; i < optionCountChances.Length; i++){
			if (optionCountChances[i].minILevel > ilevel){
				iOC = optionCountChances[i - 1].GetOptionCount();
				break;
			}
		}

		if (iOC == null){
			iOC = optionCountChances[optionCountChances.Length - 1].GetOptionCount();
		}

		return iOC == null ? 1 : iOC.optionCount;
	}

	/// <summary>
	/// Uses the same tier lookup as GetItemOptionChance but returns the tier's largest count
	/// instead of rolling one.
	/// </summary>
	public int GetMaxOptionChanceWithLevel(int ilevel){
		if (optionCountChances.Length == 0)
			return 1;

		for (int i = 1; i < optionCountChances.Length; i++){
			if (optionCountChances[i].minILevel > ilevel){
				return optionCountChances[i - 1].GetMaxOptionCount();
			}
		}

		return (optionCountChances[optionCountChances.Length - 1].GetMaxOptionCount());
	}

	private void FetchAllAvaiableOptions(int iLevel){
		cacheListForge.Clear();

		foreach (ItemStatForgeValue value in statForceValues){
			if (value.minILevelUnlock <= iLevel){
				cacheListForge.Add(value);
			}
		}
	}

	//===============ENHANCE

	private float getItemEnhanceChance(ItemEquipmentData item){
		// Each grade above 1 costs ten steps of startChanceLost and then raises the step by 0.12;
		// each item level above 1 costs one step at the final size. For grade 2, level 3: 100 -
		// 2.5 = 97.5, the step becomes 0.37, then 97.5 - 0.74 = 96.76.
		float totalChance = 100;
		float startChanceLost = 0.25f;

		for (int i = 1; i < item.IGrade; i++){
			for (int j = 0; j < 10; j++){
				totalChance -= startChanceLost;
			}

			startChanceLost += 0.12f;
		}

		for (int i = 1; i < item.ILevel; i++){
			totalChance -= startChanceLost;
		}
		return totalChance;
	}

	public bool EnhanceItem(ItemEquipmentData item){
		if (UnityEngine.Random.Range(0f, 100f) < getItemEnhanceChance(item)){
			ItemTemplate itemTemplate = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(item.TemplateId);

			// Base property j grows by a roll between template stat j's min and max inclusive, so
			// basePs must keep the template's stat order.
			for (int j = 0; j < item.basePs.Length; j++){
				int value = UnityEngine.Random.Range(itemTemplate.baseStats[j].min, itemTemplate.baseStats[j].max + 1);
				item.basePs[j].value += value;
			}

			item.ilevel++;

			return true;
		}

		return false;
	}

	//===============UPGRADE

	private float getItemUpgradeChance(ItemEquipmentData item){
		// Each grade above 1 subtracts a step that grows by 1.5 each time: grade 3 gives 100 - 2.5
		// - 4.0 = 93.5.
		float totalChance = 100;
		float startChanceLost = 2.5f;

		for (int i = 1; i < item.IGrade; i++){
			totalChance -= startChanceLost;
			startChanceLost += 1.5f;
		}

		return totalChance;
	}

	public bool UpgradeItem(ItemEquipmentData item){
		ItemStatDatabase statDb = DatabaseSystem.Get<ItemDatabase>().statDatabase;

		if (UnityEngine.Random.Range(0f, 100f) < getItemUpgradeChance(item)){
			ItemStatInfo infoData;

			ItemStatForgeValue randomValueForInsert;
			// Rebuilds the overall level from grade and item level, the inverse of the split done
			// when forging: grade 2 with item level 4 gives 14.
			int iLevel = (item.iGrade - 1) * 10 + item.ILevel;

			if (item.extraOptionCount < 6){
				// The chance of gaining an extra stat drops 26 per existing extra and rises 6 per
				// grade: three extras at grade 2 give 100 - 78 + 12 = 34.
				float curChance = 100 - (item.extraOptionCount * 26) + item.iGrade * 6;

				//add sub stat if not full
				if(UnityEngine.Random.Range(0f, 100f) < curChance){	
					FetchAllAvaiableOptions(iLevel);

					// Draws unlocked stats at random without replacement until one isn't already
					// on the item; if all of them are present, no stat is added.
					while (cacheListForge.Count > 0){
						int index = UnityEngine.Random.Range(0, cacheListForge.Count);

						randomValueForInsert = cacheListForge[index];
						cacheListForge.RemoveAt(index);

						bool exists = false;
						for (int j = 0; j < item.extraOptionCount; j++){
							if (randomValueForInsert.itemStatId == item.extraPs[j].propertyId){
								exists = true;
								break;
							}
						}

						if (!exists){
							float statRateCache = UnityEngine.Random.Range (5, 45);
							statRateCache *= UnityEngine.Random.Range(1, iLevel);

							float statRate = statRateCache * UnityEngine.Random.Range(0.05f, 0.85f);

							int otherStat = (int)statRate;
							infoData = statDb.GetStat(randomValueForInsert.itemStatId);

							ItemPropertyValue[] extraOptions; 
							if (item.extraOptionCount > 0){
								extraOptions = new List<ItemPropertyValue>(item.extraPs).ToArray();
							}
							else{
								extraOptions = new List<ItemPropertyValue>().ToArray();
							}

							List<ItemPropertyValue> list = new List<ItemPropertyValue>(extraOptions);
							list.Add(new ItemPropertyValue(randomValueForInsert.itemStatId, infoData.GetStatAmountByValue(otherStat, out otherStat)));

							item.extraPs = list.ToArray();
							break;
						}
					}
				}
			}

			// Every extra stat, including one just added, then gets a boost sized like a forge
			// roll but based on the current item level.
			for (int i = 0; i < item.extraPs.Length; i++){
				float statRateCache = UnityEngine.Random.Range (10, 50);
				statRateCache *= UnityEngine.Random.Range(1, item.ILevel);
				statRateCache *= UnityEngine.Random.Range(0.05f, 0.75f);

				int otherStat = (int)statRateCache;
				infoData = statDb.GetStat(item.extraPs[i].propertyId);

				int refInt;
				otherStat = infoData.GetStatAmountByValue(otherStat, out refInt);

				item.extraPs[i].value += otherStat;
			}

			// A successful upgrade resets item level to 1 and raises grade, so enhance chances
			// start over at the higher grade.
			item.ilevel = 1;
			item.iGrade++;

			return true;
		}

		return false;
	}
}

[Serializable]
public class ItemStatForgeValue{
	public int itemStatId;

	public int minILevelUnlock;
}

[Serializable]
public class ItemOptionCountChance{
	public int minILevel;
	public ItemOptionCount[] optionCounts;

	/// <summary>
	/// Returns the option count.
	/// </summary>
	/// <returns>The option count.</returns>
	public ItemOptionCount GetOptionCount(){
		if (optionCounts.Length == 0)
			return null;

		// This is a weighted pick: with chances 60, 30 and 10, a roll of 0 to 59 returns the
		// first, 60 to 89 the second and 90 to 99 the third. When every chance is 0, the roll is
		// 0, no entry passes and null is returned.
		int sum = 0;
		foreach (ItemOptionCount iCount in optionCounts){
			sum = sum + iCount.chance;
		}

		int randomValue = UnityEngine.Random.Range(0, sum);

		sum = 0;
		foreach (ItemOptionCount iCount in optionCounts){
			sum += iCount.chance;

			if (randomValue < sum){
				return iCount;
			}
		}

		return null;
	}

	/// <summary>
	/// Takes the last entry's count as the maximum, so entries are expected in rising optionCount
	/// order; an empty array gives 0.
	/// </summary>
	public int GetMaxOptionCount(){
		if (optionCounts.Length == 0)
			return 0;

		return optionCounts[optionCounts.Length - 1].optionCount;
	}
}

[Serializable]
public class ItemOptionCount{
	public int optionCount;
	public int chance;
}
