/// <summary>
/// Adds nothing to Factory&lt;MonsterSelectUI&gt;; every member it has is inherited from there.
/// </summary>
public class MonsterSelectUIFactory : Factory<MonsterSelectUI>
{
    
}
