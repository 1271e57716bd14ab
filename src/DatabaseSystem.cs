/*
 * Singleton holding the inspector-assigned database components; it finds them by exact type and
 * calls Init on each when the system starts.
 */
using UnityEngine;

public class DatabaseSystem : SU_SingletonSystem<DatabaseSystem>
{
	[SerializeField] BaseDatabase[] databases;

	public static T Get<T>() where T : BaseDatabase
	{
		return Instance._Get<T>();
	}

	T _Get<T>() where T : BaseDatabase
	{
		for (int i = 0; i < databases.Length; i++)
		{
			// The runtime type must equal T exactly, so a subclass of T is not returned; the first
			// match wins and null means none matched.
			if (typeof(T).Equals(databases[i].GetType()))
			{
				return databases[i] as T;
			}
		}
		return null;
	}

	public override void StartSystem()
	{
		base.StartSystem();
		for (int i = 0; i < databases.Length; i++)
		{
			databases[i].Init();
		}
	}
}
