/*
 * Spawns floating text by reusing the first free HoverTextUI in its list, or by instantiating the
 * prefab under this object when none is free. Entries are never removed from the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows short floating messages, reusing HoverTextUI instances made from prefab under this object.
/// </summary>
public class HoverTextFactory : UIHelper
{
    public static readonly Color COLOR_GREEN = Color.green;
    public static readonly Color COLOR_RED = Color.red;

    [SerializeField]
    private GameObject prefab;
    private List<HoverTextUI> texts = new List<HoverTextUI>();

    public void SpawnText(string text, Color color)
    {
        // Free means isAvaiable, which by default is true while the instance's object is inactive.
        HoverTextUI hoverText = texts.Find(t => t.isAvaiable);
        if (hoverText == null)
        {
            GameObject instance = Object.Instantiate(prefab);
            instance.transform.SetParent(this.transform);
            hoverText = instance.GetComponent<HoverTextUI>();
            // Init runs only once, on the new copy, before ResetInstance and Spawn prepare it for
            // this text.
            hoverText.Init();
            texts.Add(hoverText);
        }
        hoverText.ResetInstance();
        hoverText.Spawn(text, color, Vector3.zero);
    }
}
