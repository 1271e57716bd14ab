/*
 * Shows one possible drop with its icon, grade background and border. Load activates the object
 * before assigning the sprites, and SetActive shows or hides it without touching them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One possible drop shown during a fight.
/// </summary>
public class CombatItemUI : MonoBehaviour
{
    [SerializeField]
    private Image itemImg;
    [SerializeField]
    private Image backgroundImg;
    [SerializeField]
    private Image borderImg;

    public void Load(Sprite icon, Sprite gradeIcon, Sprite border)
    {
        this.gameObject.SetActive(true);
        itemImg.sprite = icon;
        backgroundImg.sprite = gradeIcon;
        borderImg.sprite = border;
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
