/*
 * Rebuilds the list of adventure map entries each time the tab opens, one entry for every six
 * unlocked levels, capped at ten maps.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabSelectMap : sTab
{
    [SerializeField]
    private AdventureMapSelectUIFactory factory;
    [SerializeField]
    private Transform root;

    public override void Init()
    {
        base.Init();
        factory.Init();
    }

    public override void Open()
    {
        base.Open();
        factory.ClearAll();
        var mapDatabase = DatabaseSystem.Get<MapDatabase>().AdventureMapDatabase;
        AdventureMapSelectUI instance;

        var levelUnlock = GameSystem.gameData.levelUnlock;

        // Integer division gives the count of fully unlocked maps.
        levelUnlock = levelUnlock / 6;

        if (levelUnlock >= 10)
        {
            for (int i = 0; i < 10; i++)
            {
                instance = factory.GetInstance(root);
                instance.Load(mapDatabase.MapDatas[i]);
            }
        }
        else
        {

            for (int i = 0; i < levelUnlock; i++)
            {
                instance = factory.GetInstance(root);
                instance.Load(mapDatabase.MapDatas[i]);
            }

            // A partly unlocked map still appears: levelUnlock 14 gives maps 0 and 1, and 14 % 6 =
            // 2 adds map 2, while levelUnlock 12 shows only two maps.
            var mod = GameSystem.gameData.levelUnlock % 6;

            if (mod != 0)
            {
                instance = factory.GetInstance(root);

                instance.Load(mapDatabase.MapDatas[levelUnlock]);
            }
        }
    }
}
