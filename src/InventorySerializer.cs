/*
 * Converts a GameInventory's eight equipment slots to and from one text string. SerializeInventory
 * writes the slots in a fixed order, head, armor, shield, amulet, left ring, right ring, weapon,
 * charm, separated by '|'. ItemEquipmentSerializer writes each item as ';' separated fields whose
 * property lists use ','. DeserializeInventory reads the same order back, so it and the string
 * uploaded by ConnectAPI.UploadHeroData depend on that order.
 */
using UnityEngine;
using System.Text;

public class InventorySerializer 
{
    private ItemEquipmentSerializer equipmentSerialization;
    public InventorySerializer()
    {
        equipmentSerialization = new ItemEquipmentSerializer();
    }

    /// <summary>
    /// An empty slot contributes an empty segment, and exactly seven '|' separators are always
    /// appended, so a fully empty inventory becomes seven separators with nothing between them.
    /// </summary>
    public string SerializeInventory(GameInventory inv)
    {
        StringBuilder stb = new StringBuilder();
        if (!ItemEquipmentData.isNull(inv.head)) equipmentSerialization.Serialize(inv.head, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.armor)) equipmentSerialization.Serialize(inv.armor, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.shield)) equipmentSerialization.Serialize(inv.shield, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.amulet)) equipmentSerialization.Serialize(inv.amulet, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.leftRing)) equipmentSerialization.Serialize(inv.leftRing, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.rightRing)) equipmentSerialization.Serialize(inv.rightRing, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.weapon)) equipmentSerialization.Serialize(inv.weapon, stb);
        stb.Append('|');
        if (!ItemEquipmentData.isNull(inv.charm)) equipmentSerialization.Serialize(inv.charm, stb);
        return stb.ToString();
    }

    /// <summary>
    /// Expects at least eight '|' segments and throws IndexOutOfRangeException on fewer; segments
    /// past the eighth are ignored, and each empty segment sets its slot to null, replacing
    /// whatever the inventory held.
    /// </summary>
    public void DeserializeInventory(string s, GameInventory inv)
    {
        string[] ss = s.Split('|');
        int i = 0;
        inv.head = equipmentSerialization.Deserialize(ss[i++]);
        inv.armor = equipmentSerialization.Deserialize(ss[i++]);
        inv.shield = equipmentSerialization.Deserialize(ss[i++]);
        inv.amulet = equipmentSerialization.Deserialize(ss[i++]);
        inv.leftRing = equipmentSerialization.Deserialize(ss[i++]);
        inv.rightRing = equipmentSerialization.Deserialize(ss[i++]);
        inv.weapon = equipmentSerialization.Deserialize(ss[i++]);
        inv.charm = equipmentSerialization.Deserialize(ss[i++]);
    }
}

/// <summary>
/// Writes one item as seven ';' separated fields: template id, level, grade, lock flag, base
/// properties, enchant property and extra properties, each property list being flat id,value pairs
/// joined by ','.
/// </summary>
public class ItemEquipmentSerializer : ItemSerializer<ItemEquipmentData>
{
    public void Serialize(ItemEquipmentData item, StringBuilder builder)
    {
        // Example: template 12, level 5, grade 2, unlocked, base properties (3,10) and (4,20),
        // enchant (7,5) and no extras produce 12;5;2;0;3,10,4,20;7,5; with an empty last field.
        builder.Append(item.TemplateId).Append(';');
        builder.Append(item.ILevel).Append(';');
        builder.Append(item.IGrade).Append(';');
        builder.Append(item.IsLocked ? 1 : 0).Append(';');
        ItemPropertyValue itemProp;
        for (int i = 0; i < item.basePs.Length;i++)
        {
            if (i > 0)
            {
                builder.Append(',');
            }
            itemProp = item.basePs[i];
            builder.Append(itemProp.propertyId).Append(',').Append(itemProp.value);
        }
        builder.Append(';');
        itemProp = item.enchantP;
        builder.Append(itemProp.propertyId).Append(',').Append(itemProp.value);
        builder.Append(';');
        // The ';' before this block is always written, so an item without extras still splits into
        // seven fields, the last one empty.
        if (item.hasExtraProperty())
        {
            for (int i = 0; i < item.extraPs.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                itemProp = item.extraPs[i];
                builder.Append(itemProp.propertyId).Append(',').Append(itemProp.value);
            }
        }

    }

    /// <summary>
    /// Returns null for a null or empty segment, which is how empty slots round-trip. Otherwise it
    /// expects the seven-field layout from Serialize: a missing field throws
    /// IndexOutOfRangeException and a non-numeric one throws FormatException.
    /// </summary>
    public ItemEquipmentData Deserialize(string s)
    {
        if (!string.IsNullOrEmpty(s))
        {
            ItemEquipmentData deItem = new ItemEquipmentData();
            string[] ss = s.Split(';');
            int i = 0;
            deItem.templateId = int.Parse(ss[i++]);
            deItem.ilevel = int.Parse(ss[i++]);
            deItem.iGrade = int.Parse(ss[i++]);
            // Only the text 1 reads as locked; any other integer reads as unlocked.
            deItem.isLocked = int.Parse(ss[i++]) == 1;
            // base properties

            string[] ssr = ss[i++].Split(',');
            // Entries are taken two at a time and an odd trailing entry is ignored; an empty base
            // field splits into one empty entry and gives a zero-length array, while 3,10,4,20
            // yields (3,10) and (4,20).
            ItemPropertyValue[] itemProps = new ItemPropertyValue[ssr.Length / 2];
            for (int r = 0; r < ssr.Length / 2; r++)
            {
                itemProps[r] = new ItemPropertyValue(int.Parse(ssr[2 * r]), int.Parse(ssr[2 * r + 1]));
            }
            deItem.basePs = itemProps;

            // deserialize enchant property

            if (!string.IsNullOrEmpty(ss[i]))
            {
                // Only the first two entries are used, as the enchant id and value; an empty
                // enchant field leaves enchantP as the new item's default.
                ssr = ss[i].Split(',');
                ItemPropertyValue enchantProp = new ItemPropertyValue(int.Parse(ssr[0]), int.Parse(ssr[1]));
                deItem.enchantP = enchantProp;
            }
            // The index advances outside the enchant check, so the extras field is found at the
            // same position whether or not an enchant was present.
            i++;
            // deseralize extra property
            if (!string.IsNullOrEmpty(ss[i]))
            {
                // The extras field is empty when the item had no extra properties, leaving extraPs
                // at its default; otherwise pairs are decoded like the base ones.
                ssr = ss[i].Split(',');
                itemProps = new ItemPropertyValue[ssr.Length / 2];
                for (int r = 0; r < ssr.Length / 2; r++)
                {
                    itemProps[r] = new ItemPropertyValue(int.Parse(ssr[2 * r]), int.Parse(ssr[2 * r + 1]));
                }
                deItem.extraPs = itemProps;
            }
            return deItem;
        }
        return null;
    }
}
