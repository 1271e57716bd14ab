/*
 * Base for database components that DatabaseSystem initializes through Init.
 */
using UnityEngine;

public abstract class BaseDatabase : MonoBehaviour
{
	public abstract void Init();
}
