/*
 * Shows one adventure map in a pooled list entry and, on OpenMapData, switches the adventure panel
 * to tab 1 and passes it the map stored by Load, so Load must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventureMapSelectUI : FactoryInstance
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text levelRequirement;
    [SerializeField]
    private Text mapName;

    private AdventureMapData mapData;

    public void Load(AdventureMapData mapData)
    {
        this.gameObject.SetActive(true);
        this.mapData = mapData;
        this.mapName.text = mapData.name;
        this.background.sprite = mapData.miniImg;
        // For a minimum of 5 and a maximum of 10, the label reads "Level: 5-10".
        levelRequirement.text = string.Format("Level: {0}-{1}", mapData.minLevelRequire, mapData.maxLevelRequire);
    }

    public override void ResetInstance()
    {
        transform.localScale = Vector3.one;
    }

    public void OpenMapData()
    {
        PanelAdventure panel = UISystem.GetPanel<PanelAdventure>();
        panel.OpenTab(1);
        panel.GetTab<UITabSelectMonster>(1).Load(this.mapData);
    }
}
