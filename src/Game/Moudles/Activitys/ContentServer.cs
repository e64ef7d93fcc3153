/*
 * Drives the opening-competition panel inside WindowOpenServer: a reward list built from
 * ItemOpenServer rows, plus a block where the player buys a fund gated by VIP level. SetData
 * stores the group, asks the server for data and either draws from the ActivitysManager cache or
 * waits for GC_ACTIVITY_GROUPS. RefreshUi redraws both the list and the buy block. RefreshInfo
 * supplies the fund state, price, bonus, purchase count and VIP requirement that RefreshUi and
 * OnBuy read. GC_ACTIVITYL_UPDATE patches one row in place when a reward changes state, then tells
 * the window to recount its tab flags.
 */
using Assets.Scripts.Core.World;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;
using BoxCollider = UnityEngine.BoxCollider;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 开服竞赛
    /// </summary>
    internal class ContentServer : UIWindow
    {
        /// <summary>
        /// Wraps a GameObject already present in the parent window's hierarchy, so this panel loads
        /// no prefab of its own.
        /// </summary>
        public ContentServer(GameObject obj)
        {
            ViewRoot = obj;
        }

        private UIList itemList;
        private UILabel curVipLevelLabel;
        private UILabel buyVipLevelLabel;  //购买VIP等级限制
        private UILabel buyNumberTipLabel; //限购次数
        private UILabel glodValueLabel;    //激活花费的元宝
        private UILabel getGlodValueLabel; //购买赠送的元宝
        private SimpleButton buyButton;    //购买按钮
        private GameObject stausBar;
        private UILabel label_State;
        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemList = FindChildComponent<UIList>("ItemList");
            itemList.Initialize<ItemOpenServer>(10);

            glodValueLabel = FindChildComponent<UILabel>("GlodValueLabel");
            getGlodValueLabel = FindChildComponent<UILabel>("GetGlodValueLabel");
            curVipLevelLabel = FindChildComponent<UILabel>("VipValueLabel");
            buyVipLevelLabel = FindChildComponent<UILabel>("VipBuyValueLabel");
            buyNumberTipLabel = FindChildComponent<UILabel>("BuyNumberTipLabel");
            stausBar = FindChild("StausBar");
            label_State = FindChildComponent<UILabel>("Label_BuyState");
            buyButton = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyButton.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            AddMouseClickEvent(buyButton.gameObject, OnBuy);
            // ContentWelfare subscribes to these same three notifications, so every handler here
            // must filter by activity id; each subscription is released again in OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_FUND_INFO, RefreshInfo);
            SetLoading(true,5,true);
        }
        /// <summary>
        /// 当界面被移除时
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FUND_INFO, RefreshInfo);
        }

        /// <summary>
        /// Row data for the list, taken from the ActivitysManager cache; ResetReceiveCount counts
        /// its entries with status 1.
        /// </summary>
        List<ActivityDestMsgData> activityInfoList;
        ActivityGroupInfoData activityGroupInfoData;
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="infoData"></param>
        public void SetData(ActivityGroupInfoData infoData)
        {
            // The group is stored first because the notification handlers compare incoming
            // activity ids against it and return while it is still null.
            activityGroupInfoData = infoData;
            //请求数据
           ActivityCGMessage.CG_SPECIAL_ACTIVITYINFO(infoData.activityId);
           // A null cache means the rows have not arrived yet: the panel shows loading and waits
           // for GC_ACTIVITY_GROUPS, whose handler calls RefreshUi, which clears the loading
           // state.
           activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(infoData.activityId);
           if (activityInfoList == null)
           {
               ActivityCGMessage.CG_ACTIVITY_GROUPS(infoData.activityId);
               SetLoading(true,5,true);
           }
           else
           {
               RefreshUi();
           }
        }
        /// <summary>
        /// 收到活动数据返回
        /// </summary>
        /// <param name="eb"></param>
        private void GC_ACTIVITY_GROUPS(MessageObject eb)
        {
        
            // The payload is the boxed activity id, and replies for any other activity are
            // ignored.
            int activityId = (int)eb.MsgValue;
            if (activityGroupInfoData == null || activityId != activityGroupInfoData.activityId)
            {
                return;
            }
             RefreshUi();
           
            
        }
        /// <summary>
        /// 收到活动状态改变返回
        /// </summary>
        /// <param name="eb"></param>
        private void GC_ACTIVITYL_UPDATE(MessageObject eb)
        {
            // The payload is an object array holding activity id, dest id, got count and status;
            // status must be boxed as Int16, because unboxing to any other type throws
            // InvalidCastException.
            object[] obj = (object[])eb.MsgValue;
            int activityId = (int)obj[0];
            if (activityGroupInfoData == null || activityId != activityGroupInfoData.activityId)
            {
                return;
            }
            int destId =(int)obj[1];
            int destGotNum = (int)obj[2];
            Int16 status = (Int16)obj[3];
            // Recounts the claimable rows so that ActivityFlagChange receives the group's current
            // receiveCount.
            ResetReceiveCount();
            RemindFlagManager.Singleton.ActivityFlagChange(activityId,activityGroupInfoData.receiveCount);
            // Clears the flag that ItemOpenServer.OnGive sets when a claim is sent.
            if (RemindFlagManager.Singleton.ActivityTaskRecvBtnDown)
            {
                RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = false;
            }
            int index = 0;

            // Linear search for the first row with the same activity and dest id; only that row is
            // patched and redrawn, and the rest of the list is left alone.
            foreach (ActivityDestMsgData item in itemList.DataProvider)
            {
                if (item.activityId == activityId && item.destId == destId)
                {
                    item.destInfos[0].destGotNum = destGotNum;
                    item.status = status;
                    itemList.UpdateItemData(index, item);

                    // Status 2 is the value ItemOpenServer draws with the finish label, so
                    // reaching it here also opens the prize tip for that row's reward.
                    if (status == 2)
                    {
                        WindowPrizeTip.OpenPrizeTip(item.rewardId, string.Empty, null);
                    }
                    break;
                }
                index++;
            }
            // WindowOpenServer.SetTabFlagsState listens for this notification and refreshes both
            // tab flags.
            NotificationManager.Instance.Notify(NotificationType.GC_OPENSERVER_WELFARE_FLAG_UPDATE);
        }
        /// <summary>
        /// 界面显示
        /// </summary>
        private void RefreshUi(MessageObject eb = null)
        {
            // Loading is cleared before the null checks, so a panel with no group or no cached
            // rows still stops showing loading.
            SetLoading(false);
            if (activityGroupInfoData == null)
                return;
            activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfoData.activityId);
            if (activityInfoList == null)
                return;

            // Sorting in place also reorders the cached list held by ActivitysManager, and that
            // sorted order is what the list binds to.
            activityInfoList.Sort(ActivitysManager.Sort);
            itemList.SetDataProvider(activityInfoList);
            //VIP等级
            int vipLvl = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            curVipLevelLabel.text = string.Format("VIP{0}",vipLvl.ToString());
           
            var vipOk = false;
            // The fund fields stay 0 until RefreshInfo runs, so a first draw shows price 0, VIP
            // requirement 0 and an enabled button.
            bool isBuyYuanbaoFund = fundState == 1;//是否已经购买元宝基金
            //购买和领取按钮显示
            glodValueLabel.text = Lang.GetValue(MoudleName.activity, "openServerGoldNum", needYuanbao);
            getGlodValueLabel.text = Lang.GetValue(MoudleName.activity, "openServerGoldNum", getYuanbao);
            buyVipLevelLabel.text = Lang.GetValue(MoudleName.activity, "openServerVipBuy", this.vipLvl);
            // The local vipLvl is the player's level and this.vipLvl is the requirement; for
            // example, player 3 against requirement 5 gives vipOk false, so the button hides and
            // the status bar shows openServerState2.
            vipOk = vipLvl >= this.vipLvl;
            bool btnShow = (!isBuyYuanbaoFund && vipOk);
            buyButton.gameObject.SetActive(btnShow);
            stausBar.SetActive(!btnShow);
            // When the button is visible, label_State is not rewritten, but its status bar is
            // hidden in that case anyway.
            if (isBuyYuanbaoFund) //已经成功购买了
            {
                label_State.text = Lang.GetValue(MoudleName.activity, "openServerState3");
            }
            else if (!vipOk) //VIP等级不够
            {
                label_State.text = Lang.GetValue(MoudleName.activity, "openServerState2");
            }
            //购买次数
            buyNumberTipLabel.text = Lang.GetValue(MoudleName.activity, "openServerState1", buyNumber);
        }
        void RefreshInfo(MessageObject eb)
        {
            // The GC_FUND_INFO payload is five boxed ints in the fixed order purchase count, fund
            // state, price, bonus and VIP requirement; ContentWelfare reads only the first two.
            object[] obj = (object[])eb.MsgValue;
            this.buyNumber = (int)obj[0];
            this.fundState = (int)obj[1];
            this.needYuanbao = (int)obj[2];
            this.getYuanbao = (int)obj[3];
            this.vipLvl = (int)obj[4];
            RefreshUi();
        }
        /// <summary>
        /// RefreshUi treats only the value 1 as bought.
        /// </summary>
        private int fundState;  //基金购买状态：正常则0（未购买），1：购买了。
        private int buyNumber;  //限购次数
        private int needYuanbao;  //激活花费的元宝
        private int getYuanbao;  //额外赠送的元宝
        private int vipLvl;//vip等级限制
        private void ResetReceiveCount()
        {
            int receiveCount = 0;
            // Counts rows with status 1, the value ItemOpenServer shows the get button for; the
            // result feeds the tab flag.
            foreach (var item in activityInfoList)
            {
               if (item.status == 1)
               {
                   receiveCount++;
               }
            }
            activityGroupInfoData.receiveCount = receiveCount;
        }

        /// <summary>
        /// 点击购买按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBuy(object sender, EventArgs e)
        {
            // Checks VIP again at click time against the requirement from the last RefreshInfo,
            // because the player's level may have changed since RefreshUi ran.
            int vipLvl = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            if (vipLvl >= this.vipLvl)
            {
                //判断是否有足够的钱
                int needyuanbao = this.needYuanbao;

                // CG_BUY_FUND is sent only after the player confirms in the gold-cost dialog; this
                // panel then learns the result from the next GC_FUND_INFO.
                GameUtils.CostGoldConfirmDelegate tempcallback = () =>
                {
                    ActivityCGMessage.CG_BUY_FUND();
                };
                string content = string.Format(Lang.GetValue(MoudleName.gamealertConfirm,"openServerDes"), needyuanbao);
                string title = Lang.GetValue(MoudleName.gamealertConfirm, "openServerTitle");
                GameUtils.CostGoldConfirm(content, title, tempcallback);
            }
            else
            {
                // A short VIP level gives only a bubble naming the required level, and nothing is
                // sent to the server.
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.activity, "openServerTip",this.vipLvl), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }

    }
}
