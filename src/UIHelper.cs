using UnityEngine;

/// <summary>
/// A scene helper that UISystem hands out by type. It registers in Start, after SystemGenerator has
/// started UISystem.
/// </summary>
public class UIHelper : MonoBehaviour
{
    protected virtual void Start()
    {
        UISystem.RegisterHelper(this);
    }
}
