/// <summary>
/// Adds nothing to Factory&lt;ItemAlchemyIconUI&gt;; every member it has is inherited from there.
/// </summary>
public class ItemAlchemyIconUIFactory : Factory<ItemAlchemyIconUI>
{
    
}
