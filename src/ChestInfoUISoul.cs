/*
 * Opens soul chests, which are limited by a count kept in the chest database. Load enables the
 * button and shows count/max while currentSoulChestCount is above zero; otherwise it disables the
 * button and shows the count in red. Buy calls OpenSoulChest on the database and starts _Buy,
 * which shakes the chest, draws one item from the soul pool, adds it and pops it up with a
 * rarity-coloured name. _Buy then restores input, shows the after-open buttons and saves. Start
 * only creates the name builder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;

public class ChestInfoUISoul : ChestInfoUI
{
    [SerializeField]
    [Header("PreOpen")]
    private GameObject preOpenObj;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Text chestRemaining;

    [SerializeField]
    [Header("AfterOpen")]
    private GameObject afterOpenObject;
    [SerializeField]
    private GameObject afterOpenButtons;
    [SerializeField]
    private Image chestObj;
    [SerializeField]
    private Sprite chestObj_close;
    [SerializeField]
    private Sprite chestObj_open;
    [SerializeField]
    private ItemRewardUI itemReward;
    [SerializeField]
    private Text itemName;

    [SerializeField]
    private Button tryAgainButton;

    /// <summary>
    /// Not read anywhere in this view.
    /// </summary>
    private int previousBuy;

    private StringBuilder builder;

    private void Start()
    {
        builder = new StringBuilder();
    }

    public override void Load()
    {
        afterOpenObject.SetActive(false);
        preOpenObj.SetActive(true);


        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

		// Example: 2 of 5 left shows "2/5" and enables buying; 0 shows a red 0 over 5 and disables
		// it.
		if (specialDb.currentSoulChestCount > 0)
		{
			buyButton.interactable = true;
            chestRemaining.text = string.Format("{0}/{1}", specialDb.currentSoulChestCount, specialDb.MaxSoulChest);
		}
		else
		{
			buyButton.interactable = false;
			chestRemaining.text = string.Format("<color=red>{0}</color>/{1}", specialDb.currentSoulChestCount, specialDb.MaxSoulChest);

		}

    }

    /// <summary>
    /// OpenSoulChest runs before the draw; no count check happens here, only the button states set
    /// by Load and ActiveAfterButtons.
    /// </summary>
    public void Buy()
    {

        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;

        specialDb.OpenSoulChest();

        StartCoroutine(_Buy());  
    }

    public void BuyAgain()
    {
        Buy();
    }

    IEnumerator _Buy()
    {
        // Input stays blocked during the shake and the pop-up, so no second open can start
        // mid-animation.
        UISystem.EnableUIInteractive(false);

        preOpenObj.SetActive(false);
        afterOpenObject.SetActive(true);
        afterOpenButtons.SetActive(false);
        // Hides the previous reward so it animates in fresh.
        itemReward.gameObject.SetActive(false);

        yield return ChestShake();

        ItemDatabase itemDb = DatabaseSystem.Get<ItemDatabase>();
        RewardDatabase rewardDb = DatabaseSystem.Get<RewardDatabase>();
        int heroLevel = GameSystem.gameData.level;
        GameInventory inventory = GameSystem.gameData.Inventory;


        TreasureItemChance itemChance = rewardDb.SpecialChest.GetItemFromSoulChest();

        ItemTemplate template = itemDb.templateDatabase.GetTemplate(itemChance.itemId);
        ItemType type = itemDb.typeDatabase.GetType(template.typeId);

        // Clears the previous name; itemName stays blank until the pop-up ends.
        builder.Length = 0;

        itemName.text = string.Empty;

        ItemData data;
        ItemRarityInfo itemRarity;

        if (type.stackable)
        {
            ItemStackableData stack;

            // Same quantity rule as the other chests: the max grows by heroLevel / ScaleWithLevel
            // in integer division, and the int upper bound is excluded.
            if (itemChance.ScaleWithLevel > 0)
            {
                data = stack = new ItemStackableData(template.templateId, 1, UnityEngine.Random.Range(itemChance.minQuantity, itemChance.maxQuantity + (heroLevel / itemChance.ScaleWithLevel)));
            }
            else
            {
                data = stack = new ItemStackableData(template.templateId, 1, itemChance.quantity);
            }
            itemRarity = itemDb.itemUIDatabase.GetRarity(0);
            itemReward.Load(template.GetItemIconAtGrade(0),
                itemRarity.border,
                itemDb.itemUIDatabase.GetGradeIcon(0),
                stack.quantity.ToString());
            inventory.AddMiscItem(stack);
            builder.Append(template.baseName);
        }
        else
        {
            // Floored at 3. The forge call below gets a third argument from Random.Range(500,
            // 800), which for ints gives 500 to 799.
            int itemLevel = itemChance.level + heroLevel;
            itemLevel = itemLevel < 3 ? 3 : itemLevel;

            // make item
            ItemEquipmentData equipment = rewardDb.ItemGenerator.ForgeItemFromMonster(template.templateId, itemLevel, UnityEngine.Random.Range(500, 800));
            data = equipment;
            itemRarity = itemDb.itemUIDatabase.GetRarity(equipment.extraOptionCount);
            itemReward.Load(template.GetItemIconAtGrade(equipment.IGrade),
                itemRarity.border,
                itemDb.itemUIDatabase.GetGradeIcon(equipment.IGrade),
                string.Format("+{0}", equipment.ILevel));
            inventory.AddEquipItem(equipment);
            // The colour tag comes from the rarity, and each non-empty affix is added before the
            // base name with a space after it.
            builder.Append("<color=").Append(itemRarity.rarityHexColor).Append(">");
            if (equipment.extraOptionCount > 0)
            {
                foreach (ItemPropertyValue item in equipment.extraPs)
                {
                    ItemStatInfo itemStat = itemDb.statDatabase.GetStat(item.propertyId);
                    string extra = itemStat.GetAffixes(item.value);
                    if (!string.IsNullOrEmpty(extra))
                    {
                        builder.Append(extra).Append(" ");
                    }
                }
            }
            builder.Append(template.baseName);
            builder.Append("</color>");
        }


		yield return ShowItem(itemReward);
        itemName.text = builder.ToString();
		// Input is restored before the after-open buttons appear and before saving, which is the
		// reverse of the gem chest's order.
		UISystem.EnableUIInteractive(true);

		ActiveAfterButtons();

		

		// Persists the opened chest and the new inventory item together.
		GameSystem.gameData.Save();

    }

    public void ActiveAfterButtons()
    {
        afterOpenButtons.SetActive(true);

        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;

        // Try-again depends only on whether soul chests remain.
        if (specialDb.currentSoulChestCount > 0)
        {
            // Logs whether the button reference is missing before it is used.
            UnityEngine.Debug.Log(tryAgainButton == null);
            tryAgainButton.interactable = true;
        }
        else
        {
            UnityEngine.Debug.Log(tryAgainButton == null);
            tryAgainButton.interactable = false;
        }
    }

    /// <summary>
    /// Show chest is shaking, then set opening sprite
    /// </summary>
    private IEnumerator ChestShake()
    {
        // The push of 200 deg/s² follows the swing direction, so each swing gets faster. The shake
        // ends after 20 hits of ±9°.
        chestObj.sprite = chestObj_close;
        Transform tf = chestObj.transform;

        int times = 20;
        float maxAngle = 9f;
        float spdPerSec = 200f;
        float curSpd = 0;
        float curAngle = 0;

        while (times > 0)
        {
            curSpd += spdPerSec * Time.deltaTime;
            curAngle += curSpd * Time.deltaTime;

            if (curAngle < -maxAngle)
            {
                // The angle is clamped, so the shown rotation never exceeds ±9° even on a long
                // frame.
                spdPerSec = Mathf.Abs(spdPerSec);
                curSpd *= -1;
                curAngle = -maxAngle;
                --times;

            }
            else if (curAngle > maxAngle)
            {
                curAngle = maxAngle;
                curSpd *= -1;
                spdPerSec = -Mathf.Abs(spdPerSec);
                --times;
            }

            tf.localRotation = Quaternion.Euler(0, 0, curAngle);
            yield return Utils.Yielder.waitForEndOfFrame;
        }

        // Straightens the chest before switching to the open sprite.
        tf.localRotation = Quaternion.identity;
        chestObj.sprite = chestObj_open;
    }

    /// <summary>
    /// Show item scaling
    /// </summary>
    private IEnumerator ShowItem(ItemRewardUI item)
    {
        // Pops the reward from 0.7 up past 1.2 and back down past 1.0 at 2.2 per second.
        item.gameObject.SetActive(true);

        // scale up
        Transform tf = item.transform;
        float scaler = 0.7f;
        float speed = 2.2f;
        float target = 1.2f;

        while (scaler < target)
        {
            scaler += speed * Time.deltaTime;
            tf.localScale = Vector3.one * scaler;
            yield return Utils.Yielder.waitForEndOfFrame;
        }
        // scale down
        target = 1f;
        while (scaler > target)
        {
            scaler -= speed * Time.deltaTime;
            tf.localScale = Vector3.one * scaler;
            yield return Utils.Yielder.waitForEndOfFrame;
        }
        // Snaps to exactly 1, since the shrink loop stops just below it.
        tf.localScale = Vector3.one;
    }
}
