/// <summary>
/// Adds nothing to Factory&lt;ItemEquipmentUI&gt;; every member it has is inherited from there.
/// </summary>
public class ItemEquipmentUIFactory : Factory<ItemEquipmentUI>
{
    
}
