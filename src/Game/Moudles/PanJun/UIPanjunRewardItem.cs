/*
 * List row for one daily reward tier, measured against today's TodayGongxun total. OnData takes a
 * PanjunFeatRewardTemplate, builds the reward icon and writes the condition and progress labels
 * from PanjunModelLocator. RefreshReceiveState then chooses between the receive button, the
 * finished label or neither. Clicking the receive button sends the receive request with the stored
 * template's Id, and that button only becomes visible after OnData has stored a template.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using RewardInfo = Assets.Scripts.Game.Template.reward.RewardInfo;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanjunRewardItem : ListItem
    {
        private Transform rewardParent;
        private UILabel conditionLbl;
        private UILabel progressLbl;
        private GameObject finished;
        private PanjunFeatRewardTemplate rewardTemplate;
        private UIDailyRewardItem dailyRewardItem;
        private GameObject receiveObj;
        private UILabel getRewardLabel; 

        public UIPanjunRewardItem()
        {
            Load("PanJun/UIPanjunRewardItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            getRewardLabel = this.FindChildComponent<UILabel>("Label_RewardTitle");
            getRewardLabel.text= Lang.GetValue(MoudleName.panjun,"getRewardLbl");
            rewardParent = this.FindChildComponent<Transform>("RewardIconParent");
            conditionLbl = this.FindChildComponent<UILabel>("Label_Condition");
            progressLbl = this.FindChildComponent<UILabel>("Label_Progress");
            finished = FindChild("Label_Finish");
            receiveObj = FindChild("IconButton_Receive");

            AddMouseClickEvent(receiveObj, OnReceiveHandler);
            // Both markers start hidden, so nothing can be clicked or shown as done until data
            // arrives.
            receiveObj.gameObject.SetActive(false);
            finished.SetActive(false);
        }

        private void OnReceiveHandler(object sender, EventArgs e)
        {
            PanjunCGMessage.CG_PANJUN_RECIEVE_REWARD(rewardTemplate.Id);
        }


        protected override void OnData()
        {
            base.OnData();
            PanjunFeatRewardTemplate data = Data as PanjunFeatRewardTemplate;
            if (data == null)
            {
                return;
            }

            // The icon is rebuilt only when the template Id changes, so refreshing the same tier
            // keeps its UIDailyRewardItem and only updates the labels. The old icon is destroyed
            // first so icons do not pile up under rewardParent.
            if (rewardTemplate == null || rewardTemplate.Id != data.Id)
            {
                rewardTemplate = data;
                if (dailyRewardItem != null)
                {
                    dailyRewardItem.Destroy();
                }
                int rewardId = rewardTemplate.RewardId;
                // Only the first entry of the reward template's Rewards list is displayed.
                RewardInfo rewardInfo = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards[0];
                dailyRewardItem = new UIDailyRewardItem((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardParent, 91, rewardInfo.Count);
            }
            int needFeat = rewardTemplate.NeedFeat;
            int todayGongxun = PanjunModelLocator.Instance.TodayGongxun;
            conditionLbl.text = Lang.GetValue(MoudleName.panjun, "featCanGet",needFeat);
            progressLbl.text = todayGongxun + "/" + needFeat;
            RefreshReceiveState(todayGongxun, needFeat);
        }

        /// <summary>
        /// With today 120 and need 100, the finished label shows if the Id is in
        /// ReceiveRewardTempIds, and the receive button shows otherwise; with today 80 both stay
        /// hidden.
        /// </summary>
        private void RefreshReceiveState(int todayFeat, int needFeat)
        {
            bool received = PanjunModelLocator.Instance.ReceiveRewardTempIds.Contains(rewardTemplate.Id);
            if (todayFeat >= needFeat)
            {
                receiveObj.gameObject.SetActive(!received);
                finished.SetActive(received);
            }
            else
            {
                receiveObj.gameObject.SetActive(false);
                finished.SetActive(false);
            }
        }

    }
}
