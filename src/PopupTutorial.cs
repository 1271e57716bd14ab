/*
 * Runs one-time tutorials. Init loads the completed ids from a JSON string in PlayerPrefs and
 * initializes every tutorial unit, and Show hides them all. OpenTutorial starts the first unit
 * with the given id that is not yet completed. CompleteTutorial records the id and saves it.
 */
using UnityEngine;

public class PopupTutorial : sPopup
{
	[SerializeField]
	private TutorialUnit[] tutorials;

	private TutorialStruct tutStruct;

	private string keyTut = "__Tutorial__";

	public override void Init()
	{
		base.Init();
		string savedJson = PlayerPrefs.GetString(keyTut, string.Empty);
		if (string.IsNullOrEmpty(savedJson))
		{
			tutStruct = new TutorialStruct();
		}
		else
		{
			tutStruct = JsonUtility.FromJson<TutorialStruct>(savedJson);
		}
		foreach (TutorialUnit tutorialUnit in tutorials)
		{
			tutorialUnit.Init(this);
		}
	}

	public override void Show()
	{
		base.Show();
		foreach (TutorialUnit tutorialUnit in tutorials)
		{
			if (tutorialUnit.gameObject.activeSelf)
			{
				tutorialUnit.gameObject.SetActive(false);
			}
		}
	}

	public void OpenTutorial(int id)
	{
		foreach (TutorialUnit tutorialUnit in tutorials)
		{
			if (tutorialUnit.id == id && !tutStruct.complete.Contains(id))
			{
				tutorialUnit.StartTutorial();
				return;
			}
		}
		// No unfinished tutorial matched the id, so the popup closes at once.
		Close();
	}

	public override void ForceClose()
	{
		base.ForceClose();
	}

	public void CompleteTutorial(int id)
	{
		// A duplicate id is neither stored nor saved again, but the popup still closes.
		if (!tutStruct.complete.Contains(id))
		{
			tutStruct.complete.Add(id);
			PlayerPrefs.SetString(keyTut, JsonUtility.ToJson(tutStruct));
			PlayerPrefs.Save();
		}
		Close();
	}
}
