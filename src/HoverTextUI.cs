/*
 * Floating text that, after Spawn, waits standTime seconds, then rises at flySpeed units per
 * second while its canvas group fades at fadeSpeed per second. It deactivates itself once alpha
 * reaches zero, and ResetInstance restores full alpha for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HoverTextUI : FactoryInstance
{
    private static float flySpeed = 300;
    private static float standTime= 0.3f;
    private static float fadeSpeed = 1.6f;

    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Text text;

    public override void Init()
    {
        base.Init();
        this.transform.localScale = Vector3.one;
    }
    public void Spawn(string text, Color color, Vector3 spawnPos)
    {
        this.transform.localPosition = spawnPos;

        this.text.text = text;
        this.text.color = color;
        this.gameObject.SetActive(true);
        StartCoroutine(Fade());
    }
    public override void ResetInstance()
    {
        transform.localScale = Vector3.one;
        group.alpha = 1.0f;
    }
    private IEnumerator Fade()
    {
        Transform tf = this.transform;

        float alpha = 1f;
        yield return Utils.Yielder.GetTimeYielder(standTime);
        // At fadeSpeed 1.6 the fade takes about 0.625 s after the 0.3 s pause, rising roughly 190
        // units at flySpeed 300.
        while (alpha > 0f)
        {
            alpha -= fadeSpeed * Time.deltaTime;
            tf.localPosition += Vector3.up * flySpeed * Time.deltaTime;
            group.alpha = alpha;
            yield return Utils.Yielder.waitForEndOfFrame;
        }
        this.gameObject.SetActive(false);
    }
}
