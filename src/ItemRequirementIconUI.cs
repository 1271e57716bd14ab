using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One material needed by the forge, with the owned and needed counts.
/// </summary>
public class ItemRequirementIconUI : MonoBehaviour
{
    [SerializeField]
    private Image itemImg;
    [SerializeField]
    private Text quantityText;

    /// <summary>
    /// A shortfall shows the owned count in red, e.g. "<color=red>2</color>/5".
    /// </summary>
    public void LoadRequireItem(ItemTemplate template, int owned, int needed)
    {
        itemImg.sprite = template.GetItemIconAtGrade(0);
        quantityText.text = string.Format("<color={0}>{1}</color>/{2}", owned >= needed ? "green" : "red", owned, needed);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
