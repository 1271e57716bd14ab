
/// <summary>
/// Singleton that creates the local profile and loads it from PlayerPrefs during StartSystem,
/// exposing it as localProfile.
/// </summary>
public class ProfileSystem : SU_SingletonSystem<ProfileSystem>
{
    private LocalProfile local;

    public static LocalProfile localProfile
    {
        get
        {
            return Instance.local;
        }
    }

    public override void StartSystem()
    {
        base.StartSystem();
        local = new LocalProfile();
        local.InitProfile();
    }
}
