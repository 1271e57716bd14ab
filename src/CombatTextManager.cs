using UnityEngine;

/// <summary>
/// Holds the floating combat text of each side.
/// </summary>
public class CombatTextManager : MonoBehaviour
{
    [SerializeField]
    private CombatText heroText;
    [SerializeField]
    private CombatText monsterText;

    public CombatText GetText(CombatTextSide side)
    {
        return side == CombatTextSide.Hero ? heroText : monsterText;
    }
}
