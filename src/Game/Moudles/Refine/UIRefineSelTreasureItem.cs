/*
 * List row for one candidate treasure: it shows the level, the refine text, attributes computed
 * from the template for the treasure's level, and a select box that toggles the treasure in
 * RefineManager's temporary item list. OnData rebuilds the labels from the bound CommonItemData
 * and its TreasureItemTemplate, syncs IsSelect with the manager, and hides the refine-level group
 * when the template's ExpTreasure flag is set. OnSelectHandler enforces the same maximum as the
 * other rows before flipping the flag and reporting it by uuid.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Treasure;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Refine
{
    internal class UIRefineSelTreasureItem : UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;
        /// <summary>
        /// Container of the refine-level display; it is shown or hidden at the end of OnData from
        /// the template's ExpTreasure flag.
        /// </summary>
        private UnityEngine.GameObject RefineLevel;

        private SelectBox selectBox;

        private bool IsSelect;

        private CommonItemData itemData;

        public UIRefineSelTreasureItem()
            : base()
        {
            this.Load("Refine/UIRefineSelTreasureItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            this.RefineLevel = this.FindChild("RefineLevel");
            this.refineLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            this.attrLeftLabel = this.FindChildComponent<UILabel>("Label_AttLeft");
            this.attrRightLabel = this.FindChildComponent<UILabel>("Label_AttRight");
            this.selectBox = this.FindChildComponent<SelectBox>("SelectBox");
            this.selectBox.IsSelect = false;
            this.selectBox.OnChange = new Action<int>(this.OnSelectHandler);
        }

        protected override void OnData()
        {
            base.OnData();
            this.itemData = this.Data as CommonItemData;
            if (this.itemData == null)
                return;
            // The level is read once and used both for the label and for scaling every attribute
            // below.
            int level = this.itemData.level;
            this.levelLabel.text = level.ToString();
            TreasureItemTemplate treasureTemplateById = ItemManager.Singleton.GetTreasureTemplateById(this.itemData.templateId);
            this.SetData(treasureTemplateById);
            this.levelLabel.text = this.itemData.level.ToString();
            this.attrLeftLabel.text = string.Empty;
            this.attrRightLabel.text = string.Empty;
            int attrIndex = 0;
            // count is used only to leave out the newline after the last attribute.
            int count = treasureTemplateById.AttrAmends.Count;
            foreach (KeyValuePair<int, HeroAttrAmend> keyValuePair in treasureTemplateById.AttrAmends)
            {
                // Each value grows linearly with level: BaseVal + ValPL × (level − 1). Example:
                // base 100, ValPL 10, level 5 gives 100 + 10 × 4 = 140; at level 1 it is just the
                // base.
                double attrValue = keyValuePair.Value.BaseVal + keyValuePair.Value.ValPL * (double)(level - 1);
                this.attrLeftLabel.text = this.attrLeftLabel.text + PropertiesType.GetNameByKey(keyValuePair.Key) + ":";
                // The amend's Percent flag is passed along with the computed value to format it.
                this.attrRightLabel.text += PropertiesType.GetAttrValue(keyValuePair.Key, keyValuePair.Value.Percent, attrValue, false);
                if (attrIndex < count - 1)
                {
                    this.attrLeftLabel.text += "\n";
                    this.attrRightLabel.text += "\n";
                }
                ++attrIndex;
            }
            this.IsSelect = RefineManager.Singleton.IsSelectedItem(this.itemData.uuid);
            this.selectBox.IsSelect = this.IsSelect;
            // The refine text uses washLevel here, where the equipment row uses refineLevel.
            this.refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", this.itemData.washLevel);
            this.RefineLevel.SetActive(!treasureTemplateById.ExpTreasure);
        }

        private void OnSelectHandler(int index)
        {
            // Deselecting is never blocked; adding is refused when the temporary item count
            // already equals or exceeds GetMaxSelectCount.
            if (!this.IsSelect && RefineManager.Singleton.SelectTempItemList.Count >= RefineManager.Singleton.GetMaxSelectCount())
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip7", RefineManager.Singleton.GetMaxSelectCount()), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                this.selectBox.IsSelect = false;
            }
            else
            {
                this.IsSelect = !this.IsSelect;
                RefineManager.Singleton.SetSelectItemHandler(this.itemData.uuid, this.IsSelect);
            }
        }
    }
}
