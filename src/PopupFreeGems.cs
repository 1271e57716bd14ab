/*
 * Offers a rewarded video for gems: Show toggles the available and unavailable views by ad
 * availability, OpenAds starts the video, and the completion handler subscribed in Init grants
 * gems, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFreeGems : sPopup
{
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private GameObject availableObj;
    [SerializeField]
    private GameObject notAvailableObj;

    public override void Init()
    {
        base.Init();
        ThirdPartySystem.Get<VideoAds>().onAdComplete += PopupFreeGems_onAdComplete;
    }

    private void PopupFreeGems_onAdComplete()
    {
        // The integer overload of Random.Range excludes its max, so 15 to 24 gems are added.
        GameSystem.gameData.gem += Random.Range( 15, 25 );
        GameSystem.gameData.Save();
        Close();
    }

    public void OpenAds()
    {
        ThirdPartySystem.Get<VideoAds>().WatchVideo();
    }

    public override void Show()
    {
        base.Show();
        if (ThirdPartySystem.Get<VideoAds>().isAvailable())
        {
            availableObj.SetActive( true );
            notAvailableObj.SetActive( false );
        }
        else
        {
            availableObj.SetActive( false );
            notAvailableObj.SetActive( true );
        }
    }
}
