using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One revealed chest item. Load only fills the slot; the chest's reveal shows it.
/// </summary>
public class ItemRewardUI : MonoBehaviour
{
    [SerializeField]
    private Image itemImg;
    [SerializeField]
    private Image borderImg;
    [SerializeField]
    private Image backgroundImg;
    [SerializeField]
    private Text descriptionText;

    public void Load(Sprite icon, Sprite border, Sprite gradeIcon, string text)
    {
        itemImg.sprite = icon;
        borderImg.sprite = border;
        backgroundImg.sprite = gradeIcon;
        descriptionText.text = text;
    }
}
