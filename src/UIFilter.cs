/*
 * Filter section whose content visibility and title sprite switch together; SetDefault is an empty
 * hook that subclasses can override.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFilter : MonoBehaviour
{
	[SerializeField]
	protected GameObject content;

	[SerializeField]
	protected Image title;

	[SerializeField]
	protected Sprite sprite_on, sprite_off;

	public void SetSelected(bool active)
	{
		// Does nothing when the section is already in the requested state.
		if (content.activeSelf != active)
		{
			content.SetActive(active);
			title.sprite = active ? sprite_on : sprite_off;
		}
	}

	public virtual void SetDefault()
	{
	}
}
