/*
 * Popup that plays an animator state when shown. On ForceClose it plays the hide state, waits its
 * length plus 0.2 seconds, reports to UISystem.PopupCloseCallback and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class sAnimatePopup : sPopup
{
    [SerializeField]
    protected Animator animator;
    [SerializeField]
    protected string key_show;
    [SerializeField]
    protected string key_hide;

    public override void Show()
    {
        base.Show();
        animator.Play(key_show);
    }
    public override void ForceClose()
    {
        StartCoroutine(WaitAnimation());
    }

    protected IEnumerator WaitAnimation()
    {
        animator.Play(key_hide);
        // Waiting a frame lets the animator enter key_hide before its length is read.
        yield return Utils.Yielder.waitForEndOfFrame;
        float time = animator.GetCurrentAnimatorStateInfo(0).length + 0.2f;
        yield return Utils.Yielder.GetTimeYielder(time);

        UISystem.PopupCloseCallback(this);
        this.gameObject.SetActive(false);
    }
}
