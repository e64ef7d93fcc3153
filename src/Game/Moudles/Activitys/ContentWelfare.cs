/*
 * Drives the welfare tab of WindowOpenServer: a reward list of ItemOpenServer rows, a four-digit
 * counter and a buy button. SetData always requests fresh server data and stores a callback, which
 * the buy button invokes instead of buying here. GC_ACTIVITY_GROUPS rebuilds the list through
 * RefreshUi, GC_ACTIVITYL_UPDATE patches a single row, and GC_FUND_INFO updates the counter and
 * the button.
 */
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
using Rect = UnityEngine.Rect;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 开服福利
    /// </summary>
    internal class ContentWelfare : UIWindow
    {
        public ContentWelfare(GameObject obj)
        {
            ViewRoot = obj;
        }

        private UIList itemList;
        private UILabel numValueLabel;
        private SimpleButton buyBtn;   //购买奢华基金的按钮
        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemList = FindChildComponent<UIList>("ItemList");
            itemList.Initialize<ItemOpenServer>(10);
            numValueLabel = FindChildComponent<UILabel>("NumValueLabel");
            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyBtn.Label = Lang.GetValue(MoudleName.activity, "openServerTip6");
            AddMouseClickEvent(buyBtn.gameObject, OnBuy);
            // ContentServer subscribes to the same three notifications, so the handlers here must
            // filter by activity id; OnDestroy removes each subscription again.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_FUND_INFO, RefreshInfo);
            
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

        List<ActivityDestMsgData> activityInfoList;
        ActivityGroupInfoData activityGroupInfoData;
        /// <summary>
        /// Set by SetData; WindowOpenServer passes a callback that switches to the first tab.
        /// </summary>
        System.Action BuyCallBack;
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="infoData"></param>
        public void SetData(ActivityGroupInfoData infoData, System.Action buyCallback)
        {
            activityGroupInfoData = infoData;
            //请求数据
            ActivityCGMessage.CG_SPECIAL_ACTIVITYINFO(infoData.activityId);
            ActivityCGMessage.CG_ACTIVITY_GROUPS(infoData.activityId);
            this.BuyCallBack = buyCallback;
        }
        /// <summary>
        /// 收到活动数据返回
        /// </summary>
        /// <param name="eb"></param>
        private void GC_ACTIVITY_GROUPS(MessageObject eb)
        {
            // Loading is cleared before the id checks, so a reply for another activity also ends
            // this panel's loading state.
            SetLoading(false);
            int activityId = (int)eb.MsgValue;
            if (activityGroupInfoData == null)
            {
                return;
            }
            if (activityId != activityGroupInfoData.activityId)
            {
                return;
            }
            RefreshUi();
        }
        /// <summary>
        /// 重置可领取的数量
        /// </summary>
        private void ResetReceiveCount()
        {
            // Returns early and leaves the count unchanged when no rows or no group are held yet.
            if (activityInfoList == null || activityGroupInfoData == null)
            {
                return;
            }
            int receiveCount = 0;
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
        /// 收到活动状态改变返回
        /// </summary>
        /// <param name="eb"></param>
        private void GC_ACTIVITYL_UPDATE(MessageObject eb)
        {
            // The payload is the same object array used by ContentServer: activity id, dest id,
            // got count and an Int16 status.
            SetLoading(false);
            object[] obj = (object[])eb.MsgValue;
            int activityId = (int)obj[0];
            if (activityGroupInfoData == null)
            {
                return;
            }
            if (activityId != activityGroupInfoData.activityId)
            {
                return;
            }
            int destId = (int)obj[1];
            int destGotNum = (int)obj[2];
            Int16 status = (Int16)obj[3];
            // The recount feeds RemindFlagManager and, through the group data, the tab flag that
            // WindowOpenServer redraws on the notification sent at the end.
            ResetReceiveCount();
            RemindFlagManager.Singleton.ActivityFlagChange(activityId,activityGroupInfoData.receiveCount);
            if (RemindFlagManager.Singleton.ActivityTaskRecvBtnDown)
            {
                RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = false;
            }
            int index = 0;

            // Only the first row with a matching activity and dest id is updated and redrawn; a
            // status of 2 also opens the prize tip for its reward.
            foreach (ActivityDestMsgData item in itemList.DataProvider)
            {
                if (item.activityId == activityId && item.destId == destId)
                {
                    item.destInfos[0].destGotNum = destGotNum;
                    item.status = status;
                    itemList.UpdateItemData(index, item);

                    if (status == 2)
                    {
                        WindowPrizeTip.OpenPrizeTip(item.rewardId, string.Empty, null);
                    }
                    break;
                }
                index++;
            }
            NotificationManager.Instance.Notify(NotificationType.GC_OPENSERVER_WELFARE_FLAG_UPDATE);
        }

        private void RefreshUi(MessageObject eb = null)
        {
            if (activityGroupInfoData == null)
            {
                return;
            }
            // The rows are read fresh from ActivitysManager and sorted in place before they are
            // bound to the list.
            activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfoData.activityId);
            activityInfoList.Sort(ActivitysManager.Sort);
            itemList.SetDataProvider(activityInfoList);
        }

        private void RefreshInfo(MessageObject eb)
        {
            // Reads the first two entries of the GC_FUND_INFO payload, the same values
            // ContentServer stores as buyNumber and fundState.
            object[] obj = (object[])eb.MsgValue;
            int num = (int)obj[0];
            int state = (int)obj[1];
            // A state of 1 hides the buy button; any other value shows it.
            buyBtn.IsActive = (state != 1);
            string tempText = string.Empty;
            // Pads the count to four digits: 7 becomes 0007 and 42 becomes 0042, 1000 to 9999
            // print as they are, and anything above 9999 is capped to 9999.
            if (num < 10)
            {
                tempText = "000";
            }
            else if (num < 100)
            {
                tempText = "00";
            }
            else if (num < 1000)
            {
                tempText = "0";
            }
            else if (num > 9999)
            {
                num = 9999;
            }
            numValueLabel.text = tempText + num;
        }

        private void OnBuy(object sender, EventArgs e)
        {
            // Without a callback from SetData, the click does nothing.
            if(BuyCallBack != null)
            {
                BuyCallBack();
            }
        }
    }
}
