/*
 * Score-war ranking window with two tabs: the ranking list and the rank rewards. Selecting a tab
 * shows its panel and loads its data, the rank tab by sending a rank request for activity 4, sub
 * type 1 and the reward tab from local templates. The rank reply arrives as
 * GC_CONSUME_ACTIVITY_RANK, which is subscribed only while the window's events are attached and is
 * handed to the rank panel.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class WindowScoreRank : UIWindow
    {
        private UILabel titleLabel;
        private ToggleGroup menuGroup;
        private ContentRank contentRank;
        private ContentReward contentReward;

        public WindowScoreRank()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnMenuSelect;
            // The first button is the rank tab and the second the reward tab; the labels below
            // depend on that order.
            var menuBtns = menuGroup.GetComponentsInChildren<SimpleButton>();
            // Both panels wrap child objects of this window.
            contentRank = new ContentRank( FindChild("ContentRank"));
            contentReward = new ContentReward( FindChild("ContentReward"));
            titleLabel.text = Lang.GetValue(MoudleName.rank, "rankTopTitle");
            menuBtns[0].Label = Lang.GetValue(MoudleName.scoreWar, "scoreRankTitle");
            menuBtns[1].Label = Lang.GetValue(MoudleName.scoreWar, "rankRewardTitle");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // When tab 0 is already selected OnMenuSelect is called directly; otherwise selecting
            // index 0 goes through OnChange, which is subscribed to OnMenuSelect.
            if (menuGroup.SelectIndex == 0)
            {
                OnMenuSelect();
            }
            else
            {
                menuGroup.SelectIndex = 0;
            }
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            // Subscribed on attach and removed on detach, so replies are received only while the
            // window's events are attached.
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK", GC_CONSUME_ACTIVITY_RANK);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK", GC_CONSUME_ACTIVITY_RANK);
        }

        void GC_CONSUME_ACTIVITY_RANK(MessageObject eb)
        {
            // The payload is an array of activity type, sub type and the list of rank rows, in
            // that order.
            object[] msgValue = (object[])eb.MsgValue;
            int activityType = (int)msgValue[0];
            int activitySubType = (int)msgValue[1];
            List<ConsumeActivityRankInfoData> list = (List<ConsumeActivityRankInfoData>)msgValue[2];
            // Only activity type 4 is handled; the sub type is read but not checked.
            if (activityType != 4)
            {
                return;
            }
            this.contentRank.SetData(list);
        }

        private void OnMenuSelect()
        {
            // Exactly one panel is visible for index 0 or 1.
            contentRank.IsActive = menuGroup.SelectIndex == 0;
            contentReward.IsActive = menuGroup.SelectIndex == 1;
            switch (menuGroup.SelectIndex)
            {
                case 0:
                    // The list is filled later, when GC_CONSUME_ACTIVITY_RANK arrives.
                    ActivityCGMessage.CG_CONSUME_ACTIVITY_RANK(4, 1);
                    break;

                case 1:
                    // The reward tab needs no request, as it reads templates locally.
                    contentReward.SetData();
                    break;
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
