/*
 * Shows the share goals of one activity group held by ActivitysManager and keeps the rows in step
 * with server notifications. OnShow reads the group's title and brief, then either builds the list
 * from the manager's entries or sends a group request and shows a loading state until
 * GC_ACTIVITY_GROUPS arrives. GC_ACTIVITYL_UPDATE patches a single row in place and keeps the
 * group's receiveCount, which feeds the activity remind flag, in step with status changes.
 * Subscriptions are added in OnInitComponents and removed in OnDestroy.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class WindowShare : UIWindow
    {
        private List<ActivityDestMsgData> activityInfoList;
        private ActivityGroupInfoData activityGroupInfo;
        private UILabel descLabel;
        private UIList shareList;
        private UILabel titleLabel;

        public WindowShare()
        {
            base.Load("Activitys/Window_Share", null);
        }

        private void GC_ACTIVITY_GROUPS(MessageObject eb)
        {
            // Loading is cleared for every group reply, even one for another activity id; a
            // mismatched id only skips the rebuild.
            this.SetLoading(false, 5, false, false);
            int activityId = (int) eb.MsgValue;
            if (activityId == this.activityGroupInfo.activityId)
            {
                this.UpdateList();
            }
        }

        private void GC_ACTIVITYL_UPDATE(MessageObject eb)
        {
            this.SetLoading(false, 5, false, false);
            // The payload is an object array of activity id, dest id, got count and a short
            // status, in that order; an unboxing cast throws if a boxed type differs.
            object[] msgValue = (object[]) eb.MsgValue;
            int activityId = (int) msgValue[0];
            if (activityId == this.activityGroupInfo.activityId)
            {
                int destId = (int) msgValue[1];
                int gotNum = (int) msgValue[2];
                short status = (short) msgValue[3];
                int row = 0;
                // row counts the rows so only the matching row is redrawn instead of
                // resetting the whole list.
                foreach (ActivityDestMsgData data in this.shareList.DataProvider)
                {
                    if ((data.activityId == activityId) && (data.destId == destId))
                    {
                        data.destInfos[0].destGotNum = gotNum;
                        data.status = status;
                        this.shareList.UpdateItemData(row, data, false);
                        // A status of 2 opens the prize tip for the row's reward, and a status of
                        // 1 counts one more entry in receiveCount.
                        if (status == 2)
                        {
                            WindowPrizeTip.OpenPrizeTip(data.rewardId, string.Empty, null);
                        }
                        else if (status == 1)
                        {
                            this.activityGroupInfo.receiveCount++;
                            // The remind flag is set only on the step from 0 to 1: a count going
                            // from 0 to 1 calls ActivityFlagChange(id, 1), while a count going
                            // from 1 to 2 changes nothing.
                            if (this.activityGroupInfo.receiveCount == 1)
                            {
                                RemindFlagManager.Singleton.ActivityFlagChange(activityId, this.activityGroupInfo.receiveCount);
                            }
                        }
                        // Only a status-2 update that follows a click on a row's get button lowers
                        // the count. With receiveCount at 1, the click sets the flag and the
                        // update clears it; the count then drops to 0 and the remind flag is reset
                        // with 0.
                        if (RemindFlagManager.Singleton.ActivityTaskRecvBtnDown && (status == 2))
                        {
                            RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = false;
                            this.activityGroupInfo.receiveCount--;
                            if (this.activityGroupInfo.receiveCount <= 0)
                            {
                                RemindFlagManager.Singleton.ActivityFlagChange(activityId, 0);
                            }
                        }
                        break;
                    }
                    row++;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITY_GROUPS, new NotificationManager.MsgCallback(this.GC_ACTIVITY_GROUPS));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITYL_UPDATE, new NotificationManager.MsgCallback(this.GC_ACTIVITYL_UPDATE));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ActivitysManager.Singleton.InitShareSDK();
            this.titleLabel = base.FindChildComponent<UILabel>("Label_Title");
            this.descLabel = base.FindChildComponent<UILabel>("Label_Desc");
            this.shareList = base.FindChildComponent<UIList>("ShareList");
            this.shareList.Initialize<UIShareItem>(8);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITY_GROUPS, new NotificationManager.MsgCallback(this.GC_ACTIVITY_GROUPS));
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITYL_UPDATE, new NotificationManager.MsgCallback(this.GC_ACTIVITYL_UPDATE));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The group fetched with 4 is read on every show, so the title, brief and activity id
            // follow the manager's current data.
            this.activityGroupInfo = ActivitysManager.Singleton.GetBigGroupInfoData(4);
            this.titleLabel.text = this.activityGroupInfo.title;
            this.descLabel.text = this.activityGroupInfo.brief;
            this.activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(this.activityGroupInfo.activityId);
            // A null list means the manager holds no entries for this activity yet; the reply to
            // the request reaches GC_ACTIVITY_GROUPS, which builds the list.
            if (this.activityInfoList == null)
            {
                ActivityCGMessage.CG_ACTIVITY_GROUPS(this.activityGroupInfo.activityId);
                this.SetLoading(true, 5, true, false);
            }
            else
            {
                this.UpdateList();
            }
        }

        private void UpdateList()
        {
            // Reads from the manager rather than from the field, so it must run only once the
            // manager holds entries for this activity; a null list throws at Sort.
            this.activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(this.activityGroupInfo.activityId);
            this.activityInfoList.Sort(new Comparison<ActivityDestMsgData>(ActivitysManager.Sort));
            // Replacing the provider rebinds every row, whereas GC_ACTIVITYL_UPDATE edits the same
            // data objects and redraws only one row.
            this.shareList.SetDataProvider<ActivityDestMsgData>(this.activityInfoList, true, true);
        }
    }
}
