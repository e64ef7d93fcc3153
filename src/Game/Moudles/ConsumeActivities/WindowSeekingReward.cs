/*
 * The result window for treasure hole seeking. It sums the hero counts into a tip, shows the
 * dropped rewards and, when the buy count is positive, adds a TreasureShopItem with that count. In
 * that case it also opens the treasure shop window once this window is hidden. Data must be an
 * object array of at least three elements: a List<int>, a List<DropInfoData> and an int buy count.
 * A shorter or null array returns early and keeps the previous contents.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowSeekingReward : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private DropInfosDisplay rewardDisplay;
        private UIGrid grid;
        private SimpleButton closeButton;
        private bool openStoreWhenClose;
        public WindowSeekingReward() { }

        protected override void OnInitComponents()
        { 
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.treasureHole, "seekingReward");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            closeButton = FindChildComponent<SimpleButton>("SimpleButton_Close");
            closeButton.Label = Lang.GetValue(MoudleName.common, "btnClose");

            rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92,true,true);
            grid = FindChildComponent<UIGrid>("Grid");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(closeButton.gameObject, OnClose);
        }

        protected override void OnShow()
        { 
            base.OnShow();
            object[] dataArr = (object[])Data;
            if (dataArr == null || dataArr.Length < 3)
            {
                return;
            }
            List<int> datas = (List<int>)dataArr[0];
            List<DropInfoData> dropInfoList = (List<DropInfoData>)dataArr[1];
            int buyCount = (int)dataArr[2];
            // Example: datas [2, 0, 3] gives a heroCount of 5 in the tip.
            int heroCount = 0;
            foreach (var item in datas)
            {
                heroCount += item;
            }
            tipLabel.text = Lang.GetValue(MoudleName.treasureHole, "seekingRewardTip", heroCount);
            rewardDisplay.Data = dropInfoList;

            // Removes shop items left from earlier shows. Unity destroys them at the end of the
            // frame, and the grid is told to reposition afterwards.
            foreach (Transform child in grid.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            if (buyCount > 0)
            {
                TreasureShopItem newItem = new TreasureShopItem(grid.transform);
                newItem.SetCount(buyCount);
            }

            // OnHide reads this flag and opens the shop window only when the buy count was
            // positive.
            openStoreWhenClose = buyCount > 0;

            grid.repositionNow = true;
        }

        void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void OnHide()
        {
            base.OnHide();
            if (openStoreWhenClose)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASUREHOLE_SHOP);
            }
        }
    }

    /// <summary>
    /// A grid cell loaded under the given parent that shows a count as "x" followed by the number,
    /// for example "x3" for 3.
    /// </summary>
    public class TreasureShopItem : UIView
    {
        private UILabel countLabel;
        public TreasureShopItem(Transform parent) 
        {
            Load("ConsumeActivities/TreasureHole/TreasureShopItem", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            countLabel = FindChildComponent<UILabel>("CountLabel");
        }

        public void SetCount(int count)
        {
            countLabel.text = string.Format("x{0}",count);
        }
    }
}
