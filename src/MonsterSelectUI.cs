/*
 * Shows one monster's name, level and icon and forwards a fight request with that monster to the
 * tab set through SetUITab.
 */
using UnityEngine;
using UnityEngine.UI;
public class MonsterSelectUI : FactoryInstance
{
	[SerializeField]
	private Text monsterNameText;
	[SerializeField]
	private Image monsterImage;
	[SerializeField]
	private Text monsterLevelText;
	private MonsterData monsterData;
	private UITabSelectMonster tab;
	public void SetUITab(UITabSelectMonster tabSelectMonster)
	{
		tab = tabSelectMonster;
	}
	public void Load(MonsterData monsterData)
	{
		gameObject.SetActive(true);
		this.monsterData = monsterData;
		monsterNameText.text = monsterData.Name;
		monsterLevelText.text = $"Lv:<color=yellow>{monsterData.level}</color>";
		monsterImage.sprite = monsterData.icon;
	}
	public void Fight()
	{
		// With no tab set, Fight does nothing; ResetInstance keeps the tab and the monster and
		// touches only the scale.
		if (tab != null)
		{
			tab.Fight(monsterData);
		}
	}
	public override void ResetInstance()
	{
		transform.localScale = Vector3.one;
	}
}
