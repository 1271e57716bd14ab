/*
 * Discount shop tab holding an equipment item factory, with no behaviour.
 */
using UnityEngine;

public class UITabDiscount : sTab
{
    [SerializeField]
    private ItemEquipmentUIFactory itemFactory;
}
