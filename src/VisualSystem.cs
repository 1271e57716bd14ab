/*
 * Singleton registry of visual effect dictionaries. Each BaseVisualDictionary adds itself in
 * Awake, and GetVisualEffectDict returns the first registered one whose type is exactly T, or
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VisualSystem : SU_SingletonSystem<VisualSystem>
{

    [SerializeField]
    private List<BaseVisualDictionary> visuals;

    public override void StartSystem()
    {
        base.StartSystem();
    }

    public static void RegisterVisualEffect(BaseVisualDictionary visualDict)
    {
        VisualSystem.Instance._RegisterVisualEffect(visualDict);
    }

    private void _RegisterVisualEffect(BaseVisualDictionary visualDict)
    {
        // visuals is not created in code and relies on Unity's serialized list; a dictionary that
        // registers twice appears twice.
        this.visuals.Add(visualDict);
    }

    public static T GetVisualEffectDict<T>() where T : BaseVisualDictionary
    {
        return Instance._GetVisualEffectDict<T>();
    }

    private T _GetVisualEffectDict<T>() where T : BaseVisualDictionary
    {
        for (int i = 0; i < this.visuals.Count; i++)
        {
            if (this.visuals[i].GetType().Equals(typeof(T)))
            {
                return this.visuals[i] as T;
            }
        }
        return null;
    }
}
