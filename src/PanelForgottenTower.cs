/*
 * Tab panel that only sets a fixed title when opened.
 */
using UnityEngine;

public class PanelForgottenTower : sPanelTab {
    [SerializeField]
    private ShareContent shareContent;

    public override void Open()
    {
        base.Open();
        shareContent.SetTitle("Forgotten Tower");
    }
}
