/*
 * Shows a window where the player picks treasures from a filtered list until a required count is
 * reached, then confirms. OnShow expects Data to be a List<int> of faction id, star, required
 * count and position, stores them, and writes the count into GuildModelLocator.selectedCount,
 * which the rows read as their cap. UpdatePanel clears the selection in
 * TreasureFactionSelectManager, fills the list from its star and position filter, and registers
 * callbacks so the manager can redraw rows and the counter. OnSure passes the selection on only
 * once the selected total reaches the required count.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Treasure;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionSelectTreasure:UIWindow
    {
        private UIList treatureList;

        private SimpleLabel selectCountLabel;
        private SimpleButton sureBtn;
        private int star;

        public WindowFactionSelectTreasure()
        {
        }

        private int factionId;
        private int itemCount;
        private int pos;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            treatureList = FindChildComponent<UIList>("TreatureList");
            // Each row is a UISaleTreasureItem, which handles its own tick and cap check.
            treatureList.Initialize<UISaleTreasureItem>(10);

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            selectCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount");
            sureBtn = FindChildComponent<SimpleButton>("SimpleButton_Sure");

            selectCountLabel.Title = Lang.GetValue(MoudleName.sale, "selectCount");
            sureBtn.Label = Lang.GetValue(MoudleName.common, "confirm");

            UIView.AddMouseClickEvent(sureBtn.gameObject,OnSure);
           
        }

        /// <summary>
        /// Invoked by the manager through OnRefreshSelectedCount; with two of five required items
        /// picked it shows 2/5.
        /// </summary>
        private void UpdateSelectCount()
        {
            selectCountLabel.Content = TreasureFactionSelectManager.Singleton.TotalSelectCount + "/" + itemCount;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must hold at least four ints in this order; a shorter list throws on indexing
            // and a value that is not a List<int> leaves values null.
            List<int> values = Data as List<int>;
            int faction = values[0];
            int starValue = values[1];
            int count = values[2];
            int posValue = values[3];

            factionId = faction;
            star = starValue;
            itemCount = count;
            pos = posValue;

            // Rows read this value as their selection cap whenever the player ticks one.
            GuildModelLocator.Singleton.selectedCount = count;
            UpdatePanel(star, pos);
        }

        private void UpdatePanel(int star,int pos)
        {
            // Runs before the list is filled so that rows, which read IsBeSelect in OnData, see
            // the selection as it stands after Clear.
            TreasureFactionSelectManager.Singleton.Clear();
            treatureList.SetDataProvider<CommonItemData>(TreasureFactionSelectManager.Singleton.SelectStarList(star, pos), true, true);

            // Plain assignment replaces whatever callbacks the manager held before.
            TreasureFactionSelectManager.Singleton.OnRefreshItem = UpdateSelectItem;
            TreasureFactionSelectManager.Singleton.OnRefreshSelectedCount = UpdateSelectCount;

            selectCountLabel.Content = TreasureFactionSelectManager.Singleton.TotalSelectCount + "/" +itemCount;
        }


        /// <summary>
        /// Rebinds every row, in list order, with its current data so each row can redraw after the
        /// manager changes the selection.
        /// </summary>
        private void UpdateSelectItem()
        {
            int index = 0;
            foreach (object data in treatureList.DataProvider)
            {
                treatureList.UpdateItemData(index, data, true);
                index++;
            }
        }

        private void OnSure(object sender, EventArgs e)
        {
            // Below the required count a bubble is shown and nothing is passed on; reaching or
            // exceeding it hands factionId to the manager's SelectTreasure overload.
            if (TreasureFactionSelectManager.Singleton.TotalSelectCount < itemCount)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "goodsNotEnouph"));
            }
            else
            {
                TreasureFactionSelectManager.Singleton.SelectTreasure(factionId);
            }
        }


        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
