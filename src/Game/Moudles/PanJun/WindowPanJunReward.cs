/*
 * Lists the feat reward templates and keeps claimed ones at the end. The templates are read once
 * from PanjunManager and sorted by NeedFeat. The first show asks the server for the claim list,
 * and its handler narrows the list to templates for the given level plus those already claimed;
 * later shows reuse that list. A successful claim shows a bubble with the first reward's name and
 * count and moves that template to the end.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WindowPanJunReward : UIWindow
    {
        private UIList rewardList;
        /// <summary>
        /// Working list bound to rewardList; it is replaced by the filtered list once the claim
        /// list arrives.
        /// </summary>
        private List<PanjunFeatRewardTemplate> panjunFeatRewardTemplates;
        /// <summary>
        /// Set by the claim-list handler so that OnShow requests the list only once per window
        /// instance.
        /// </summary>
        private bool isInit;
        public WindowPanJunReward()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("Sprite_Exit", OnClose);
            var closeBtn = this.FindChildComponent<SimpleButton>("ButtonClose");
            closeBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");
            AddMouseClickEvent(closeBtn.gameObject, OnClose);
            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<UIPanjunRewardItem>(4);
            isInit = false;
            panjunFeatRewardTemplates = PanjunManager.Instance.Panjun.FeatTmpls.Select(pair => pair.Value).ToList();
            panjunFeatRewardTemplates.Sort(PanjunSort);
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN_RECIEVE_LIST, OnPanJunReceiveListHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN_RECIEVE_REWARD_SUCC, OnPanJunReceiveRewardSuccHandler);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN_RECIEVE_LIST, OnPanJunReceiveListHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN_RECIEVE_REWARD_SUCC, OnPanJunReceiveRewardSuccHandler);
        }

        private int PanjunSort(PanjunFeatRewardTemplate left, PanjunFeatRewardTemplate right)
        {
            // Sorts by ascending NeedFeat: templates needing 100, 20 and 50 feat end up ordered
            // 20, 50, 100.
            return left.NeedFeat.CompareTo(right.NeedFeat);
        }
        private void OnPanJunReceiveRewardSuccHandler(MessageObject eb)
        {
            // The message value is the claimed template id; only the first entry of its reward
            // template appears in the bubble.
            int tempId = (int)eb.MsgValue;
            int rewardId = PanjunManager.Instance.GetFeatRewardTemplate(tempId).RewardId;
            var rewardInfo = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards[0];
            var rewardData = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            TipManager.Instance.Bubble(Lang.GetValue(MoudleName.panjun,"rewardTip",rewardData.Name,rewardData.Count), null, CSS.Styles.STYLE_GREEN_TIP_Label);

            // Removing and then re-adding moves the claimed template to the end, after the
            // unclaimed ones.
            var reTemp = panjunFeatRewardTemplates.Find(t => t.Id == tempId);
            panjunFeatRewardTemplates.Remove(reTemp);
            panjunFeatRewardTemplates.Add(reTemp);

            rewardList.SetDataProvider(panjunFeatRewardTemplates);
        }

        private void OnPanJunReceiveListHandler(MessageObject eb)
        {            
            isInit = true;
            var payload = (object[])eb.MsgValue;
            // Payload: [0] level to filter by, [1] ids of templates already claimed.
            var receiveLvl = (int)payload[0];
            var receivedTempIds = (List<int>)payload[1];
            // Keeps unclaimed templates whose level range contains receiveLvl, in NeedFeat order;
            // for example, level 30 passes a template with Min 20 and Max 39.
            var finishedFeatTemplates = panjunFeatRewardTemplates.Where(t => t.CharLevelMin <= receiveLvl && t.CharLevelMax >= receiveLvl && !receivedTempIds.Contains(t.Id)).ToList();
            // Claimed templates follow in the server's order, so they sit below all claimable
            // ones.
            for (int i = 0, len = receivedTempIds.Count; i < len; i++)
            {
                int tempId = receivedTempIds[i];
                finishedFeatTemplates.Add(panjunFeatRewardTemplates.Find(t => t.Id == tempId));
            }
            panjunFeatRewardTemplates = finishedFeatTemplates;
            rewardList.SetDataProvider(panjunFeatRewardTemplates);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (!isInit)
            {
                PanjunCGMessage.CG_PANJUN_RECIEVE_LIST();
            } else
            {
                rewardList.SetDataProvider(panjunFeatRewardTemplates);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
