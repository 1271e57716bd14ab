/*
 * Shows one opponent slot in an MMR battle list and moves it through a small state machine.
 * SetData resets the slot: a null opponent becomes Die with the delete icon, and any other
 * opponent becomes Unknown with question marks. Clicking a live slot reports it to the config tab
 * and, from Unknown, reveals its name and level and moves it to Reveal. Unlock then moves Reveal
 * to Addition, the only state in which IsLockExternalInfo is false, and MarkAsDie ends the slot
 * from any state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMRBattleUnitUI : MonoBehaviour
{
    /// <summary>
    /// Must be set through SetConfig before the first click, because ToggleClick calls it without a
    /// null check.
    /// </summary>
    private TabForgottenTowerMMRBattle config;

    [SerializeField]
    private Image heroIcon;
    [SerializeField]
    private Sprite sprite_heroDelete;
    [SerializeField]
    private Sprite sprite_heroQuestionMark;
    [SerializeField]
    private Sprite sprite_heroNormal;


    [SerializeField]
    private Image selectIcon;
    [SerializeField]
    private Sprite sprite_selectOn;
    [SerializeField]
    private Sprite sprite_selectOff;


    [SerializeField]
    private Text heroNameText;
    [SerializeField]
    private Text heroLevelText;

    private MMROpponentData.MMROpponent opp;
    private UnitState state;

    public enum UnitState
    {
        Unknown,
        Reveal,
        Addition,
        Die
    }

    private static string str_questionmark = "?";
    public void SetConfig(TabForgottenTowerMMRBattle config)
    {
        this.config = config;
    }

    public MMROpponentData.MMROpponent OppData
    {
        get
        {
            return opp;
        }
    }

    /// <summary>
    /// True in Unknown, Reveal and Die alike, so extra info opens only after Unlock has run on a
    /// revealed slot.
    /// </summary>
    public bool IsLockExternalInfo
    {
        get
        {
            return state != UnitState.Addition;
        }
    }

    public bool IsDead
    {
        get
        {
            return state == UnitState.Die;
        }
    }

    public void Unlock()
    {
        // Only Reveal advances, so a slot must be clicked before it can be unlocked; calls in
        // Unknown, Addition or Die change nothing.
        if(state == UnitState.Reveal)
        {
            state = UnitState.Addition;
        }
    }

    public void SetData(MMROpponentData.MMROpponent opp)
    {
        this.opp = opp;
        selectIcon.sprite = sprite_selectOff;
        if (opp == null)
        {
            heroIcon.sprite = sprite_heroDelete;
            state = UnitState.Die;
        }
        else
        {
            state = UnitState.Unknown;
            heroIcon.sprite = sprite_heroQuestionMark;
            heroNameText.text = str_questionmark;
            heroLevelText.text = "Level ?";
        }
    }

    public void ToggleClick()
    {
        if (opp == null) return;

        // The tab is told on every click of a live slot, even one already revealed, while the
        // reveal below runs only once, from Unknown.
        config.SelectMMRUnitInfo(this);

        if(state == UnitState.Unknown)
        {
            state = UnitState.Reveal;
            heroIcon.sprite = sprite_heroNormal;
            heroNameText.text = opp.name;
            heroLevelText.text = string.Format("Level {0}",opp.level.ToString());
        }
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            selectIcon.sprite = sprite_selectOn;
        }
        else
        {
            selectIcon.sprite = sprite_selectOff;
        }
    }

    public void MarkAsDie()
    {
        state = UnitState.Die;
        heroIcon.sprite = sprite_heroDelete;
    }
    
}
