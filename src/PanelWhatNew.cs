/*
 * Sets the shared header title when opened; OpenMainmenu switches to PanelMain.
 */
using UnityEngine;

public class PanelWhatNew : sPanel
{
    [SerializeField]
    private ShareContent shareContent;

    public override void Open()
    {
        base.Open();

        shareContent.SetTitle("What's New?");
    }

    public void OpenMainmenu()
    {
        UISystem.OpenPanel<PanelMain>();
    }
}
