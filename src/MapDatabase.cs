using UnityEngine;

/// <summary>
/// Groups the adventure and instance map databases.
/// </summary>
public class MapDatabase : BaseDatabase
{
	[SerializeField] private AdventureMapDatabase adventureMap;
	[SerializeField] private InstanceMapDatabase instanceMap;

	public AdventureMapDatabase AdventureMapDatabase { get { return adventureMap; } }
	public InstanceMapDatabase InstanceMapDatabase { get { return instanceMap; } }

	public override void Init()
	{
	}
}
