using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A unit's HP bar and "hp/max" text in a fight.
/// </summary>
public class CombatHP : MonoBehaviour
{
    [SerializeField]
    private Image fillImg;
    [SerializeField]
    private Text hpText;

    private int maxHp;

    public void Load(int max)
    {
        maxHp = max;
        UpdateValue(max);
    }

    /// <summary>
    /// HP below zero shows as 0.
    /// </summary>
    public void UpdateValue(int hp)
    {
        if (hp < 0)
        {
            hp = 0;
        }
        fillImg.fillAmount = hp * 1f / maxHp;
        hpText.text = string.Format("{0}/{1}", hp, maxHp);
    }
}
