/*
 * Shows one treasure in the list used to choose a treasure to melt. OnData takes a CommonItemData,
 * loads its treasure template for the base item display, and builds two parallel labels. One holds
 * attribute names and the other holds values scaled by the item's level, followed by a refine
 * level line. Pressing the select button hands the data to WindowSelectMeltTreasure.OnMeltCommit
 * and closes the selection window. Clicking elsewhere on the row opens the treasure detail view.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Treasure;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;

    internal class UISelectTreasureItem : UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;
        private SimpleButton selectBtn;
        private UILabel fatterCountLabel;
        private CommonItemData treasureData;
        private TreasureItemTemplate treasureItemTemplate;

        public UISelectTreasureItem()
        {
            base.Load("Treasure/UISelectTreasureItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.levelLabel = base.FindChildComponent<UILabel>("Label_Level");
            this.selectBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Select");
            this.refineLabel = base.FindChildComponent<UILabel>("Label_RefineLevel");
            this.attrLeftLabel = base.FindChildComponent<UILabel>("Label_AttLeft");
            this.attrRightLabel = base.FindChildComponent<UILabel>("Label_AttRight");
            this.selectBtn.Label = Lang.GetValue(MoudleName.treasureWindow, "btnSelect");
            this.fatterCountLabel = base.FindChildComponent<UILabel>("Label_FatterCount");
            this.fatterCountLabel.text = string.Empty;
            UIView.AddMouseClickEvent(this.selectBtn.gameObject, new EventHandler<EventArgs>(this.OnSelect));
            UIView.AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnDetail));
        }

        protected override void OnData()
        {
            base.OnData();
            // If Data is not a CommonItemData, treasureData becomes null and all labels keep
            // whatever they showed before.
            this.treasureData = base.Data as CommonItemData;
            if (this.treasureData != null)
            {
                this.treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(this.treasureData.templateId);
                base.SetData(this.treasureItemTemplate);
                this.levelLabel.text = this.treasureData.level.ToString();
                // Both labels are cleared first because the loop appends to them; without this, a
                // second OnData would stack attributes onto the previous ones.
                this.attrLeftLabel.text = string.Empty;
                this.attrRightLabel.text = string.Empty;
                int attrIndex = 0;
                int count = this.treasureItemTemplate.AttrAmends.Count;
                foreach (KeyValuePair<int, HeroAttrAmend> pair in this.treasureItemTemplate.AttrAmends)
                {
                    // The value grows linearly from level 1: with BaseVal 100, ValPL 10 and level
                    // 5, baseVal is 100 + 10 × 4 = 140, and at level 1 it is just BaseVal.
                    double baseVal = pair.Value.BaseVal + (pair.Value.ValPL * (this.treasureData.level - 1));
                    // Names and values go into two labels in the same order, so each line on the
                    // left pairs with the same line on the right.
                    this.attrLeftLabel.text = this.attrLeftLabel.text + PropertiesType.GetNameByKey(pair.Key) + "：";
                    this.attrRightLabel.text = this.attrRightLabel.text + PropertiesType.GetAttrValue(pair.Key, pair.Value.Percent, baseVal, false);
                    // A newline is added between entries but not after the last one; with 3
                    // attributes, breaks follow indexes 0 and 1 only.
                    if (attrIndex < (count - 1))
                    {
                        this.attrLeftLabel.text = this.attrLeftLabel.text + "\n";
                        this.attrRightLabel.text = this.attrRightLabel.text + "\n";
                    }
                    attrIndex++;
                }
                // washLevel fills a refine text taken from the equipment window's strings.
                this.refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", new object[] { this.treasureData.washLevel });
            }
        }

        private void OnSelect(object sender, EventArgs e)
        {
            // The callback is a static shared hook, so whoever set it last receives the chosen
            // treasure; with none set, the window still closes.
            if (WindowSelectMeltTreasure.OnMeltCommit != null)
            {
                WindowSelectMeltTreasure.OnMeltCommit(this.treasureData);
            }
            WindowManager.HideWindow(WindowType.WINDOW_SELECT_MELT_TREATURE, false, false);
        }

        private void OnDetail(object sender, EventArgs e)
        {
            // Only the template is passed (the first argument is null), not treasureData, so the
            // detail call gets no instance-specific data from this row.
            TreasureDetailManager.Singleton.OpenTreasureDetail(null, this.treasureItemTemplate, 0, false);
        }
    }
}
