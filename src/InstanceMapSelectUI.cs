/*
 * Shows one instance map and its last few enemy units in a pooled list entry. On OpenMapData it
 * fills the combat popup's stack with every unit of the map and sets the map background as the
 * battle environment. It then shows the popup, starts the battle and logs an analytics event.
 * OpenMapData reads the map stored by Load, so Load must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstanceMapSelectUI : FactoryInstance
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text mapName;

    private InstanceMapData mapData;

    [SerializeField]
    private MonsterUILoader[] monsterLoaders;

    public void Load(InstanceMapData mapData)
    {
        this.gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        this.mapData = mapData;
        this.mapName.text = mapData.name;
        this.background.sprite = mapData.background;

        // Loaders show the last units of instanceUnits. With 5 units and 3 loaders, units 2 to 4
        // go to loaders 0 to 2; with fewer units than loaders, all units are shown from loader 0.
        int startIndex = Mathf.Max(0, mapData.instanceUnits.Length - monsterLoaders.Length);
        //Load monster
        MonsterData monsterData;
        MonsterDatabase monsterDatabase = DatabaseSystem.Get<MonsterDatabase>();
        for (int i = startIndex, j = 0; i < mapData.instanceUnits.Length; i++, j++)
        {
            monsterData = monsterDatabase.GetMonster(mapData.instanceUnits[i].id);
            monsterLoaders[j].Load(monsterData);
        }
    }

    public override void ResetInstance()
    {
        transform.localScale = Vector3.one;
    }

    public void OpenMapData()
    {
        PopupCombat combat = UISystem.GetPopup<PopupCombat>();
        // The stack is cleared first so units from an earlier battle do not join this one.
        combat.ClearCombatStack();
        for (int i = 0; i < mapData.instanceUnits.Length; i++)
        {
            combat.AddUnitToStack(mapData.instanceUnits[i].id, mapData.instanceUnits[i].factor, 1);
        }
        UISystem.GetPopup<PopupCombat>().SetEnvironment(mapData.background);
        UISystem.ShowPopup<PopupCombat>().BeginBattle();

        GoogleAnalytics gg = ThirdPartySystem.Get<GoogleAnalytics>();

        // The map id serves both in the event label and as the event value.
        gg.LogEvent("Instance", "Start Instance", "Attack on Instance " + mapData.id, mapData.id);
    }

}
