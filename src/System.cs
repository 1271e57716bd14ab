/*
 * Shared callback delegates, a two-way item UI mode, and contracts for a startable system that
 * reports progress and for a reloadable filter.
 */
using UnityEngine;

public delegate void OnAction();
public delegate void OnValueChanged(int value);

public enum ItemUIOpenMode {
    Inventory,
    Equipment,
}

public interface ISystem {
    float progress { get; }
    void StartSystem();
    void ShutdownSystem();
}

public interface IFilterCallback {
    void Reload();
}
