/*
 * Leaderboard tab that fetches the top MMR list and shows it as text, allowing at most one request
 * per minUpdateTime seconds. Opening requests only when due, while RefreshLeaderboard, used for
 * taps, either requests or tells the player how long to wait. The callback writes one ranked line
 * per entry, highlights the current user, and adds the user's own row after an ellipsis when they
 * are missing from a full list.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabForgottenTowerLeaderboard : sTab
{
    [SerializeField]
    private Text lbText;

    /// <summary>
    /// Holds the Time.time of the last request, not of the last success, so a failed fetch also
    /// starts the wait.
    /// </summary>
    private float lastUpdateTime;

    private class Statement
    {
        public static readonly string RETRIEVING = "Loading data...";
        public static readonly string FAIL_TO_RETRIEVE = "Fail to retrieve leaderboard information, tap to try again!";
    }

    [SerializeField]
    private float minUpdateTime = 60f;

    private bool IsRefreshDue { get { return Time.time - lastUpdateTime > minUpdateTime; } }

    public override void Init()
    {
        base.Init();
        // Starting one interval in the past makes the tab due once any time has passed: at
        // Time.time 0.5, 0.5 + 60 is more than 60.
        lastUpdateTime = -minUpdateTime;
    }

    public override void Open()
    {
        base.Open();
        // A plain open refreshes only once the interval has passed, with no wait dialog.
        if (IsRefreshDue)
            RefreshLeaderboard();
    }

    public void RefreshLeaderboard()
    {
        if (IsRefreshDue)
        {
            lbText.text = Statement.RETRIEVING;
            lastUpdateTime = Time.time;
            NetworkSystem.API.GetTop10MMR(OnGetTop10MMRCallback);
        }
        else
        {
            // The wait is cut to whole seconds: with a 60 s interval, last request at 100 and now
            // 130, it shows 30s.
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog("Leaderboard", string.Format("Need to wait {0}s to refresh leaderboard",(int)(minUpdateTime - Time.time + lastUpdateTime)),null);
        }
    }

    private void OnGetTop10MMRCallback(int code)
    {
        // Only EXECUTE_SUCCESS is handled as success; any other code shows the retry message.
        if (code == ConnectAPI.Code.EXECUTE_SUCCESS)
        {
            MMRRankAPI.MMREle[] lb = NetworkSystem.UserData.rankData.datas;
            int uid = NetworkSystem.UserData.connectData.uid;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            bool found = false;
            for (int i = 0; i < lb.Length; ++i)
            {
                if (lb[i].uid == uid)
                {
                    found = true;
                    // Rank is the list index plus one, padded to two columns, and names are padded
                    // to 20 characters so the points line up.
                    builder.AppendLine(string.Format("<color=#9AEF3F>{0}. {1} {2}p</color>", (i + 1).ToString().PadLeft(2), lb[i].name.PadRight(20), lb[i].mmr));
                }
                else
                {
                    builder.AppendLine(string.Format("{0}. {1} {2}p", (i + 1).ToString().PadLeft(2), lb[i].name.PadRight(20), lb[i].mmr));
                }
            }

            // The own row is added only when the list has at least 10 entries; in a shorter list a
            // missing user is simply left out.
            if (!found && lb.Length >= 10)
            {
                UserBattleData me = NetworkSystem.UserData.battleData;
                builder.AppendLine("...");
                builder.AppendLine(string.Format("<color=#9AEF3F>{0}. {1} {2}p</color>", me.rank.ToString().PadLeft(2), me.name.PadRight(20), me.mmr));
            }

            lbText.text = builder.ToString();
        }
        else
        {
            lbText.text = Statement.FAIL_TO_RETRIEVE;
        }
    }

    public void GoToMyInfo()
    {
        UISystem.GetPanel<PanelForgottenTower>().OpenTab(0);
    }

    public void GoToMMRBattle()
    {
        UISystem.GetPanel<PanelForgottenTower>().OpenTab(2);
    }

}
