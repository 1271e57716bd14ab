/*
 * Stackable item whose quantity is capped by its template's maxQuantity.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemStackableData : ItemData
{
    public int quantity;

    public ItemStackableData(int templateId, int ilevel, int quantity)
    {
        this.templateId = templateId;
        this.ilevel = ilevel;
        this.quantity = quantity;
    }

    /// <summary>
    /// Example: quantity 95, maxQuantity 99, adding 10 gives 105, returns 6 and keeps 99. A
    /// negative amount is not clamped at zero.
    /// </summary>
    public int AddQuantity(int quantity)
    {
        var template = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(templateId);
        this.quantity += quantity;
        //handle left over item
        var left = this.quantity > template.maxQuantity ? this.quantity - template.maxQuantity : 0;
        this.quantity = this.quantity > template.maxQuantity ? template.maxQuantity : this.quantity;
        return left;
    }
}
