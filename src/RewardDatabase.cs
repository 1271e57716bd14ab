/*
 * Groups the chest database, item generator and special-chest store set in the inspector behind
 * read-only properties; Init has nothing to prepare.
 */
using UnityEngine;

public class RewardDatabase : BaseDatabase {
	[SerializeField]private MonsterChestDatabase treasures;
	[SerializeField]private ItemGenerator itemGenerator;
	[SerializeField]private SpecialChestDatabase specialChest;

	public MonsterChestDatabase Treasures{
		get{ return this.treasures; }
	}

	public ItemGenerator ItemGenerator{
		get{ return this.itemGenerator; }
	}

	public SpecialChestDatabase SpecialChest{
		get{ return this.specialChest; }
	}

	public override void Init (){}
}
