/*
 * Treats a GameObject as an on/off toggle that carries a fixed integer Value; the enabled flag and
 * the object's active state change together.
 */
using UnityEngine;

public class EToggle : MonoBehaviour
{
	[SerializeField]
	private GameObject toggleObj;

	[SerializeField]
	private int value;

	[SerializeField]
	private bool isEnable;

	public int Value
	{
		get { return value; }
	}

	public bool IsEnabled
	{
		get { return isEnable; }

		set
		{
			isEnable = value;
			// SetActive runs only when the active state really differs.
			if (toggleObj.activeSelf != value)
			{
				toggleObj.SetActive(value);
			}
		}
	}

	public void Toggle(bool toggle)
	{
		IsEnabled = toggle;
	}

	public void Toggle()
	{
		IsEnabled = !IsEnabled;
	}
}
