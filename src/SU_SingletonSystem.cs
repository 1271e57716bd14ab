using UnityEngine;

/// <summary>
/// Singleton base for systems. The first instance to wake is kept across scene loads and later
/// copies destroy themselves.
/// </summary>
public class SU_SingletonSystem<T> : MonoBehaviour, ISystem where T : MonoBehaviour, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				// Falls back to a scene search when accessed before Awake has run.
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	[SerializeField] protected bool initAtStart;
	protected float m_progress = 0f;

	protected virtual void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this.GetComponent<T>();
			// Systems created by SystemGenerator are started there instead, so initAtStart avoids
			// starting them twice.
			if (initAtStart)// only init when first time awake
			{
				StartSystem();
			}
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public virtual float progress
	{
		get
		{
			return m_progress;
		}
	}

	public virtual void StartSystem()
	{
		m_progress = 1f;
	}
	public virtual void ShutdownSystem()
	{
	}
	protected virtual void OnDestroy()
	{
		// Only the kept instance clears it; a duplicate destroyed in Awake leaves it in place.
		if (instance == this)
			instance = null;
	}
}
