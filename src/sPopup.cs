using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every popup. Close goes through UISystem so its popup stack stays in step; ForceClose
/// only hides the popup.
/// </summary>
public class sPopup : MonoBehaviour
{
    private bool opened;

    public bool isOpened
    {
        get
        {
            return this.opened;
        }
    }

    public virtual void Init()
    {
        UISystem.RegisterPopup(this);
    }
    public virtual void Show()
    {
        this.gameObject.SetActive(true);
        this.opened = true;
    }
    public void Close()
    {
        UISystem.ClosePopup(this);
    }
    /// <summary>
    /// The close is reported a frame later, as sAnimatePopup does after its animation, so UISystem
    /// has already moved its current popup to the one beneath.
    /// </summary>
    public virtual void ForceClose()
    {
        this.gameObject.SetActive(false);
        this.opened = false;
        UISystem.Instance.StartCoroutine(ReportClose());
    }
    private IEnumerator ReportClose()
    {
        yield return Utils.Yielder.waitForEndOfFrame;
        UISystem.PopupCloseCallback(this);
    }
    public virtual void OnPhysicBackButtonDown()
    {
        Close();
    }
}
