/*
 * Singleton that owns the scene's HelperLog, initializes it after the base startup and exposes it
 * statically as Log.
 */
using UnityEngine;

public class HelperSystem : SU_SingletonSystem<HelperSystem>
{
    [SerializeField] private HelperLog log;

    public static HelperLog Log
    {
        get
        {
            return HelperSystem.Instance.log;
        }
    }

    public override void StartSystem()
    {
        base.StartSystem();
        log.Init();
    }
}
