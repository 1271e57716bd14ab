/*
 * Stores treasure chest definitions set up in the inspector and rolls gold, items, levels and
 * quantities from them. Every random value is drawn anew on each property read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterChestDatabase : MonoBehaviour {
	[SerializeField]private List<TreasureChestData> treasures;

	public List<TreasureChestData> Treasures{
		get{ return this.treasures; }
	}

	/// <summary>
	/// Returns the first chest with the id, or null when none matches.
	/// </summary>
	public TreasureChestData GetTreasureChest(int id){
		for (int i = 0; i < treasures.Count; i++){
			if (treasures[i].treasureId == id){
				return treasures[i];
			}
		}

		return null;
	}
}


[Serializable]
public class TreasureChestData{
	public string name;
	public int treasureId;
	public int minGold;
	public int maxGold;
	public int gem;

	public Sprite chestPlaceHolderIcon;

	public int noDropPoint;

	[SerializeField]private TreasureItemChance[] itemchances;

	public int gold{
		// Range's upper bound is exclusive, hence maxGold + 1, which makes both limits possible.
		get{ return UnityEngine.Random.Range(minGold, maxGold + 1); }
	}

	public TreasureItemChance[] ItemChances{
		get{ return this.itemchances; }
	}

	public TreasureChestData Clone(){
		return new TreasureChestData();
	}

	/// <summary>
	/// Return Item in treasure
	/// </summary>
	/// <returns>The random item.</returns>
	public TreasureItemChance GetRandomItem(){
		//get total drop rate
		int totalDropRate = noDropPoint;
		// noDropPoint adds weight that maps to no item: with a noDropPoint of 50 and chances of 30
		// and 20, rolls 0 to 29 give the first item, 30 to 49 the second and 50 to 99 return null.
		for (int i = 0; i < itemchances.Length; i++){
			totalDropRate += itemchances[i].chance;
		}

		//random
		int randomValue = UnityEngine.Random.Range(0, totalDropRate);

		//get item
		totalDropRate = 0;
		for (int i = 0; i < itemchances.Length; i++){
			totalDropRate += itemchances[i].chance;

			if (randomValue < totalDropRate){
				return itemchances[i];
			}
		}

		return null;
	}
}

[Serializable]
public class TreasureItemChance{
	public int itemId;
	public int chance;

	[SerializeField]public int minLevel;
	[SerializeField]public int maxLevel;

	[SerializeField]public int minQuantity;
	[SerializeField]public int maxQuantity;

	[SerializeField]private int iscaleWithLevel = 16;

	public int MinLevel{
		get{ return this.minLevel; }
	}

	public int MaxLevel{
		get{ return this.maxLevel; }
	}

	/// <summary>
	/// level and quantity roll a fresh inclusive value on every read, so read each one once and
	/// keep the result.
	/// </summary>
	public int level{
		get{ return UnityEngine.Random.Range(minLevel, maxLevel + 1); }
	}

	public int quantity{
		get{ return UnityEngine.Random.Range(minQuantity, maxQuantity + 1); }
	}

	public int ScaleWithLevel{
		get{ return this.iscaleWithLevel; }
	}

	/// <summary>
	/// Clone the specified object
	/// </summary>
	public TreasureItemChance Clone(){
		// Copies every serialized field into a new instance.
		return new TreasureItemChance(){
			chance 		= this.chance,
			minQuantity 	= this.minQuantity,
			maxQuantity 	= this.maxQuantity,
			minLevel	= this.minLevel,
			maxLevel 	= this.maxLevel,
			iscaleWithLevel = this.iscaleWithLevel,
			itemId = itemId
		};
	}
}
