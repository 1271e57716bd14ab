using UnityEngine;

/// <summary>
/// One page of an sPanelTab; open while its object is active.
/// </summary>
public class sTab : MonoBehaviour
{
    public bool isActive
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    public virtual void Init()
    {
    }
    public virtual void Open()
    {
        this.gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs Open again on the open tab so it reloads its content.
    /// </summary>
    public void RefreshTab()
    {
        Open();
    }
}
