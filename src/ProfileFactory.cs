/*
 * Generic base holding one profile; subclasses override loading and saving, and Profile is null
 * until InitProfile sets it.
 */
using UnityEngine;

public class ProfileFactory<T> where T : UserProfile
{
    protected T profile;
    public virtual T Profile
    {
        get
        {
            return profile;
        }
    }

    public virtual T ProfileFromJSON(string JSON)
    {
        return default(T);
    }

    public virtual void InitProfile()
    {
    }

    public virtual void SaveProfile()
    {
    }
}
