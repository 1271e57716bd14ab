using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one monster of an instance map.
/// </summary>
public class MonsterUILoader : MonoBehaviour
{
    [SerializeField]
    private Image monsterImage;
    [SerializeField]
    private Text monsterLevelText;

    public void Load(MonsterData monsterData)
    {
        monsterImage.sprite = monsterData.icon;
        monsterLevelText.text = $"Lv:<color=yellow>{monsterData.level}</color>";
    }
}
