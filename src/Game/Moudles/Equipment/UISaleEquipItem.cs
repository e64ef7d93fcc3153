/*
 * List row in the equipment sale view, loaded from the UISaleEquipmentItem prefab. Selection state
 * is held in EquipSaleManager and keyed by the item's index, not held by the row. OnData reads
 * that state into the checkbox, and OnSelectEquip writes changes back. As a result, a recycled row
 * always reflects the manager's state for the item it currently shows.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class UISaleEquipItem : UIEquipBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private UILabel priceLabel;
        private SelectBox selectBox;

        private CommonItemData commonItemData;
        private EquipItemTemplate equipItemTemplate;
        public UISaleEquipItem()
        {
            Load("Equipment/UISaleEquipmentItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");
            priceLabel = FindChildComponent<UILabel>("Label_Price");
            selectBox = FindChildComponent<SelectBox>("SelectBox"); 
            // The checkbox starts cleared, and OnData later sets it from the manager's state.
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectEquip;
        }

        protected override void OnData()
        {
            base.OnData();
            commonItemData = Data as CommonItemData;
            equipItemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(commonItemData.templateId);
            SetData(equipItemTemplate, false, commonItemData);
            levelLabel.text = commonItemData.level.ToString();
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", commonItemData.refineLevel);
            // The sale price comes from EquipSaleManager by the item index.
            priceLabel.text = Lang.GetValue(MoudleName.sale, "price", EquipSaleManager.Singleton.GetEquipSilver(commonItemData.index));
            selectBox.IsSelect = EquipSaleManager.Singleton.IsBeSelect(commonItemData.index); 
        }

        /// <summary>
        /// The int argument from the checkbox is not used. The current IsSelect value is what gets
        /// reported for this item's index.
        /// </summary>
        private void OnSelectEquip(int obj)
        {
            EquipSaleManager.Singleton.SelectEquip(commonItemData.index, selectBox.IsSelect);
        }
    }
}
