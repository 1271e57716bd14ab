/*
 * Property id and value pair used in equipment property lists.
 */
using UnityEngine;

[System.Serializable]
public struct ItemPropertyValue 
{
    public int propertyId;
    public int value;

    public ItemPropertyValue(int propertyId, int value)
    {
        this.propertyId = propertyId;
        this.value = value;
    }
}
