/*
 * Shows one row of the VIP daily reward list. OnData takes a VipPackageDailyData and fills the
 * title and reward icons from its template. It then shows one of three controls according to
 * ReceiveState: the recharge button with the amount still needed, the receive button, or the
 * received marker. Receive only sends a pick request for the template Id; the owning window
 * handles the reply, marks the row received and refreshes the list. Recharge opens the recharge
 * window.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.vipPackage;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class UIVipPackageDailyItem : ListItem
    {
        private UILabel tipLbl;

        private UILabel vipNextNeedMoney;

        private DropInfosDisplay prizeDisplayer;

        private GameObject receivedObj;

        private GameObject rechargeObj;

        private GameObject receiveObj;
        /// <summary>
        /// Kept from the last OnData call that got past the type check, so that OnReceive can read
        /// the template Id. It stays null until then.
        /// </summary>
        private VipPackageDailyData vipPackageDailyData;

        public UIVipPackageDailyItem()
        {
            this.Load("Activitys/UIVipPackageDailyItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.tipLbl = this.FindChildComponent<UILabel>("TipLbl");
            this.vipNextNeedMoney = this.FindChildComponent<UILabel>("NextNeedMoneyLbl");
            this.prizeDisplayer = new DropInfosDisplay(this.FindChild("Prizes"), false, true, RewardStyle.Normal, 94);
            this.receiveObj = this.FindChild("SimpleButton_Receive");
            this.rechargeObj = this.FindChild("SimpleButton_Recharge");
            this.receivedObj = this.FindChild("Received");

            SimpleButton receiveBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Receive");
            SimpleButton rechargeBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Recharge");
            receiveBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
            rechargeBtn.Label = Lang.GetValue(MoudleName.activity, "toRecharge");
            UIView.AddMouseClickEvent(this.receiveObj, this.OnReceive);
            UIView.AddMouseClickEvent(this.rechargeObj, this.OnRecharge);

            // Until OnData accepts data, the row shows no title and none of the three state
            // controls.
            this.tipLbl.text = string.Empty;

            this.receiveObj.SetActive(false);
            this.rechargeObj.SetActive(false);
            this.receivedObj.SetActive(false);
        }

        protected override void OnData()
        {
            base.OnData();
            VipPackageDailyData data = this.Data as VipPackageDailyData;
            // Data of any other type leaves the row exactly as it was, including any earlier
            // stored data.
            if (data == null)
            {
                return;
            }

            this.vipPackageDailyData = data;

            VipDailyRewardTemplate template = this.vipPackageDailyData.DailyRewardTemplate;

            // Without a template there is no Id or reward to display, so the visible row keeps its
            // previous contents.
            if (template == null)
            {
                Debug.Log("not found DailyRewardTemplate");
                return;
            }

            this.tipLbl.text = Lang.GetValue(MoudleName.activity, "vipPackName2", template.Id);
            this.prizeDisplayer.Data = template.RewardId;
            switch (this.vipPackageDailyData.ReceiveState)
            {
                case UIRewardBox.ReceiveState.CanNotReceive:
                    this.receivedObj.SetActive(false);
                    this.receiveObj.SetActive(false);
                    this.rechargeObj.SetActive(true);
                    this.vipNextNeedMoney.enabled = true;
                    // The amount still needed is VipLevelUpNeedMoney minus player property 409 +
                    // 18, clamped at zero. For example, 500 needed with 120 held shows 380, and
                    // 500 needed with 620 held shows 0.
                    int result = VippackageModelLocator.Instance.VipLevelUpNeedMoney - PlayerModelLocator.Singleton.GetProperty(409 + 18);
                    result = result < 0 ? 0 : result;
                    this.vipNextNeedMoney.text = Lang.GetValue(MoudleName.activity, "vipPackTip", result);
                    break;
                case UIRewardBox.ReceiveState.CanReceive:
                    this.receivedObj.SetActive(false);
                    this.receiveObj.SetActive(true);
                    this.rechargeObj.SetActive(false);
                    this.vipNextNeedMoney.enabled = false;
                    break;
                case UIRewardBox.ReceiveState.Received:
                    this.receivedObj.SetActive(true);
                    this.receiveObj.SetActive(false);
                    this.rechargeObj.SetActive(false);
                    this.vipNextNeedMoney.enabled = false;
                    break;
                // Any other state leaves the three controls as they were.
                default:
                    break;
            }
        }

        private void OnReceive(object sender, System.EventArgs e)
        {
            // Only the request is sent here. The row changes when the pick reply arrives and
            // WindowVipGiftPack rebuilds the list data.
            VippackageCGMessage.CG_PICK_VIP_REWARD(this.vipPackageDailyData.DailyRewardTemplate.Id);
        }

        private void OnRecharge(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
        }
    }
}
