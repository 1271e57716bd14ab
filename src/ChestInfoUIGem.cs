/*
 * Sells a chest for gems and animates its opening. Load shows the pre-open view and enables buying
 * only when gems cover GemChestPrice and gemChestCurrentSecond is zero or less. Buy deducts the
 * price and starts the _Buy coroutine, which blocks input, shakes the chest, draws one item, adds
 * it to the inventory, pops it up, shows its rarity-coloured name, enables the after-open buttons,
 * saves and restores input. Start creates the StringBuilder that _Buy reuses and subscribes to
 * OnGemRefreshed so the try-again button follows the gem balance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;

public class ChestInfoUIGem : ChestInfoUI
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

    private int previousBuy;

    /// <summary>
    /// Created in Start and cleared at the start of each draw; it holds the rich-text item name
    /// that is shown after the pop-up animation.
    /// </summary>
    private StringBuilder builder;

    private void Start()
    {
        builder = new StringBuilder();

        DatabaseSystem.Get<RewardDatabase>().SpecialChest.OnGemRefreshed += SpecialChest_OnGemRefreshed;
    }

    /// <summary>
    /// Unlike ActiveAfterButtons, this checks only the gem balance and ignores
    /// gemChestCurrentSecond.
    /// </summary>
    void SpecialChest_OnGemRefreshed()
    {
        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        if (gameData.gem >= specialDb.GemChestPrice)
        {
            tryAgainButton.interactable = true;
        }
        else
        {
            tryAgainButton.interactable = false;
        }
    }

    /// <summary>
    /// Resets to the pre-open view. Example: price 50 and 40 gems give a red price and a disabled
    /// buy button; 60 gems with the timer at 0 give an aqua price and an enabled button.
    /// </summary>
    public override void Load()
    {
        afterOpenObject.SetActive(false);
        preOpenObj.SetActive(true);


        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        if (gameData.gem >= specialDb.GemChestPrice && specialDb.gemChestCurrentSecond <= 0)
        {
            chestRemaining.text = string.Format("<color=aqua>{0}</color>", specialDb.GemChestPrice);
        }
        else
        {
            chestRemaining.text = string.Format("<color=red>{0}</color>", specialDb.GemChestPrice);
        }


        // This condition is the exact negation of the colour test above, so the price colour and
        // the button state always agree.
        if (specialDb.gemChestCurrentSecond > 0 || gameData.gem < specialDb.GemChestPrice)
        {
            buyButton.interactable = false;
        }
        else
        {
            buyButton.interactable = true;
        }

    }

    /// <summary>
    /// No balance check happens here; only the button states set by Load and ActiveAfterButtons
    /// stop a purchase the gems can't cover. The item itself is drawn later inside _Buy.
    /// </summary>
    public void Buy()
    {

        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        gameData.gem -= specialDb.GemChestPrice;

        StartCoroutine(_Buy());  
    }

    /// <summary>
    /// Repeats Buy, with a new deduction and a new draw.
    /// </summary>
    public void BuyAgain()
    {
        Buy();
    }

    IEnumerator _Buy()
    {
        // Input stays disabled until the last step, so no button can start a second draw during
        // the animations.
        UISystem.EnableUIInteractive(false);

        preOpenObj.SetActive(false);
        afterOpenObject.SetActive(true);
        afterOpenButtons.SetActive(false);
        // Hides the previous reward so it can pop in again after the shake.
        itemReward.gameObject.SetActive(false);

        // The item is drawn only once the shake has finished all its bounces.
        yield return ChestShake();

        ItemDatabase itemDb = DatabaseSystem.Get<ItemDatabase>();
        RewardDatabase rewardDb = DatabaseSystem.Get<RewardDatabase>();
        int heroLevel = GameSystem.gameData.level;
        GameInventory inventory = GameSystem.gameData.Inventory;


        TreasureItemChance itemChance = rewardDb.SpecialChest.GetItemFromGemChest();

        ItemTemplate template = itemDb.templateDatabase.GetTemplate(itemChance.itemId);
        ItemType type = itemDb.typeDatabase.GetType(template.typeId);
        // Clears any earlier name; itemName is blanked so the old name doesn't show during the
        // pop-up.
        builder.Length = 0;

        itemName.text = string.Empty;

        ItemData data;
        ItemRarityInfo itemRarity;

        if (type.stackable)
        {
            ItemStackableData stack;

            // The upper bound grows by heroLevel / ScaleWithLevel in integer division, and int
            // Random.Range excludes its max. Example: min 5, max 10, level 23, scale 10 → Range(5,
            // 12), which gives 5 to 11.
            if (itemChance.ScaleWithLevel > 0)
            {
                data = stack = new ItemStackableData(template.templateId, 1, UnityEngine.Random.Range(itemChance.minQuantity, itemChance.maxQuantity + (heroLevel / itemChance.ScaleWithLevel)));
            }
            else
            {
                data = stack = new ItemStackableData(template.templateId, 1, itemChance.quantity);
            }
            // Stackables always use rarity 0 and the grade 0 icon, and show their quantity as the
            // label.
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
            // Level is the chance's level plus the hero level, floored at 3; e.g. -5 at hero level
            // 4 gives -1, raised to 3. The forge call below passes a fixed 1000 as its third
            // argument.
            int itemLevel = itemChance.level + heroLevel;
            itemLevel = itemLevel < 3 ? 3 : itemLevel;

            // make item
            ItemEquipmentData equipment = rewardDb.ItemGenerator.ForgeItemFromMonster(template.templateId, itemLevel, 1000);
            data = equipment;
            // Rarity comes from the number of extra options; the label shows the item level as
            // "+N".
            itemRarity = itemDb.itemUIDatabase.GetRarity(equipment.extraOptionCount);
            itemReward.Load(template.GetItemIconAtGrade(equipment.IGrade),
                itemRarity.border,
                itemDb.itemUIDatabase.GetGradeIcon(equipment.IGrade),
                string.Format("+{0}", equipment.ILevel));
            inventory.AddEquipItem(equipment);
            // The name is wrapped in the rarity colour, and each non-empty affix is followed by a
            // space, e.g. affix "Fiery" and base "Sword" give "<color=#hex>Fiery Sword</color>".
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




        // The name appears only after the pop-up animation completes.
        yield return ShowItem(itemReward);
        itemName.text = builder.ToString();

        ActiveAfterButtons();

        // Saves after both the gem deduction from Buy and the inventory addition have happened.
        GameSystem.gameData.Save();

        UISystem.EnableUIInteractive(true);
    }

    /// <summary>
    /// Try-again uses the same gems-and-timer rule as Load's buy button.
    /// </summary>
    public void ActiveAfterButtons()
    {
        afterOpenButtons.SetActive(true);

        SpecialChestDatabase specialDb = DatabaseSystem.Get<RewardDatabase>().SpecialChest;
        GameData gameData = GameSystem.gameData;

        if (gameData.gem >= specialDb.GemChestPrice && specialDb.gemChestCurrentSecond <= 0)
        {
            tryAgainButton.interactable = true;
        }
        else
        {
            tryAgainButton.interactable = false;
        }
    }

    /// <summary>
    /// Show chest is shaking, then set opening sprite
    /// </summary>
    private IEnumerator ChestShake()
    {
        // Rotates about Z with a 200 deg/s² push in the current direction of travel; at ±9° the
        // angle clamps and both speed and push flip, so each swing is faster: about 60 deg/s at
        // the first edge, then about 104, then 134. The shake ends after 20 edge hits.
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

            // Only the clamped angle is applied, so a long frame that overshoots never shows past
            // ±9°.
            if (curAngle < -maxAngle)
            {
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

        // Restores the upright pose before switching to the open sprite.
        tf.localRotation = Quaternion.identity;
        chestObj.sprite = chestObj_open;
    }

    /// <summary>
    /// Show item scaling
    /// </summary>
    private IEnumerator ShowItem(ItemRewardUI item)
    {
        // Scales from 0.7 up past 1.2 at 2.2 per second (about 0.23 s), then down past 1.0 (about
        // 0.09 s), driven by frame time.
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
        // Both loops stop one step past their target, so the scale snaps to exactly 1.
        tf.localScale = Vector3.one;
    }

    /// <summary>
    /// Opens the free-gems popup on top of this view.
    /// </summary>
    public void GetFreeGems()
    {
        UISystem.ShowPopup<PopupFreeGems>();
    }
}
