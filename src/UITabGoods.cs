/*
 * Shop tab that lists every sellable item. Init prepares the item factory, and Open rebuilds the
 * list and hides the item-info panel until an entry is picked.
 */
using UnityEngine;

public class UITabGoods : sTab
{
    [SerializeField]
    private ItemSellableUIFactory itemFactory;
    [SerializeField]
    private GameObject highlightObj;
    [SerializeField]
    private Transform root;
    [SerializeField]
    private PanelShopTabItemInfo tabItemInfo;

    public override void Init()
    {
        base.Init();
        itemFactory.Init();
    }

    public override void Open()
    {
        base.Open();
        LoadAllItems();
        tabItemInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// invoke from button
    /// </summary>
    public void LoadAllItems()
    {
        // Clears the old entries first, so repeated opens don't stack duplicates.
        itemFactory.ClearAll();

        ItemDatabase itemDb = DatabaseSystem.Get<ItemDatabase>();
        SellableItemInfo[] itemInfos = itemDb.itemShopDatabase.sellItems;

        ItemTemplateDatabase templateDb = itemDb.templateDatabase;

        ItemSellableUI item;

        foreach (SellableItemInfo info in itemInfos)
        {
            // Each entry is a new factory instance under root, loaded with its info and the shared
            // info panel it can fill.
            item = itemFactory.GetInstance(root); // default parent
            item.Load(info, tabItemInfo);
        } // end for
    }
}
