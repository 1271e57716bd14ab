/*
 * Exposes the local profile's currency, level, experience, unlock progress and equipment through
 * properties that read and write the profile directly and raise an event after each change.
 * GameInventory keeps equipped items in eight slot fields and unequipped ones in equipItems,
 * moving items between them as they are equipped or unloaded. Stackable items live in miscItems as
 * stacks keyed by template id. Only levelUnlock, ReplaceEquipItem and Save persist the profile;
 * the other setters and inventory changes leave saving to callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the local profile's values and raises change events.
/// </summary>
public class GameData{
	public event OnValueChanged onGoldChanged;
	public event OnValueChanged onGemChanged;
	public event OnValueChanged onLevelChanged;
	public event OnValueChanged onExpChanged;
	public event OnAction onLevelUp;
	public event OnValueChanged onUnlockLevelChanged;

	public GameData(){
	}

	//live info
	public int gold{
		get{ return ProfileSystem.localProfile.Profile.Gold; }
		// The event gets the value read back from the profile after it is stored, so listeners see
		// what the profile holds.
		set{ 
			ProfileSystem.localProfile.Profile.Gold = value;
			onGoldChanged?.Invoke(ProfileSystem.localProfile.Profile.Gold);
		}
	}

	public int gem{
		get{ 
			return ProfileSystem.localProfile.Profile.Gem; 
		}
		set{ 
			ProfileSystem.localProfile.Profile.Gem = value;
			onGemChanged?.Invoke(ProfileSystem.localProfile.Profile.Gem);
		}
	}

	public int level{
		get{ 
			return ProfileSystem.localProfile.Profile.Level; 
		}
		set{ 
			ProfileSystem.localProfile.Profile.Level = value;
			onLevelChanged?.Invoke(ProfileSystem.localProfile.Profile.Level);
		}
	}

	public int exp{
		get{ 
			return ProfileSystem.localProfile.Profile.Exp; 
		}
		// At the level cap, Exp is pinned to 0 whatever is assigned. Otherwise, reaching the next
		// level's requirement resets Exp to 0 without carrying the surplus and raises the level by
		// one only: at level 4 needing 100, assigning 130 leaves level 5 with 0 exp. Events fire
		// as onLevelChanged (through the level setter), then onLevelUp, then onExpChanged.
		set{
			LevelDatabase lvlDB = DatabaseSystem.Get<HeroDatabase>().LevelDatabase;

			if (level >= lvlDB.levelCap){
				ProfileSystem.localProfile.Profile.Exp = 0;
			}else{
				int expNeed = DatabaseSystem.Get<HeroDatabase>().LevelDatabase.GetNextLevelExp(level);

				if (value >= expNeed){
					ProfileSystem.localProfile.Profile.Exp = 0;
					level ++;
					onLevelUp?.Invoke();
				}else{
					ProfileSystem.localProfile.Profile.Exp = value;
				}
			}

			onExpChanged?.Invoke(ProfileSystem.localProfile.Profile.Exp);
		}
	}

	public int levelUnlock{
		get{ return ProfileSystem.localProfile.Profile.unlock; }
		// Only increases are stored; a lower or equal value is ignored with no save and no event.
		set{ 
			int last = ProfileSystem.localProfile.Profile.unlock;
			if (value > last){
				ProfileSystem.localProfile.Profile.unlock = value;
				ProfileSystem.localProfile.SaveProfile();
				onUnlockLevelChanged?.Invoke(value);
			}
		}
	}

	public GameInventory Inventory{
		get{ return ProfileSystem.localProfile.Profile.heroInventory; }
	}

	public void Save(){
		ProfileSystem.localProfile.SaveProfile();
	}
}

[Serializable]
public class GameInventory{
	public ItemEquipmentData head;
	public ItemEquipmentData armor;
	public ItemEquipmentData shield;
	public ItemEquipmentData amulet;
	public ItemEquipmentData leftRing;
	public ItemEquipmentData rightRing;
	public ItemEquipmentData weapon;
	public ItemEquipmentData charm;

	//Inventory
	public List<ItemEquipmentData> equipItems;
	public List<ItemStackableData> miscItems;

	private List<ItemEquipmentData> heroEquipped;

	public GameInventory(){
		equipItems = new List<ItemEquipmentData>();
		miscItems = new List<ItemStackableData>();
		heroEquipped = new List<ItemEquipmentData>();
	}

	/// <summary>
	/// Refills and returns the same heroEquipped list on every call, so a list from an earlier call
	/// changes under the caller; empty slots are skipped.
	/// </summary>
	public List<ItemEquipmentData> GetEquippedItems(){
		heroEquipped.Clear();

		if (!ItemEquipmentData.isNull(head)){
			heroEquipped.Add(head);
		}
		if (!ItemEquipmentData.isNull(armor)){
			heroEquipped.Add(armor);
		}
		if (!ItemEquipmentData.isNull(shield)){
			heroEquipped.Add(shield);
		}
	
		if (!ItemEquipmentData.isNull(amulet)){
			heroEquipped.Add(amulet);
		}
		if (!ItemEquipmentData.isNull(leftRing)){
			heroEquipped.Add(leftRing);
		}
		if (!ItemEquipmentData.isNull(rightRing)){
			heroEquipped.Add(rightRing);
		}
		if (!ItemEquipmentData.isNull(weapon)){
			heroEquipped.Add(weapon);
		}

		if (!ItemEquipmentData.isNull(charm)){
			heroEquipped.Add(charm);
		}

		return heroEquipped;
	}

	/// <summary>
	/// Pours the quantity into existing stacks with the same template id, treating AddQuantity's
	/// return as the amount still unplaced. Any remainder is stored by adding the passed item
	/// itself with its quantity lowered to that remainder, so the caller's object becomes part of
	/// the inventory.
	/// </summary>
	public void AddMiscItem(ItemStackableData item){
		ItemStackableData miscData;
		int quantity = item.quantity;

		for (int i = 0; i <  miscItems.Count; i++){
			if (miscItems[i].TemplateId == item.TemplateId){
				miscData = miscItems[i];

				quantity = miscData.AddQuantity(quantity);

				if (quantity == 0)
					break;
			}
		}   

		if (quantity > 0){
			item.quantity = quantity;
			miscItems.Add(item);
		}
	}

	public void AddEquipItem(ItemEquipmentData item){
		this.equipItems.Add(item);
	}

	public bool ReplaceEquipItem(ItemEquipmentData item){
		ItemTemplate itemTemplate = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(item.TemplateId);
		bool success = false;
		// typeId picks the slot. For each type, the item leaves the bag, the slot's previous item
		// goes back into it, and the new item takes the slot. A typeId outside 1 to 7 changes
		// nothing and returns false without saving.
		switch(itemTemplate.typeId){
		case 1:	//weapon
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(weapon)){
				equipItems.Add(weapon);
			}

			weapon = item;
			success = true;
			break;

		case 2:	//shield
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(shield)){
				equipItems.Add(shield);
			}

			shield = item;
			success = true;
			break;

		case 3:	//hat
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(head)){
				equipItems.Add(head);
			}

			head = item;
			success = true;
			break;

		case 4:	//armor
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(armor)){
				equipItems.Add(armor);
			}

			armor = item;
			success = true;
			break;

		case 5:	//amulet
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(amulet)){
				equipItems.Add(amulet);
			}

			amulet = item;
			success = true;
			break;

		case 6:	//ring
			// Rings fill the right slot first; once it is taken, every further ring replaces the
			// left one and sends the old left ring to the bag.
			equipItems.Remove(item);

			if (ItemEquipmentData.isNull(rightRing)){
				rightRing = item;
			}else{
				if (!ItemEquipmentData.isNull(leftRing)){
					equipItems.Add(leftRing);
				}

				leftRing = item;
			}
			success = true;
			break;

		case 7:	//charm
			equipItems.Remove(item);

			if (!ItemEquipmentData.isNull(charm)){
				equipItems.Add(charm);
			}

			charm = item;
			success = true;
			break;
		}

		if (success)
			GameSystem.gameData.Save();

		return success;
	}

	public int GetStat(int statId){
		int sum = 0;

		if (!ItemEquipmentData.isNull(head)){
			sum += head.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(weapon)){
			sum += weapon.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(shield)){
			sum += shield.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(armor)){
			sum += armor.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(amulet)){
			sum += amulet.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(leftRing)){
			sum += leftRing.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(rightRing)){
			sum += rightRing.GetTotalProperties(statId);
		}
		if (!ItemEquipmentData.isNull(charm)){
			sum += charm.GetTotalProperties(statId);
		}

		return sum;
	}


	//Sell item
	public bool RemoveInventoryItem(ItemData data){
		// Locked items are never removed. Equipment is looked up only in equipItems and anything
		// else in miscItems, so the slot fields are never touched here.
		if (data.IsLocked){
			return false;
		}else{
			if (data is ItemEquipmentData){
				return this.equipItems.Remove(data as ItemEquipmentData);
			}else{
				return this.miscItems.Remove(data as ItemStackableData);
			}
		}
	}

	public int GetCountOfMiscItemWithId(int templateId){
		int count = 0;

		for (int i = 0; i < miscItems.Count; i++){
			if (miscItems[i].TemplateId == templateId){
				count += miscItems[i].quantity;
			}
		}

		return count;
	}

	/// <summary>
	/// Consumes count from matching stacks in list order and deletes the stacks it empties; the i--
	/// keeps the index on the element that shifted into the removed spot. With stacks of 5 and 8
	/// and a count of 7, the first stack goes and the second drops to 6. A count above the total
	/// empties every matching stack and the rest is dropped.
	/// </summary>
	public void RemoveMiscItem(int templateId, int count){
		for (int i = 0; i < miscItems.Count; i++){
			if (miscItems[i].TemplateId == templateId){
				if (count >= miscItems[i].quantity){
					count -= miscItems[i].quantity;
					miscItems.RemoveAt(i);
					i--;
				}else{
					miscItems[i].quantity -= count;
					count = 0;
				}

				if (count == 0)
					break;
			}
		}
	}

	/// <summary>
	/// Matches by reference, moves the equipped item back into the bag and empties its slot; an
	/// item that isn't equipped changes nothing. Unlike ReplaceEquipItem, this doesn't save the
	/// profile.
	/// </summary>
	public void Unload(ItemEquipmentData item){
		if (object.ReferenceEquals(head, item)){
			equipItems.Add(head);
			head = null;
		}
		if (object.ReferenceEquals(armor, item)){
			equipItems.Add(armor);
			armor = null;
		}
		if (object.ReferenceEquals(weapon, item)){
			equipItems.Add(weapon);
			weapon = null;
		}
		if (object.ReferenceEquals(amulet, item)){
			equipItems.Add(amulet);
			amulet = null;
		}
		if (object.ReferenceEquals(leftRing, item)){
			equipItems.Add(leftRing);
			leftRing = null;
		}
		if (object.ReferenceEquals(rightRing, item)){
			equipItems.Add(rightRing);
			rightRing = null;
		}
		if (object.ReferenceEquals(shield, item)){
			equipItems.Add(shield);
			shield = null;
		}
		if (object.ReferenceEquals(charm, item)){
			equipItems.Add(charm);
			charm = null;
		}
	}
}
