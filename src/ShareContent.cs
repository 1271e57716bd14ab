/*
 * Drives the shared header and tab bar. At Start it subscribes to the game data's exp, gem, gold
 * and level events, then calls each handler once with the current value so the labels are filled
 * before any change. The tab buttons open panels through UISystem, and SetActive toggles this
 * object together with each linked content object. A PlayerPrefs flag makes Start set the gems to
 * 500 only while that flag is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareContent : MonoBehaviour
{
	[SerializeField]
	private Text goldText;

	[SerializeField]
	private Text gemText;

	[SerializeField]
	private Text levelText;

	[SerializeField]
	private Text expText;

	[SerializeField]
	private Image expBar;

	[SerializeField]
	private Text title;

	[SerializeField]
	private GameObject[] activeContents;

	private string key_resetGem = "__reset_Gem__";

	private void Start()
	{
		GameData gameData = GameSystem.gameData;
		gameData.onExpChanged += Data_onExpChanged;
		gameData.onGemChanged += Data_onGemChanged;
		gameData.onGoldChanged += Data_onGoldChanged;
		gameData.onLevelChanged += Data_onLevelChanged;
		gameData.onLevelUp += Data_onLevelUp;
		Data_onExpChanged(gameData.exp);
		Data_onGemChanged(gameData.gem);
		Data_onGoldChanged(gameData.gold);
		Data_onLevelChanged(gameData.level);
		// The flag is written and the data saved in the same step, so the reset does not repeat on
		// later starts.
		if (PlayerPrefs.GetInt(key_resetGem, 0) != 1)
		{
			gameData.gem = 500;
			PlayerPrefs.SetInt(key_resetGem, 1);
			gameData.Save();
		}
	}

	private void OnEnable()
	{
		SoundSystem.soundBGs.PlayBackgroundSound("bg_main", 0.6f);
	}

	private void Data_onLevelUp()
	{
		ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Leveling", "Level Up", "Level Up to " + GameSystem.gameData.level, 1L);
	}

	private void Data_onLevelChanged(int value)
	{
		levelText.text = value.ToString();
	}

	private void Data_onGoldChanged(int value)
	{
		goldText.text = value.ToString();
	}

	private void Data_onGemChanged(int value)
	{
		gemText.text = value.ToString();
	}

	private void Data_onExpChanged(int value)
	{
		// At or above the level cap, the bar shows full with MAX and no next-level lookup is made.
		if (GameSystem.gameData.level >= DatabaseSystem.Get<HeroDatabase>().LevelDatabase.levelCap)
		{
			expText.text = "MAX";
			expBar.fillAmount = 1f;
			return;
		}
		int nextLevelExp = DatabaseSystem.Get<HeroDatabase>().LevelDatabase.GetNextLevelExp(GameSystem.gameData.level);
		// Progress is exp over the next level's requirement: 250 of 1000 shows 25.00% and fills
		// the bar to 0.25.
		expText.text = $"{value * 100f / nextLevelExp:F2}%";
		expBar.fillAmount = (float)value / nextLevelExp;
	}

	public void SetTitle(string title)
	{
		this.title.text = title;
	}

	public void ButtonTabMenu()
	{
		UISystem.OpenPanel<PanelMain>();
	}

	public void ButtonTabEquipment()
	{
		UISystem.OpenPanel<PanelEquipment>();
	}

	public void ButtonTabInventory()
	{
		UISystem.OpenPanel<PanelInventory>();
	}

	public void ButtonTabSkill()
	{
		UISystem.OpenPanel<PanelSkills>();
	}

	public void ButtonTabShop()
	{
		UISystem.OpenPanel<PanelShop>();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		foreach (GameObject content in activeContents)
		{
			content.SetActive(active);
		}
	}

	public void GetFreeGems()
	{
		UISystem.ShowPopup<PopupFreeGems>();
	}
}
