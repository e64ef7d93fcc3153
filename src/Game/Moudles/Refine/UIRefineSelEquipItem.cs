/*
 * List row for one candidate piece of equipment: it shows the level, the refine level, the icon
 * data and the level-scaled attributes, plus a select box that toggles the piece in
 * RefineManager's temporary equipment selection. OnData redraws everything from the bound
 * CommonItemData and copies the manager's selected state into the local IsSelect flag.
 * OnSelectHandler refuses a new selection once the temporary list has reached the maximum count,
 * and otherwise flips the flag and reports it to RefineManager by uuid.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Refine
{
    internal class UIRefineSelEquipItem : UIEquipBaseItem
    {
        /// <summary>
        /// Local copy of whether this row's uuid is in the temporary selection; it is reset in
        /// OnData and flipped in OnSelectHandler.
        /// </summary>
        private bool IsSelect;
        private CommonItemData itemData;
        private UILabel levelLabel;
        private UILabel refineLabel;
        private SelectBox selectBox;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;

        public UIRefineSelEquipItem()
            : base()
        {
            this.Load("Refine/UIRefineSelEquipItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.attrLeftLabel = this.FindChildComponent<UILabel>("Label_AttLeft");
            this.attrRightLabel = this.FindChildComponent<UILabel>("Label_AttRight");
            this.levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            this.refineLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            this.selectBox = this.FindChildComponent<SelectBox>("SelectBox");
            this.selectBox.IsSelect = false;
            this.selectBox.OnChange = new Action<int>(this.OnSelectHandler);
        }

        protected override void OnData()
        {
            base.OnData();
            // If the bound data is not a CommonItemData, the row keeps whatever it showed before.
            this.itemData = this.Data as CommonItemData;
            if (this.itemData == null)
                return;
            this.levelLabel.text = this.itemData.level.ToString();
            this.refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", this.itemData.refineLevel);
            EquipItemTemplate equipItemTemplateById = ItemManager.Singleton.GetEquipItemTemplateById(this.itemData.templateId);
            this.SetData(equipItemTemplateById, false, this.itemData);
            // The attributes are computed for the item's current level from its equipment
            // template.
            Dictionary<int, double> equipLevelAttrs = EquipManager.Singleton.GetEquipLevelAttrs(this.itemData.level, equipItemTemplateById);
            this.attrLeftLabel.text = string.Empty;
            this.attrRightLabel.text = string.Empty;
            // The two labels are built in parallel, names on the left and values on the right, one
            // line per attribute and no newline after the last. Example: two attributes give
            // "A:\nB:" and "1\n2".
            int attrIndex = 0;
            int count = equipLevelAttrs.Count;
            foreach (KeyValuePair<int, double> keyValuePair in equipLevelAttrs)
            {
                this.attrLeftLabel.text = this.attrLeftLabel.text + PropertiesType.GetNameByKey(keyValuePair.Key) + ":";
                this.attrRightLabel.text += PropertiesType.GetAttrValue(keyValuePair.Key, keyValuePair.Value, false);
                if (attrIndex < count - 1)
                {
                    this.attrLeftLabel.text += "\n";
                    this.attrRightLabel.text += "\n";
                }
                ++attrIndex;
            }
            this.IsSelect = RefineManager.Singleton.IsSelectedEquip(this.itemData.uuid);
            this.selectBox.IsSelect = this.IsSelect;
        }

        private void OnSelectHandler(int index)
        {
            // Only a row that is not yet selected can hit the cap, so deselecting always goes
            // through. Example: with a maximum of 5 and 5 already chosen, clicking an unticked row
            // shows the tip.
            if (!this.IsSelect && RefineManager.Singleton.SelectTempEquipList.Count >= RefineManager.Singleton.GetMaxSelectCount())
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip6", RefineManager.Singleton.GetMaxSelectCount()), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                // The box is forced back to unticked because the selection did not change.
                this.selectBox.IsSelect = false;
            }
            else
            {
                // The flag is flipped first, so RefineManager receives the new state for this
                // uuid.
                this.IsSelect = !this.IsSelect;
                RefineManager.Singleton.SetSelectEquipHandler(this.itemData.uuid, this.IsSelect);
            }
        }
    }
}
