/*
 * Shows patrol rewards passed in as the window's data. On confirm, it asks the server to collect
 * the reward for the city held in LingDiManager.currentLingdiInfoData, then hides. When the server
 * reports success, the territory window becomes current again. Closing only hides the window, with
 * no request.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    internal class WindowPartolReward : UIWindow
    {
        DropInfosDisplay rewarDisplay;

        SimpleButton okBtn;

        public WindowPartolReward()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 92, true, true);
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");

            okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");

            UIView.AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_RECIEVE_REWARD_SUCC, GC_LINGDI_RECIEVE_REWARD_SUCC);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_RECIEVE_REWARD_SUCC, GC_LINGDI_RECIEVE_REWARD_SUCC);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Without data the display keeps whatever it showed before.
            if (Data == null)
            {
                return;
            }

            // Data must be a List<RewardInfo>; any other type makes this cast throw.
            List<RewardInfo> rewardInfos = (List<RewardInfo>)Data;
            rewarDisplay.ShowDrops(rewardInfos);
        }

        void GC_LINGDI_RECIEVE_REWARD_SUCC(MessageObject eb)
        {
            // On success, the territory window becomes current again, and its OnShow requests
            // fresh territory data.
            WindowManager.CurrentWindow = Assets.Scripts.Game.Constant.WindowType.WINDOW_LINGDIGONGTAO;
        }

        private void OnClickOk(object sender, System.EventArgs e)
        {
            // Requires currentLingdiInfoData to be set, as a slot click on a filled city does; the
            // request is sent before the window hides.
            LingdiCGMessage.CG_LINGDI_RECIEVE_REWARD(LingDiManager.Singleton.currentLingdiInfoData.tempateId);
            Hide();
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
