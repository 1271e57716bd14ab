/*
 * Gems shop tab with nothing beyond what sTab provides.
 */
using UnityEngine;

public class UITabGems : sTab
{
}
