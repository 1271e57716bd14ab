using UnityEngine;

/// <summary>
/// One tutorial page of PopupTutorial; its finish button stores the tutorial as completed.
/// </summary>
public class TutorialUnit : MonoBehaviour
{
    [SerializeField]
    private int tutorialId;

    private PopupTutorial popup;

    public int id
    {
        get
        {
            return this.tutorialId;
        }
    }

    public void Init(PopupTutorial popup)
    {
        this.popup = popup;
    }

    public void StartTutorial()
    {
        this.gameObject.SetActive(true);
    }

    public void CompleteTutorial()
    {
        popup.CompleteTutorial(tutorialId);
    }
}
