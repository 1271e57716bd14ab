/*
 * Sells gold chests singly or as a ten-pack. Load enables each buy button only when gold covers
 * its price, and the ten-pack costs nine times NormalChestPrice. Buy deducts the gold and records
 * the amount in previousBuy, which BuyAgain and ActiveAfterButtons read. It then starts _Buy,
 * which blocks input and shakes the chest, then draws, stores and pops up each item in turn in its
 * own itemRewards slot. Last it enables the after-open buttons, saves and restores input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChestInfoUINormal : ChestInfoUI
{
    [SerializeField]
    [Header("PreOpen")]
    private GameObject preOpenObj;
    [SerializeField]
    private Button buy1;
    [SerializeField]
    private Text buy1PriceText;
    [SerializeField]
    private Button buy10;
    [SerializeField]
    private Text buy10PriceText;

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
    private ItemRewardUI[] itemRewards;

    [SerializeField]
    private Button tryAgainButton;

    /// <summary>
    /// The last accepted amount, 1 or 10; it stays 0 before any purchase, so BuyAgain then returns
    /// early in Buy and ActiveAfterButtons disables try-again.
    /// </summary>
    private int previousBuy;

    public override void Load()
    {
        // Resets to the pre-open view and prices each button against the current gold.
        afterOpenObject.SetActive(false);
        preOpenObj.SetActive(true);


        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        if (gameData.gold >= specialDb.NormalChestPrice)
        {
            buy1PriceText.text = string.Format("<color=yellow>{0}</color>", specialDb.NormalChestPrice);
            buy1.interactable = true;
        }
        else
        {
            buy1PriceText.text = string.Format("<color=red>{0}</color>", specialDb.NormalChestPrice);
            buy1.interactable = false;
        }

        // Ten chests cost nine single prices; e.g. a price of 100 makes the ten-pack cost 900
        // gold.
        if (gameData.gold >= specialDb.NormalChestPrice * 9)
        {
            buy10PriceText.text = string.Format("<color=yellow>{0}</color>", specialDb.NormalChestPrice * 9);
            buy10.interactable = true;
        }
        else
        {
            buy10PriceText.text = string.Format("<color=red>{0}</color>", specialDb.NormalChestPrice * 9);
            buy10.interactable = false;
        }

    }

    public void Buy(int amount)
    {
        // Any other amount returns before gold or previousBuy is touched.
        if (amount != 1 && amount != 10)
        {
            return;
        }

        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        // No balance check happens here; only the button states guard against spending gold the
        // player doesn't have.
        if (amount == 1)
        {
            gameData.gold -= specialDb.NormalChestPrice;
        }
        else
        { // == 10
            gameData.gold -= specialDb.NormalChestPrice * 9;
        }


        // Stored before the coroutine starts, because ActiveAfterButtons reads it at the end of
        // the draw.
        previousBuy = amount;

        StartCoroutine(_Buy(amount));
    }

    public void BuyAgain()
    {
        Buy(previousBuy);
    }

    IEnumerator _Buy(int amount)
    {
        UISystem.EnableUIInteractive(false);

        preOpenObj.SetActive(false);
        afterOpenObject.SetActive(true);
        afterOpenButtons.SetActive(false);
        // Hides rewards left over from the last purchase, so a single buy after a ten-pack shows
        // only one slot.
        foreach (ItemRewardUI itemRewardUI in itemRewards)
        {
            if (itemRewardUI.gameObject.activeInHierarchy)
            {
                itemRewardUI.gameObject.SetActive(false);
            }

        }

        yield return ChestShake();

        ItemDatabase itemDb = DatabaseSystem.Get<ItemDatabase>();
        RewardDatabase rewardDb = DatabaseSystem.Get<RewardDatabase>();
        // Slot i of itemRewards shows draw i, so itemRewards must hold at least amount entries.
        ItemData[] datas = new ItemData[amount];
        int heroLevel = GameSystem.gameData.level;
        GameInventory inventory = GameSystem.gameData.Inventory;


        // i = count
        for (int i = 0; i < datas.Length; ++i)
        {
            // Each iteration rolls its item independently from the normal-chest pool.
            TreasureItemChance itemChance = rewardDb.SpecialChest.GetItemFromNormalChest();

            ItemTemplate template = itemDb.templateDatabase.GetTemplate(itemChance.itemId);
            ItemType type = itemDb.typeDatabase.GetType(template.typeId);

            ItemRarityInfo itemRarity;

            if (type.stackable)
            {
                ItemStackableData stack;

                // Example: min 1, max 3, hero level 9, scale 4 → Range(1, 5), which gives 1 to 4
                // because the int max is excluded.
                if (itemChance.ScaleWithLevel > 0)
                {
                    datas[i] = stack = new ItemStackableData(template.templateId, 1, UnityEngine.Random.Range(itemChance.minQuantity, itemChance.maxQuantity + (heroLevel / itemChance.ScaleWithLevel)));
                }
                else
                {
                    datas[i] = stack = new ItemStackableData(template.templateId, 1, itemChance.quantity);
                }
                // Stackables always use rarity 0 and the grade 0 icon, with the quantity as the
                // label.
                itemRarity = itemDb.itemUIDatabase.GetRarity(0);
                itemRewards[i].Load(template.GetItemIconAtGrade(0),
                    itemRarity.border,
                    itemDb.itemUIDatabase.GetGradeIcon(0),
                    stack.quantity.ToString());
                inventory.AddMiscItem(stack);
            }
            else
            {
                // Level is floored at 3, as in the other chests. The forge call below gets a third
                // argument from Random.Range(-100, 0), which for ints yields -100 to -1.
                int itemLevel = itemChance.level + heroLevel;
                itemLevel = itemLevel < 3 ? 3 : itemLevel;

                // make item
                ItemEquipmentData equipment = rewardDb.ItemGenerator.ForgeItemFromMonster(template.templateId, itemLevel, UnityEngine.Random.Range(-100, 0));
                datas[i] = equipment;
                // Rarity follows the number of extra options; the label shows "+level".
                itemRarity = itemDb.itemUIDatabase.GetRarity(equipment.extraOptionCount);
                itemRewards[i].Load(template.GetItemIconAtGrade(equipment.IGrade),
                    itemRarity.border,
                    itemDb.itemUIDatabase.GetGradeIcon(equipment.IGrade),
                    string.Format("+{0}", equipment.ILevel));
                inventory.AddEquipItem(equipment);
            }

            // Each item finishes its pop-up before the next is drawn, so a ten-pack plays ten
            // animations one after another.
            yield return ShowItem(itemRewards[i]);
        }



        ActiveAfterButtons();

        // Saves once, after the deduction and every inventory addition.
        GameSystem.gameData.Save();
        UISystem.EnableUIInteractive(true);
    }

    /// <summary>
    /// Prices try-again by previousBuy, using the same single or nine-times rule as Load.
    /// </summary>
    public void ActiveAfterButtons()
    {
        afterOpenButtons.SetActive(true);


        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        switch (previousBuy)
        {
            case 1:
                if (gameData.gold >= specialDb.NormalChestPrice)
                {
                    tryAgainButton.interactable = true;
                }
                else
                {
                    tryAgainButton.interactable = false;
                }
                break;
            case 10:
                if (gameData.gold >= specialDb.NormalChestPrice * 9)
                {
                    tryAgainButton.interactable = true;
                }
                else
                {
                    tryAgainButton.interactable = false;
                }
                break;
            // Reached only when no valid purchase has been made yet (previousBuy 0).
            default:
                tryAgainButton.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Show chest is shaking, then set opening sprite
    /// </summary>
    private IEnumerator ChestShake()
    {
        // The push of 200 deg/s² always points along the current swing, so the speed builds up:
        // about 60 deg/s at the first ±9° edge, then about 104. The shake ends after 20 edge hits.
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
                spdPerSec = Mathf.Abs(spdPerSec);
                curSpd *= -1;
                // The clamped angle is what gets applied, so an overshooting frame never shows
                // past ±9°.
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

        // Straightens the chest before the open sprite replaces the closed one.
        tf.localRotation = Quaternion.identity;
        chestObj.sprite = chestObj_open;
    }

    /// <summary>
    /// Show item scaling
    /// </summary>
    private IEnumerator ShowItem(ItemRewardUI item)
    {
        // Grows from 0.7 past 1.2 at 2.2 per second, then shrinks past 1.0, driven by frame time.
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
        // The loops end one step past their targets, so the final scale is set to exactly 1.
        tf.localScale = Vector3.one;
    }
}
