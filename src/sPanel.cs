using UnityEngine;

/// <summary>
/// Base of every screen. UISystem switches between registered panels, so only one is shown at a
/// time.
/// </summary>
public class sPanel : MonoBehaviour
{
    public virtual void Init()
    {
        UISystem.RegisterPanel(this);
    }
    public virtual void Open()
    {
        this.gameObject.SetActive(true);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    public virtual void OnPreClose()
    {
    }
    public virtual void OnPostOpen()
    {
    }
    public virtual void OnPhysicBackButtonDown()
    {
    }
}
