/*
 * Lets the player pick a required number of equipment items for a faction action. OnShow unpacks
 * the window Data into faction id, star, required count and position, and stores the count in the
 * guild model so rows can read the limit. UpdatePanel clears EquipFactionSelectManager, binds its
 * filtered list to UISaleEquipItem rows and registers refresh callbacks. Rows report selection
 * changes to the manager. OnSure requires the required count to be reached before asking the
 * manager to submit the selection for the faction.
 */
using System;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionSelectEquipment : UIWindow
    {

        private UIList equipList;
        private SimpleLabel selectCountLabel;
        private SimpleButton sureBtn;
        private int factionId;
        private int star;
        private int itemCount;
        private int pos;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            equipList = FindChildComponent<UIList>("EquipList");
            equipList.Initialize<UISaleEquipItem>(10);
            selectCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount");
            sureBtn = FindChildComponent<SimpleButton>("SimpleButton_Sure");
            selectCountLabel.Title = Lang.GetValue(MoudleName.sale, "selectCount");
            sureBtn.Label = Lang.GetValue(MoudleName.common, "confirm");

            AddMouseClickEvent(sureBtn.gameObject, OnSure);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        private void UpdateSelectCount()
        {
            // The label reads as selected count over required count, for example "2/3".
            selectCountLabel.Content = EquipFactionSelectManager.Singleton.TotalSelectCount + "/" + itemCount;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be a list of at least four ints in this order: faction id, star, required
            // count, position.
            List<int> datas = Data as List<int>;
            int fac = datas[0];
            int sta = datas[1];
            int count = datas[2];
            int po = datas[3];
            this.factionId = fac;
            this.star = sta;
            this.itemCount = count;
            this.pos = po;
            // The rows cannot see this window's itemCount, so the limit is shared through the
            // guild model field instead.
            Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.selectedCount = count;
            UpdatePanel(star, pos);
          
        }

        private void UpdatePanel(int star,int pos)
        {
            // The selection is cleared before rebinding, so every opening starts with nothing
            // selected.
            EquipFactionSelectManager.Singleton.Clear();
            // Candidates come from the manager, filtered by star and position.
            equipList.SetDataProvider<CommonItemData>(EquipFactionSelectManager.Singleton.SelectStarList(star, pos));
            // Setting these callbacks replaces any callbacks set before, so the manager refreshes
            // only this window's rows and label.
            EquipFactionSelectManager.Singleton.OnRefreshItem = UpdateSelectItem;
            EquipFactionSelectManager.Singleton.OnRefreshSelectedCount = UpdateSelectCount;
            selectCountLabel.Content = EquipFactionSelectManager.Singleton.TotalSelectCount + "/" + itemCount;
        }

        /// <summary>
        /// Every bound entry is pushed back into its row, which reruns OnData and updates each
        /// selection box from the manager.
        /// </summary>
        private void UpdateSelectItem()
        {
            int i = 0;
            
            foreach (object data in equipList.DataProvider)
            {
                equipList.UpdateItemData(i, data);
                ++i;
            }
        }
        private void OnSure(object sender, System.EventArgs e)
        {
            // With 2 selected and 3 required the request is refused with a bubble. It goes through
            // once the total reaches 3.
            if (EquipFactionSelectManager.Singleton.TotalSelectCount < itemCount)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "goodsNotEnouph"));
                return;
            }
            EquipFactionSelectManager.Singleton.SelectEquip(this.factionId);

        }

        private void OnClose(object sender, System.EventArgs e)
        {
            this.Hide();
        }
    }

    /// <summary>
    /// An equipment row with a level label, a refine-level label and a selection box. The box state
    /// is read from and written to EquipFactionSelectManager using the item's index.
    /// </summary>
    class UISaleEquipItem : Moudles.Equipment.UIEquipBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private SelectBox selectBox;
        private CommonItemData commonItemData;
        private EquipItemTemplate equipItemTemplate;

        public UISaleEquipItem()
            : base()
        {
            Load("Equipment/UISaleEquipmentItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            levelLabel = FindChildComponent<UILabel>("Label_Level");
            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            // The box starts cleared, and OnData later sets it from the manager.
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectEquip;
        }

        protected override void OnData()
        {
            base.OnData();

            commonItemData = Data as CommonItemData;
            equipItemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(commonItemData.templateId);
            SetData(equipItemTemplate, false);
            levelLabel.text = commonItemData.level.ToString();
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow,
                "textRefineLevel", commonItemData.refineLevel);
            // The box is set from the manager rather than kept on the row, so recycled rows show
            // the right selection state.
            selectBox.IsSelect = EquipFactionSelectManager.Singleton.IsBeSelect(commonItemData.index);
        }

        /// <summary>
        /// The box has already changed when this runs. If the box was just ticked and the limit is
        /// already reached, the tick is undone and a bubble is shown. For example, with a limit of
        /// 3 and 3 selected, ticking a fourth reverts it. Unticking always passes, because the box
        /// is no longer selected.
        /// </summary>
        private void OnSelectEquip(int obj)
        {
            int count = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.selectedCount;
            if (EquipFactionSelectManager.Singleton.TotalSelectCount >= count && selectBox.IsSelect)
            {
                selectBox.IsSelect = false;
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "selectedEnouph"));
                return;
            }
            EquipFactionSelectManager.Singleton.SelectSelectedEquip(commonItemData.index, selectBox.IsSelect);
        }
    }
}
