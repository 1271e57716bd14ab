/*
 * Equipment panel with one slot view per equip position. Open sets the title, logs the screen,
 * calls Refresh and opens tutorial 2. Refresh loads each of the eight slot views from the matching
 * inventory field, so the panel shows the inventory as of the last Refresh. TestButton builds a
 * fixed sample item and shows it in the item info popup, and the back button returns to the main
 * panel.
 */
using UnityEngine;


    public class PanelEquipment : sPanel
    {
    [SerializeField]
    private ShareContent shareContent;

        /// <summary>
        /// The eight slot views are assigned in the scene; Refresh calls each one, so all must be
        /// set.
        /// </summary>
        public ItemEquipmentUI head;
        public ItemEquipmentUI armor;
        public ItemEquipmentUI shield;
        public ItemEquipmentUI amulet;
        public ItemEquipmentUI leftRing;
        public ItemEquipmentUI rightRing;
        public ItemEquipmentUI weapon;
        public ItemEquipmentUI charm;
        public void TestButton()
        {

        ItemEquipmentData.Builder builder = new ItemEquipmentData.Builder();
        ItemPropertyValue[] extraProperties = new ItemPropertyValue[] { new ItemPropertyValue(ItemStat.MAX_DAMAGE_POINT, 10), new ItemPropertyValue(ItemStat.ATTACK_RATING_POINT, 55), new ItemPropertyValue(ItemStat.HITPOINT_POINT, 90) };
        // Sample item: level 3, grade 1, template 1, one base minimum damage of 5 and three extra
        // stats.
        builder.CreateItem().SetItemLevel(3).SetItemGrade(1).SetTemplateId(1).SetBaseProperties(new ItemPropertyValue[] { new ItemPropertyValue(ItemStat.MIN_DAMAGE_POINT, 5) }).SetExtraProperties(extraProperties);
        // ShowPopup is called twice, once only to log whether it returned null and again to load
        // the item.
        Debug.Log(UISystem.ShowPopup<PopupEquipmentItemInfo>() == null);
        UISystem.ShowPopup<PopupEquipmentItemInfo>().LoadItem(builder.Build());
    }

    public void OpenHeroInformationPopup()
    {
        UISystem.ShowPopup<PopupHeroInformation>();
    }


        public override void Open()
        {      
        base.Open();
        shareContent.SetTitle("Equipment");
        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Equipment");
        Refresh();
        UISystem.ShowPopup<PopupTutorial>().OpenTutorial(2);


    }

        public void Refresh()
        {
            head.LoadItem(GameSystem.gameData.Inventory.head);
            armor.LoadItem(GameSystem.gameData.Inventory.armor);
            shield.LoadItem(GameSystem.gameData.Inventory.shield);
            amulet.LoadItem(GameSystem.gameData.Inventory.amulet);
            leftRing.LoadItem(GameSystem.gameData.Inventory.leftRing);
            rightRing.LoadItem(GameSystem.gameData.Inventory.rightRing);
            weapon.LoadItem(GameSystem.gameData.Inventory.weapon);
            charm.LoadItem(GameSystem.gameData.Inventory.charm);
        }


    public override void OnPhysicBackButtonDown()
    {
        // Back leads straight to the main panel, whichever panel came before.
        UISystem.OpenPanel<PanelMain>();
    }
}
