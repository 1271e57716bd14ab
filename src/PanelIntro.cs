/*
 * Runs a timed intro sequence once the panel is initialized. It locks UI input, fades a black
 * overlay out, fades the logo in, then shows loading messages on fixed timers while FlashText
 * pulses the text. It finally unlocks input and shows a tap prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelIntro : sDefaultPanel
{
    [SerializeField]
    Image blackScreen;

    [SerializeField]
    private Text loadingText;

    [SerializeField]
    private Image logo;

    Coroutine flashTextCoroutine;

    public override void Init()
    {
        base.Init();

        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Intro");

        StartCoroutine(Intro());
    }

    public void OpenWhatNewPanel()
    {
        UISystem.OpenPanel<PanelWhatNew>();
    }

    public void OpenMainMenu()
    {
        UISystem.OpenPanel<PanelMain>();
    }

    IEnumerator Intro()
    {
        UISystem.EnableUIInteractive(false);

        Color blackColor = Color.black;

        blackScreen.color = blackColor;
        // Alpha starts at 1 and drops by the frame time each frame, so the fade lasts about one
        // second. The loop exits once alpha reaches zero or dips just below it.
        while (blackColor.a > 0)
        {
            blackColor.a -= Time.deltaTime;
            blackScreen.color = blackColor;
            yield return Utils.Yielder.waitForEndOfFrame;
        }

        Color logoColor = Color.white;
        logoColor.a = 0;

        while (logoColor.a < 1)
        {
            logoColor.a += Time.deltaTime;
            logo.color = logoColor;
            yield return Utils.Yielder.waitForEndOfFrame;
        }

        flashTextCoroutine = StartCoroutine(FlashText());

        // The waits are 1, 1, 1, 1.2 and 0.5 seconds, about 4.7 seconds in all, before the prompt
        // appears and input unlocks.
        loadingText.text = "Loading Monsters...";
        yield return Utils.Yielder.GetTimeYielder(1);
        loadingText.text = "Loading Maps...";
        yield return Utils.Yielder.GetTimeYielder(1);
        loadingText.text = "Loading Characters...";
        yield return Utils.Yielder.GetTimeYielder(1);
        loadingText.text = "Final loading...";
        yield return Utils.Yielder.GetTimeYielder(1.2f);
        yield return Utils.Yielder.GetTimeYielder(0.5f);
        loadingText.text = "Tap to continue...";

        UISystem.EnableUIInteractive(true);
    }

    IEnumerator FlashText()
    {
        float sideSpeed = 1.3f;
        int side = 1;

        Color textColor = Color.white;

        textColor.a = 0;

        while (true)
        {
            // Alpha moves between about 0.5 and 1 at 1.3 per second, so each half swing takes
            // roughly 0.4 seconds. The direction test runs before the step, so alpha can pass
            // either bound by one frame's step.
            if (side == 1)
            {
                if (textColor.a > 1)
                {
                    side = -1;
                }
            }
            else
            {
                if (textColor.a < 0.5f)
                {
                    side = 1;
                }
            }

            textColor.a += side * sideSpeed * Time.deltaTime;
            loadingText.color = textColor;

            yield return Utils.Yielder.waitForEndOfFrame;
        }
    }
}
