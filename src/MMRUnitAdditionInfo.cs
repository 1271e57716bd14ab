/*
 * Fills one text box with details about whichever opponent slot is selected. SetSelected stores
 * the slot and calls RefreshInfo, which chooses a message from the slot's state: a win message for
 * a dead slot, a pay prompt while its info is locked, and otherwise a stat block. The Show and
 * Clear methods overwrite the text directly and leave the stored slot as it is, so a later
 * RefreshInfo replaces their message.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMRUnitAdditionInfo : MonoBehaviour
{
    private TabForgottenTowerMMRBattle config;

    [SerializeField]
    private Text content;
    private MMRBattleUnitUI unit;
    private System.Text.StringBuilder builder = new System.Text.StringBuilder();

    public void SetConfig(TabForgottenTowerMMRBattle config)
    {
        this.config = config;
    }

    private class Statement
    {
        public static string SELECT_ONE_OPPONENT = "Select one opponent to reveal his/her name";
        public static string UNLOCK_MORE_INFORMATION = "Pay <color=aqua>5 gems</color> to get more information";
        public static string CONNECTION_ERROR = "Connection error ! Please try again later";
        public static string WIN_CHOOSE_ANOTHER = "Goodjob ! Choose another opponent !";
    }

    public void RefreshInfo()
    {
        // With no slot selected the current text is kept, including any error or prompt set
        // earlier.
        if (unit == null)
        {
            return;
        }
        else if(unit.IsDead)
        {
            content.text = Statement.WIN_CHOOSE_ANOTHER;
        }
        else if (unit.IsLockExternalInfo)
        {
            content.text = Statement.UNLOCK_MORE_INFORMATION;
        }
        else
        {
            // The one builder is reused across calls; setting Length to zero drops the previous
            // stat block.
            builder.Length = 0;
            MMROpponentData.MMROpponent opponent = unit.OppData;
            builder.Append("MMR: ").AppendLine(opponent.mmr.ToString());
            builder.Append("Total: ").AppendLine(opponent.total.ToString());
            builder.Append("Win: ").AppendLine(opponent.win.ToString());
            // Losses are not stored but derived as total minus wins.
            builder.Append("Lose: ").AppendLine((opponent.total - opponent.win).ToString());
            // A zero total prints 0 instead of dividing; otherwise, for example, 3 wins of 8 gives
            // 3 * 100 / 8 = 37.50.
            builder.Append("Winrate : ").Append(opponent.total == 0 ? "0" : string.Format("{0:F2}", (opponent.win *100f)/ opponent.total)).AppendLine("%");
            content.text = builder.ToString();
        }
    }

    public void OnClick()
    {
        // Acts only while the selected slot is still locked, and here that action is just a log
        // line.
        if(unit != null && unit.IsLockExternalInfo)
        {
            Debug.Log("Callback herer");
        }
    }

    public void SetSelected(MMRBattleUnitUI unit)
    {
        this.unit = unit;
        RefreshInfo();
    }

    public void ShowConnectionError()
    {
        content.text = Statement.CONNECTION_ERROR;
    }

    public void ShowSelectHeroMessage()
    {
        content.text = Statement.SELECT_ONE_OPPONENT;
    }

    public void ClearMessage()
    {
        content.text = string.Empty;
    }
}
