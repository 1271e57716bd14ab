/*
 * Initializes each inspector-listed third-party component in array order at startup.
 */
using UnityEngine;

public class ThirdPartySystem : SU_SingletonSystem<ThirdPartySystem>
{
    [SerializeField]
    private BaseThirdParty[] parties;

    public override void StartSystem()
    {
        base.StartSystem();
        foreach (BaseThirdParty party in parties)
        {
            party.Init();
        }
    }

    public static T Get<T>() where T : BaseThirdParty {
        foreach (BaseThirdParty party in Instance.parties)
        {
            // Matches the exact runtime type, so a subclass of T is not found; the first match
            // wins, and null means none matched.
            if (party.GetType().Equals(typeof(T)))
            {
                return party as T;
            }
        }
        return null;
    }
}
