/*
 * Panel that, when initialised, registers itself as UISystem's default and current panel.
 */
using UnityEngine;

public class sDefaultPanel : sPanel
{
    public override void Init()
    {
        UISystem.RegisterDefaultPanel(this);
    }
}
