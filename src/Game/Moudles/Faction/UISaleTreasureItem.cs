/*
 * Renders one treasure row in a selection list and keeps its checkbox in step with
 * TreasureFactionSelectManager, which holds the selection shared by all rows. OnData reads the
 * bound CommonItemData, looks up its treasure template, fills the level, refine-level and price
 * labels, and restores the tick from the manager by the item's index. When the player toggles the
 * box, OnSelectTreasure checks the cap stored in GuildModelLocator.selectedCount before passing
 * the choice to the manager.
 */
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Treasure;



namespace Assets.Scripts.Game.Moudles.Faction
{
    class UISaleTreasureItem:UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UILabel priceLabel;
        private UILabel refineLabel;

        private SelectBox selectBox;

        private CommonItemData commonItemData;
        private TreasureItemTemplate treasureItemTemplate;

        public UISaleTreasureItem()
        {
            Load("Treasure/UISaleTreasureItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");

            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");

            priceLabel = FindChildComponent<UILabel>("Label_Price");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            // Starts unticked here; OnData later sets the shown state from the manager, so the
            // tick never comes from earlier data bound to this row.
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectTreasure;
        }

        protected override void OnData()
        {
            base.OnData();

            commonItemData = Data as CommonItemData;
            // SetData is given the template rather than the raw item data, so the base row is
            // filled from template fields.
            treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);

            SetData(treasureItemTemplate);

            levelLabel.text = commonItemData.level.ToString();

            // 洗练级数
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", commonItemData.washLevel);
            // 价格

            priceLabel.text = Lang.GetValue(MoudleName.sale, "price",TreasureFactionSelectManager.Singleton.GetTreasureSilver(commonItemData.index));

            selectBox.IsSelect=TreasureFactionSelectManager.Singleton.IsBeSelect(commonItemData.index);
        }

        private void OnSelectTreasure(int obj)
        {
            int totalcount = GuildModelLocator.Singleton.selectedCount;
            // IsSelect is treated as the box's new state. A fresh tick made when the count already
            // meets the cap (for example cap 3 with 3 selected) is undone and a bubble shown;
            // unticking always reaches the manager, so the count can drop again.
            if ((TreasureFactionSelectManager.Singleton.TotalSelectCount >= totalcount) && this.selectBox.IsSelect)
            {
                this.selectBox.IsSelect = false;
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "selectedEnouph"));
            }
            else
            {
                TreasureFactionSelectManager.Singleton.SelectTreasure(commonItemData.index, selectBox.IsSelect);
            }
        }
    }
}
