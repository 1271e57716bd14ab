/// <summary>
/// Concrete SoundInstance pool; all behavior comes from Factory&lt;SoundInstance&gt;.
/// </summary>
public class SoundInstanceFactory : Factory<SoundInstance>
{
    
}
