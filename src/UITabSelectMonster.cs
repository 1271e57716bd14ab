/*
 * Lists the monsters of the chosen map and starts combat against one, repeating the fight a
 * selectable number of times. Load stores the map and calls Reload, which OnEnable also calls, so
 * the list is rebuilt whenever the tab is shown; before any Load it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabSelectMonster : sTab
{
    [SerializeField]
    private MonsterSelectUIFactory factory;
    [SerializeField]
    private Transform root;

    /// <summary>
    /// Repeat count, cycled between minTime and maxTime by the buttons; Init starts it at 1.
    /// </summary>
    private int times;
    [SerializeField]
    private int minTime;
    [SerializeField]
    private int maxTime;
    [SerializeField]
    private Text timeText;

    private AdventureMapData mapData;

    public override void Init()
    {
        base.Init();
        factory.Init();
        times = 1;

        UpdateTimeUI();

    }

    private void OnEnable()
    {
        Reload();
    }

    public void Reload()
    {
        if (mapData != null)
        {
            factory.ClearAll();
            var level = GameSystem.gameData.levelUnlock;

            UISystem.GetPopup<PopupCombat>().SetEnvironment(mapData.background);

            var monsterDatabase = DatabaseSystem.Get<MonsterDatabase>();

            var monsters = mapData.monsters;

            MonsterData monsterData;

            MonsterSelectUI instance;

            foreach (var item in monsters)
            {
                monsterData = monsterDatabase.GetMonster(item);

                // Stops at the first monster above the unlocked level, so later list entries are
                // skipped even if their level is lower.
                if (monsterData.level > level)
                {
                    break;
                }

                instance = factory.GetInstance(root);
                instance.SetUITab(this);
                instance.Load(monsterData);
            }
        }
    }

    public void Load(AdventureMapData mapData)
    {
        this.mapData = mapData;
        Reload();
    }

    public void Fight(MonsterData data)
    {
        var popupCombat = UISystem.GetPopup<PopupCombat>();

        var level = GameSystem.gameData.levelUnlock;
        popupCombat.ClearCombatStack();

        // The repeat count applies only to monsters below the unlocked level; a monster at or
        // above it is fought once.
        if (level > data.level)
        {

            for (int i = 0; i < times; i++)
            {
                popupCombat.AddUnitToStack(data.id, 1f, 1);
            }
        }
        else
        {
            popupCombat.AddUnitToStack(data.id, 1f, 1);
        }

        UISystem.ShowPopup<PopupCombat>().BeginBattle();
    }

    public void IncreaseTime()
    {
        times++;

        // Wraps around: with minTime 1 and maxTime 5, increasing from 5 gives 1 and decreasing
        // from 1 gives 5.
        if (times > maxTime)
        {
            times = minTime;
        }
        UpdateTimeUI();
    }

    public void DecreaseTime()
    {
        times--;

        if (times < minTime)
        {
            times = maxTime;
        }

        UpdateTimeUI();
    }

    private void UpdateTimeUI()
    {
        timeText.text = $"{times}/{maxTime}";
    }
}
