/*
 * Window listing win-count achievement rewards. Each opening asks the server for the current
 * state, and the GC_CROSS_SCORE_WIN_BONUS reply rebuilds the list with unclaimed achievements
 * first and claimed ones at the end. A successful claim, reported by
 * GC_CROSS_SCORE_GAIN_BONUS_SUCC, rebuilds the list again and opens a prize popup for that
 * achievement's reward.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    class WindowScoreReward : UIWindow
    {
        private SimpleButton oneKeyBtn;
        private UIList rewardList;

        public WindowScoreReward()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            var title = FindChildComponent<UILabel>("Label_Title");
            var tip = FindChildComponent<UILabel>("Label_Tip");
            oneKeyBtn = FindChildComponent<SimpleButton>("SimpleButton_OneKeyGet");
            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<UIScoreRewardItem>(6);

            title.text = Lang.GetValue(MoudleName.scoreWar, "succRewards");
            tip.text = Lang.GetValue(MoudleName.scoreWar, "succTip");
            // This button is labelled "close" and closes the window, like the close icon.
            oneKeyBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");
            AddMouseClickEvent(oneKeyBtn.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            //每次打开都发送一次，重新更新数据
            CrossCGMessage.CG_CROSS_SCORE_WIN_BONUS();
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            // Both handlers are active only between attach and detach.
            NotificationManager.Instance.Subscribe("GC_CROSS_SCORE_WIN_BONUS", GC_CROSS_SCORE_WIN_BONUS);
            NotificationManager.Instance.Subscribe("GC_CROSS_SCORE_GAIN_BONUS_SUCC", GC_CROSS_SCORE_GAIN_BONUS_SUCC);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_CROSS_SCORE_WIN_BONUS", GC_CROSS_SCORE_WIN_BONUS);
            NotificationManager.Instance.UnSubscribe("GC_CROSS_SCORE_GAIN_BONUS_SUCC", GC_CROSS_SCORE_GAIN_BONUS_SUCC);
        }

        void GC_CROSS_SCORE_WIN_BONUS(MessageObject eb)
        {
            UpdateList();
        }

        private void UpdateList()
        {
            // Full list of achievement template ids from the manager.
            var list = CrossScoreWarManager.Singleton.GetCrossScoreAchievementList();
            var tempIds = CrossScoreWarModelLocator.Instance.getRewardIds;
            // Sorts the model's list of claimed ids in place with the manager's comparer.
            tempIds.Sort(CrossScoreWarManager.Singleton.Compare);
            // Claimed ids are taken out and appended at the end; with ids 1, 2, 3, 4 and 2 claimed
            // the order becomes 1, 3, 4, 2.
            foreach (var tempId in tempIds)
            {
                list.Remove(tempId);
            }
            list.AddRange(tempIds);
            // Each row receives one template id as its Data.
            rewardList.SetDataProvider(list, true);
        }

        void GC_CROSS_SCORE_GAIN_BONUS_SUCC(MessageObject eb)
        {
            // The payload is the id of the achievement just claimed.
            var tempId = (int)eb.MsgValue;
            // Rebuilt so the claimed row moves to the end and shows its finish state.
            UpdateList();
            var template = CrossScoreWarManager.Singleton.GetCrossScoreAchievementTemplate(tempId);
            if (template != null)
            {
                // Shows the single reward of the claimed achievement in the prize popup.
                WindowPrizeTip.OpenPrizeTip(new List<Template.reward.RewardInfo>() { template.Reward }, string.Empty, null);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
