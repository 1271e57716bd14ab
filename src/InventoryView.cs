using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public enum InventoryMode {
    Items,
    Misc,
}

public interface InventoryFunc {
    void Reload();
    void SellAll();
}
