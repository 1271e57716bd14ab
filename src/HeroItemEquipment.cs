/*
 * Serializable container for a hero's eight named equipment slots, an array of equipped items and
 * a list of stackable miscellaneous items.
 */
using System.Collections.Generic;

[System.Serializable]
public class HeroItemEquipment
{
    public ItemEquipmentData head;
    public ItemEquipmentData armor;
    public ItemEquipmentData shield;
    public ItemEquipmentData amulet;
    public ItemEquipmentData leftRing;
    public ItemEquipmentData rightRing;
    public ItemEquipmentData weapon;
    public ItemEquipmentData charm;

    public ItemEquipmentData[] equipItems;

    public List<ItemStackableData> miscItems;
}
