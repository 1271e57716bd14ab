/*
 * Runs three purchasable chests: a gold-priced normal chest, a soul chest filled by a soul
 * counter, and a gem chest whose cooldown is counted down in Update. The Can properties only
 * compare against prices or souls; nothing here deducts gold or gems.
 */
using UnityEngine;

public class SpecialChestDatabase : MonoBehaviour {
	[SerializeField][Header("Normal Chest")]private int normalChestPrice;
	[SerializeField]private TreasureChestData normalChestData;

	public int NormalChestPrice{
		get{ return normalChestPrice; }
	}

	public bool CanBuyNormalChest{
		get{ return GameSystem.gameData.gold >= normalChestPrice; }
	}

	public TreasureItemChance GetItemFromNormalChest(){
		return normalChestData.GetRandomItem();
	}

	[SerializeField][Header("Soul Chest")]private int maxSoulPerChest;
	/// <summary>
	/// This field isn't serialized, so souls start at 0 whenever the component loads.
	/// </summary>
	private int currentSoul;
	[SerializeField]private int maxSoulChest;
	[SerializeField]private int minimumMonsterToAddSoul;
	public event OnAction OnGemRefreshed;

	[SerializeField]private TreasureChestData soulChestData;

	public int MaxSoulPerChest{
		get{ return maxSoulPerChest; }
	}

	public int MaxSoulChest{
		get{ return maxSoulChest; }
	}

	public string currentSoulCountString{
		get{ 
			// With 10 souls per chest and 3 chests, 24 souls show as 4/10 and 2/3, and 30 souls
			// show Max.
			if (currentSoul >= maxSoulPerChest * maxSoulChest){
				return "Max";
			}
			return string.Format("{0}/{1}", currentSoul % maxSoulPerChest, maxSoulPerChest);
		}
	}

	public int currentSoulChestCount{
		get{ return currentSoul / maxSoulPerChest; }
	}

	public string currentSoulChestCountString{
		get{ return string.Format("{0}/{1}", currentSoul / maxSoulPerChest, maxSoulChest); }
	}

	/// <summary>
	/// Lower monster level only. No monster exp is given from higher one.
	/// </summary>
	/// <param name="monsterLevel">The monster level.</param>
	public bool AddSoul(int monsterLevel){
		// Only reports whether the monster is at least minimumMonsterToAddSoul levels below the
		// hero and adds nothing: hero 10, monster 7 and minimum 3 return true.
		int heroLevel = GameSystem.gameData.level;
		if (heroLevel - monsterLevel >= minimumMonsterToAddSoul){
			return true;
		}
		return false;
	}

	public void AddSoulToChest(int amount){
		currentSoul += amount;
		if (currentSoul > maxSoulPerChest * maxSoulChest){
			currentSoul = maxSoulPerChest * maxSoulChest;
		}
	}

	public bool CanBuySoulChest{
		get{ return currentSoul >= maxSoulPerChest; }
	}

	public TreasureItemChance GetItemFromSoulChest(){
		return soulChestData.GetRandomItem();
	}

	/// <summary>
	/// Subtracts one chest's worth without checking, so callers check CanBuySoulChest first.
	/// </summary>
	public void OpenSoulChest(){
		currentSoul -= maxSoulPerChest;
	}

	[SerializeField][Header("Gem Chest")]private int gemChestPrice;
	[SerializeField]private int gemChestCooldownTime;
	private float currentTime;

	[SerializeField]private TreasureChestData gemChestData;

	public int GemChestPrice{
		get{ return gemChestPrice; }
	}

	public int gemChestCurrentSecond{
		get{ return Mathf.CeilToInt(currentTime); }
	}

	public bool CanBuyGemChest{
		get{ return GameSystem.gameData.gem >= gemChestPrice; }
	}

	public TreasureItemChance GetItemFromGemChest(){
		// Starts the cooldown and enables the component so that Update counts it down.
		currentTime = gemChestCooldownTime;
		enabled = true;
		return gemChestData.GetRandomItem();
	}

	private void Update(){
		// When the time runs out, the event fires once and the component disables itself, which
		// stops Update until the next gem chest.
		if (currentTime > 0){
			currentTime -= Time.deltaTime;
		}else{
			if (OnGemRefreshed != null)
				OnGemRefreshed();

			enabled = false;
		}
	}
}
