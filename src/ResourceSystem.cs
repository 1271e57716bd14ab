/*
 * Singleton exposing the inspector-assigned SpriteMapper through a static property for sprite
 * lookups by name.
 */
using UnityEngine;

public class ResourceSystem : SU_SingletonSystem<ResourceSystem>
{
    [SerializeField] private SpriteMapper m_spriteMapper;

    public static SpriteMapper spriteMapper 
    {
        get
        {
            return Instance.m_spriteMapper;
        }
    }
}
