using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Accumulates rewards across all fights of one streak.
/// </summary>
public class CombatReward
{
    public int expAdd;
    public int goldAdd;
    public int gemAdd;
    public int soulAdd;
    public List<ItemData> items;

    public CombatReward()
    {
        expAdd = 0;
        goldAdd = 0;
        gemAdd = 0;
        soulAdd = 0;
        items = new List<ItemData>();
    }

    public void Clear()
    {
        expAdd = 0;
        goldAdd = 0;
        gemAdd = 0;
        soulAdd = 0;
        items.Clear();
    }

    public void AddExp(int value)
    {
        expAdd += value;
    }

    public void AddGold(int value)
    {
        goldAdd += value;
    }

    public void AddGem(int value)
    {
        gemAdd += value;
    }

    /// <summary>
    /// A stackable item merges into the last matching entry up to the template's max quantity; any
    /// overflow, or a full stack, is added as a new entry.
    /// </summary>
    public void AddItem(ItemData item)
    {
        if (item is ItemStackableData)
        {
            ItemStackableData unItem = null;
            ItemStackableData stItem = null;
            for (int i = 0; i < items.Count; ++i)
            {
                if (item.TemplateId == items[i].TemplateId)
                {
                    unItem = items[i] as ItemStackableData;
                    
                }                         
            }
            if(unItem == null)
            {
                items.Add(item);
            }
            else
            {
                stItem = item as ItemStackableData;
                int qStacked = stItem.quantity;
                ItemTemplate itp = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(item.TemplateId);
                if (unItem.quantity < itp.maxQuantity)
                {
                    
                    int rest = unItem.AddQuantity(qStacked);
                    stItem.quantity = rest;
                    if (stItem.quantity > 0)
                        items.Add(stItem);
                }
                else
                {
                    items.Add(stItem);
                }                   
            }
        }
        else
        {
            items.Add(item);
        }
    }
}
