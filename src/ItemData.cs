/*
 * Serializable fields shared by stackable and equipment items, each mirrored by a read-only
 * property.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
	[SerializeField] public int templateId;
	[SerializeField] public int ilevel;
	[SerializeField] public int iGrade;
	[SerializeField] public bool isLocked;

	public int TemplateId { get { return templateId; } }
	public int ILevel { get { return ilevel; } }
	public int IGrade { get { return iGrade; } }
	public bool IsLocked { get { return isLocked; } }
}
