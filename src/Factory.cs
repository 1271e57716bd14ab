/*
 * Pools copies of one prefab, each exposing a component T that tracks whether it is free. Init
 * must run first, since it creates the list that GetInstance scans. GetInstance reuses the first
 * free pooled object and grows the pool when none is free. ClearAll calls Clear on every object
 * still in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Factory<T> : MonoBehaviour where T : FactoryInstance, new(){
	private List<T> instances;
	public int preloadInstance;

	[SerializeField]private GameObject prefab;
	public Transform root;

	public void Init(){
		instances = new List<T>();

		if (preloadInstance > 0){
			T newInstance;
			for (int i = 0; i < preloadInstance; i++){
				newInstance = InstantiateNewInstance(prefab);
				newInstance.Init();
				instances.Add(newInstance);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The prefab must carry a T component; GetComponent returns null otherwise.
	/// </summary>
	private T InstantiateNewInstance(GameObject go){
		GameObject instance = Object.Instantiate(go);

		if (root != null){
			instance.transform.SetParent(root);
		}

		return instance.GetComponent<T>();
	}

	public T GetInstance(){
		//Check for avaiable instance
		for (int i = 0; i < instances.Count; i++){
			if (instances[i].isAvaiable){
				return instances[i];
			}
		}

		//No avaiable instance found, create new instance
		T newInstance = InstantiateNewInstance(prefab);
		// New objects get Init and then ResetInstance before they are handed out, while a reused
		// one is returned as it is.
		newInstance.Init();
		instances.Add(newInstance);
		newInstance.ResetInstance();

		return newInstance;
	}

	public T GetInstance(Transform root){
		T instance = GetInstance();

		instance.transform.SetParent(root);
		instance.ResetInstance();

		return instance;
	}

	public void ClearAll(){
		for (int i = 0; i < instances.Count; i++){
			if (!instances[i].isAvaiable){
				instances[i].Clear();
			}
		}
	}
}
