/// <summary>
/// Adds nothing to Factory&lt;ItemSellableUI&gt;; every member it has is inherited from there.
/// </summary>
public class ItemSellableUIFactory : Factory<ItemSellableUI>
{
    
}
