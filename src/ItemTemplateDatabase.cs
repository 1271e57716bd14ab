using UnityEngine;

/// <summary>
/// Item templates: what every item of a template id shares.
/// </summary>
public class ItemTemplateDatabase : MonoBehaviour
{
	[SerializeField] private ItemTemplate[] templates;

	/// <summary>
	/// Linear search by id. Returns null when the id is not present.
	/// </summary>
	public ItemTemplate GetTemplate(int templateId)
	{
		for (int i = 0; i < templates.Length; i++)
		{
			if (templates[i].templateId == templateId)
			{
				return templates[i];
			}
		}
		return null;
	}
}
