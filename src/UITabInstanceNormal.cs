/*
 * Tab that lists instance maps. Init prepares the factory, and each Open clears the factory's
 * earlier entries, then takes one entry per map in the database and loads that map's data into it.
 */
using UnityEngine;

public class UITabInstanceNormal : sTab
{
    [SerializeField]
    InstanceMapSelectUIFactory factory;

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

        InstanceMapDatabase database = DatabaseSystem.Get<MapDatabase>().InstanceMapDatabase;
        InstanceMapData[] datas = database.MapDatas;

        for (int i = 0; i < datas.Length; i++)
        {
            InstanceMapSelectUI instanceMap = factory.GetInstance();
            instanceMap.Load(datas[i]);
        }
    }
}
