/// <summary>
/// Pools AdventureMapSelectUI instances through Factory, adding nothing of its own.
/// </summary>
public class AdventureMapSelectUIFactory : Factory<AdventureMapSelectUI>
{
    
}
