/*
 * Countdown popup shown before an ad. Show starts LoadAds, which ticks secCd seconds and reveals
 * the cancel button once the remaining time reaches secDismiss; it then calls GoogleAdmob.ShowIads
 * and closes. CancelAds stops the countdown and closes without the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupAds : sPopup
{
    [SerializeField]
#pragma warning disable 0649
    private Text adsText;
    [SerializeField]
    private GameObject cancelButton;

    [SerializeField]
    private int secCd;
    [SerializeField]
    private int secDismiss;
#pragma warning restore 0649

    public override void Show()
    {
        base.Show();

        StartCoroutine(LoadAds());
    }

    private IEnumerator LoadAds()
    {
        int time = secCd;
        cancelButton.SetActive(false);

        while (time > 0)
        {
            adsText.text = time.ToString();

            yield return Utils.Yielder.GetTimeYielder(1f);

            --time;

            // Example: secCd 5 and secDismiss 3 → cancel appears after two ticks. If secCd is 0 or
            // less, the loop is skipped and the ad shows at once.
            if (time <= secDismiss)
            {
                cancelButton.SetActive(true);
            }
        }

        ThirdPartySystem.Get<GoogleAdmob>().ShowIads();

        Close();
    }

    public void CancelAds()
    {
        StopAllCoroutines();
        Close();
    }


}
