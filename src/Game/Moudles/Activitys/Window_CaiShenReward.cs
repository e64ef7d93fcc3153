/*
 * Popup that shows the silver accumulated from mammon claims and lets the player collect it. It is
 * opened with a MammonTemplate as Data. OnData sums the silver for MammonModelLocator.TotalTime,
 * shows it as one currency reward, and sets the text, button and received label from ReceiveState.
 * The Get button sends the cumulative claim request, and the server's success notification hides
 * the window and opens the prize tip with the reward list built in OnData.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class Window_CaiShenReward : UIWindow
    {
        private UIRewardItem rewardItem;

        private UILabel speakContentLbl;

        /// <summary>
        /// Rebuilt on every OnData and kept so the success handler can show the same reward in the
        /// prize tip.
        /// </summary>
        private List<RewardInfo> rewardInfos = new List<RewardInfo>();

        private MammonTemplate mammonTemplate;


        SimpleButton getBtn;

        private UILabel getStateLabel;

        public Window_CaiShenReward()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rewardItem = new UIRewardItem(FindChild("Reward").transform, true, true, RewardStyle.Normal);

            speakContentLbl = FindChildComponent<UILabel>("Label_Content");

            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");

            getStateLabel = FindChildComponent<UILabel>("Label_Received");

            getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");

            getStateLabel.text = Lang.GetValue(MoudleName.activity, "finishState");
           
			AddMouseClickEvent(FindChild ("IconButton_Close"), OnClose);
            AddMouseClickEvent(getBtn.gameObject, OnReceiveHandler);

            NotificationManager.Instance.Subscribe(NotificationType.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS, OnReceiveCamulativeSuccHandler);
        }

        protected override void OnData()
        {
            // Without a MammonTemplate as Data the method returns early and the previous display
            // stays.
            if(Data == null)
            {
                return;
            }

            mammonTemplate = Data as MammonTemplate;
            if(mammonTemplate == null)
            {
                return;
            }
            
            int silvers = GetCumulativeSilvers(MammonModelLocator.Instance.TotalTime);

            rewardInfos.Clear();
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.RewardType = 99;
            rewardInfo.Id = 3;
            rewardInfo.Count = silvers;
            rewardInfos.Add(rewardInfo);

            rewardItem.SetData(RewardConstent.RewardType.Currency, 3, silvers);

            int receiveState = MammonModelLocator.Instance.ReceiveState;
            int totalTimes = MammonModelLocator.Instance.TotalTime;
            MammonConfigTemplate mammonConfigTemplate = ActivitysManager.Singleton.GetMammonConfigTemplate();
            // States 1 and 3 share one text, with the accumulated silver and the claims left
            // before MaxCumulativeTime. State 2 uses the fixed count of 6, and any other state
            // leaves the label text unchanged.
            if (receiveState == 1 || receiveState == 3)
            {
                speakContentLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip5", GetCumulativeSilvers(totalTimes), mammonConfigTemplate.MaxCumulativeTime - totalTimes);
            }
            else if (receiveState == 2)
            {
                speakContentLbl.text = Lang.GetValue(MoudleName.activity, "caishenTip2", GetCumulativeSilvers(6));
            }

            // The button is visible in states 1 and 2 but clickable only in state 2; state 3 shows
            // the received label instead.
            getBtn.IsActive = (receiveState == 1 || receiveState == 2);

            getBtn.isEnabled = (receiveState == 2);

            getStateLabel.gameObject.SetActive(receiveState == 3);
        }

        /// <summary>
        /// Shows rewardInfos as they were at the last OnData, not a list sent by the server.
        /// </summary>
        private void OnReceiveCamulativeSuccHandler(MessageObject eb)
        {
            Hide();
            WindowPrizeTip.OpenPrizeTip(rewardInfos, string.Empty);
        }

        /// <summary>
        /// Same rule as in WindowYingCaiShen: sums the first totalTimes entries and returns 0 if
        /// the list is null or too short.
        /// </summary>
        private int GetCumulativeSilvers(int totalTimes)
        {
            int silvers = 0;
            List<int> cumulativeSilvers = mammonTemplate.CumulativeSilvers;
            if(cumulativeSilvers != null && cumulativeSilvers.Count >= totalTimes)
            {
                for(int i = 0; i < totalTimes; i++)
                {
                    silvers += mammonTemplate.CumulativeSilvers[i];
                }
            }

            return silvers;
        }

        private void OnReceiveHandler(object sender, EventArgs e)
        {
            MammonCGMessage.CG_RECEIVE_CUMULATIVE_MAMMON();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS, OnReceiveCamulativeSuccHandler);
        }
    }
}
