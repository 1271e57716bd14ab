/// <summary>
/// Adds nothing to Factory&lt;InstanceMapSelectUI&gt;; every member it has is inherited from there.
/// </summary>
public class InstanceMapSelectUIFactory : Factory<InstanceMapSelectUI>
{
    
}
