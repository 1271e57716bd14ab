/*
 * Opens the helper log when the attached UI element receives two pointer presses closer together
 * than doubleClickTime seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HelperLogPicker : MonoBehaviour, IPointerDownHandler
{
	[SerializeField] private float doubleClickTime;
	private float lastTime;

	private HelperLog log;

	// Use this for initialization
	void Start ()
	{
		log = HelperSystem.Log;	
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (Time.time - lastTime < doubleClickTime)
		{
			log.ShowLog(true);
		}
		lastTime = Time.time;
	}
}
