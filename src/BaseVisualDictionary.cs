/*
 * Pools visual effects by string id. Awake registers the component with VisualSystem and creates
 * an empty list for each configured id. GetEffect returns the first free effect in that id's list.
 * When none is free, it instantiates the configured prefab under rootPosition, initialises it and
 * adds it to the pool. Ids not listed in infos give null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseVisualDictionary : MonoBehaviour
{
    [SerializeField]
    private Transform rootPosition;

    private Dictionary<string, List<VisualEffect>> dicts;

    [SerializeField]
    private VisualEffectInformation[] infos;

    [System.Serializable]
    private class VisualEffectInformation
    {
        public string id;
        public GameObject obj;
    }

    protected virtual void Awake()
    {
        VisualSystem.RegisterVisualEffect(this);

        dicts = new Dictionary<string, List<VisualEffect>>();
        
        foreach (var e in infos)
        {
            // Dictionary.Add throws on a repeated id, so each id in infos must be unique.
            dicts.Add(e.id, new List<VisualEffect>());
        }
    }

    public T GetEffect<T>(string id) where T : VisualEffect
    {
        if (dicts.ContainsKey(id))
        {
            List<VisualEffect> effects = dicts[id];

            for (int i = 0; i < effects.Count; i++)
            {
                // With the base VisualEffect, an effect is free while its object is inactive, so
                // it is reused only after it turns itself off.
                if (effects[i].IsAvaiable)
                {
                    return effects[i] as T;
                }
            }

            //Not found
            //Check info
            VisualEffectInformation info = GetVisualEffectInfo(id);
            if (info != null)
            {
                GameObject instance = Instantiate(info.obj);
                VisualEffect effect = instance.GetComponent<VisualEffect>();
                effect.transform.SetParent(rootPosition);
                effect.Init();
                effects.Add(effect);
                return effect as T;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    private VisualEffectInformation GetVisualEffectInfo(string id)
    {
        foreach (var e in infos)
        {
            if (e.id.Equals(id))
            {
                return e;
            }
        }
        return null;
    }


}
