/*
 * Boots the game's systems. When startSystemAtStartup is set, Start loads every prefab under
 * Resources/Systems, instantiates it and starts each one that has an ISystem component. The static
 * isInitSystem flag limits this to one load per run, even with several generators. Loading
 * progress is the average of the started systems' progress values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemGenerator : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Application.targetFrameRate = 60;
		if (startSystemAtStartup)
		{
			StartSystemAsync();
		}
	}

	public static bool isInitSystem = false;
	public bool startSystemAtStartup = false;
	List<ISystem> systems = new List<ISystem>();

	public void StartSystemAsync()
	{
		if (!isInitSystem)
		{
			isInitSystem = true;
			GameObject[] prefabs = Resources.LoadAll<GameObject>("Systems");
			GameObject created;
			ISystem system;
			foreach (var item in prefabs)
			{
				created = Instantiate(item);
				// Instantiate has already run the new object's Awake, so a singleton has
				// registered itself before StartSystem is called; prefabs without ISystem are
				// destroyed.
				system = created.GetComponent<ISystem>();
				if (system != null)
				{
					systems.Add(system);
					system.StartSystem();
				}
				else
				{
					Destroy(created);
				}
			}
			Resources.UnloadUnusedAssets();  // nay nguy hiem day :D
		}
	}

	public float GetLoadingProgress()
	{
		// An empty list reports 1, so a generator that loaded nothing, including one stopped by
		// isInitSystem, counts as done.
		if (systems == null || systems.Count == 0)
		{
			return 1.0f;
		}
		float progress = 0f;
		for (int i = 0; i < systems.Count; i++)
		{
			progress += systems[i].progress;
		}
		return progress / systems.Count;
	}

	public bool IsLoadingDone()
	{
		if (GetLoadingProgress() >= 1.0f)
		{
			return true;
		}
		return false;
	}
}
