/*
 * Caches Unity yield instructions so coroutines reuse them instead of allocating new ones each
 * time; Utils.Yielder exposes one shared cache to the whole program.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperYield
{
    Dictionary<float, WaitForSeconds> yieldDict;
    public HelperYield()
    {
        this.waitforendofframe = new WaitForEndOfFrame();
        this.waitforfixedupdate = new WaitForFixedUpdate();
        this.yieldDict = new Dictionary<float, WaitForSeconds>();
    }

    private WaitForEndOfFrame waitforendofframe = new WaitForEndOfFrame();
    public WaitForEndOfFrame waitForEndOfFrame
    {
        get { return waitforendofframe; }
    }

    private WaitForFixedUpdate waitforfixedupdate = new WaitForFixedUpdate();
    public WaitForFixedUpdate waitForFixedUpdate
    {
        get { return waitforfixedupdate; }
    }

    public WaitForSeconds GetTimeYielder(float second)
    {
        // Durations are matched by exact float value and entries are never removed, so each
        // distinct duration, such as each different clip length passed by SoundInstance.Wait, adds
        // one permanent entry.
        if (!yieldDict.ContainsKey(second))
        {
            yieldDict.Add(second, new WaitForSeconds(second));
        }
        return yieldDict[second]; 
    }
}

namespace Utils
{
    public static class Yielder
    {
        private static readonly HelperYield helper = new HelperYield();

        public static WaitForEndOfFrame waitForEndOfFrame
        {
            get { return helper.waitForEndOfFrame; }
        }

        public static WaitForSeconds GetTimeYielder(float second)
        {
            return helper.GetTimeYielder(second);
        }
    }
}
