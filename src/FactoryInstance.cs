using UnityEngine;

/// <summary>
/// An object pooled by Factory; it is free for reuse while its object is inactive.
/// </summary>
public class FactoryInstance : MonoBehaviour
{
    public virtual void Init()
    {
        this.gameObject.SetActive(false);
    }
    public virtual bool isAvaiable
    {
        get
        {
            return !this.gameObject.activeSelf;
        }
    }
    public virtual void ResetInstance()
    {
    }
    /// <summary>
    /// Hands the instance back to the pool.
    /// </summary>
    public void Clear()
    {
        this.gameObject.SetActive(false);
    }
}
