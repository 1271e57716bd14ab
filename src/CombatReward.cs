/*
 * Accumulates the rewards of a fight chain: experience, gold, gem and soul totals plus a list of
 * dropped items. The constructor and Clear both zero the totals and leave an empty list, so one
 * instance can be reused between battles. AddItem merges a stackable drop into an existing stack
 * of the same template when that stack has room; otherwise the drop is kept as its own entry.
 */
using UnityEngine;
using System.Collections.Generic;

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

    public void AddItem(ItemData item)
    {
        // Non-stackable items are never merged; each one becomes its own list entry.
        if (item is ItemStackableData)
        {
            ItemStackableData existingStack = null;
            ItemStackableData newStack = null;
            for (int i = 0; i < items.Count; ++i)
            {
                // The loop does not stop at the first match, so when several entries share the
                // template the last one found is the merge target.
                if (item.TemplateId == items[i].TemplateId)
                {
                    existingStack = items[i] as ItemStackableData;
                    
                }                         
            }
            if(existingStack == null)
            {
                items.Add(item);
            }
            else
            {
                newStack = item as ItemStackableData;
                int quantity = newStack.quantity;
                ItemTemplate template = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(item.TemplateId);
                // Merging only happens while the matched stack is below the template's
                // maxQuantity; a full stack leaves the new drop as a separate entry.
                if (existingStack.quantity < template.maxQuantity)
                {
                    
                    // Whatever AddQuantity returns is written back into the incoming stack, which
                    // is added only when it is still positive, so a drop that fits entirely is
                    // absorbed into the existing stack.
                    int rest = existingStack.AddQuantity(quantity);
                    newStack.quantity = rest;
                    if (newStack.quantity > 0)
                        items.Add(newStack);
                }
                else
                {
                    items.Add(newStack);
                }                   
            }
        }
        else
        {
            items.Add(item);
        }
    }
}
