/*
 * Looks sprites up by name in an inspector-filled list, scanning in order and returning the first
 * exact match or null.
 */
using UnityEngine;

public class SpriteMapper : MonoBehaviour
{
    [SerializeField] private SpriteMapperElement[] mappers;

    public Sprite GetSprite(string name)
    {
        foreach (SpriteMapperElement s in mappers) { if (s.name.Equals(name)) { return s.sprite; } }
        return null;
    }
}

[System.Serializable]
public class SpriteMapperElement
{
    public string name;
    public Sprite sprite;
}
