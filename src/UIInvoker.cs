/*
 * At Start, runs Init on each direct child of panelRoot that has an sPanel and each direct child
 * of popupRoot that has an sPopup, and skips children without one.
 */
using UnityEngine;

public class UIInvoker : MonoBehaviour
{
	[SerializeField]
	private Transform panelRoot;

	[SerializeField]
	private Transform popupRoot;

	private void Start()
	{
		int i = 0;
		sPanel panel;
		for (; i < panelRoot.childCount; i++)
		{
			panel = panelRoot.GetChild(i).GetComponent<sPanel>();
			if (panel == null)
			{
				continue;
			}
			// A default panel that is inactive is activated before its Init runs.
			if (panel is sDefaultPanel && !panel.gameObject.activeInHierarchy)
			{
				panel.gameObject.SetActive(true);
			}
			panel.Init();
		}
		int j = 0;
		sPopup popup;
		for (; j < popupRoot.childCount; j++)
		{
			popup = popupRoot.GetChild(j).GetComponent<sPopup>();
			if (popup != null)
			{
				popup.Init();
			}
		}
	}
}
