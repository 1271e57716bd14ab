using UnityEngine;

/// <summary>
/// Calls Init on every panel and popup under the two roots at startup, so their builders and saved
/// state exist before the first Show.
/// </summary>
public class UIInvoker : MonoBehaviour
{
	[SerializeField]
	private Transform panelRoot;

	[SerializeField]
	private Transform popupRoot;

	private void Start()
	{
		int i = 0;
		sPanel sPanel;
		for (; i < panelRoot.childCount; i++)
		{
			sPanel = panelRoot.GetChild(i).GetComponent<sPanel>();
			if (!(sPanel != null))
			{
				continue;
			}
			// Default panels are activated before Init when they are inactive in the hierarchy.
			// Other inactive panels are initialised as they are.
			if (sPanel is sDefaultPanel && !sPanel.gameObject.activeInHierarchy)
			{
				sPanel.gameObject.SetActive(value: true);
			}
			sPanel.Init();
		}
		int j = 0;
		sPopup sPopup;
		for (; j < popupRoot.childCount; j++)
		{
			sPopup = popupRoot.GetChild(j).GetComponent<sPopup>();
			if (sPopup != null)
			{
				sPopup.Init();
			}
		}
	}
}
