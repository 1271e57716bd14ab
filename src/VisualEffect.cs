/*
 * Base for pooled effects: Init caches the transform and resets scale, and Spawn needs that, since
 * it moves the cached transform.
 */
using UnityEngine;

public class VisualEffect : MonoBehaviour
{
    protected Transform tf;
    public virtual void Init()
    {
        this.tf = this.transform; 
        this.tf.localScale = Vector3.one;
    }

    public virtual bool IsAvaiable
    {
        get
        {
            return !gameObject.activeInHierarchy;
        }
    }

    public virtual void Spawn(Vector3 position)
    {
        gameObject.SetActive(true);
        this.tf.localPosition = position;
    }
}
