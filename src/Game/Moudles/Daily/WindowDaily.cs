/*
 * Daily sign-in window with two tabs, daily and luxury, switched by a toggle group. On show it
 * subscribes to four sign notifications and requests sign info. The info reply initialises
 * SignManager, decides whether the luxury tab button appears and selects the first tab. The
 * luxury-randoms message stores the drop list and signed flag that the luxury tab shows later.
 * Sign results and charge syncs update SignManager and redraw the active tab through OnChange.
 * Hiding or destroying removes the same four handlers.
 */
namespace Assets.Scripts.Game.Moudles.Daily
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using Assets.Scripts.Game.Template.sign;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowDaily : UIWindow
    {
        private ToggleGroup menuGroup;
        private SimpleButton[] btns;
        private ContentDay contentDay;
        private ContentVip contentVip;
        private UISprite dailyFlag0;
        private UISprite dailyFlag1;

        /// <summary>
        /// Drop list and signed flag from the last luxury-randoms message. Each redraw passes them
        /// to ContentVip, and a luxury sign passes the list to the prize tip. The list is null
        /// until that message arrives.
        /// </summary>
        private List<Message.Data.DropInfoData> luxuryDropList;
        private bool luxuryHasSign;

        public WindowDaily()
        {
            Load("Daily/Window_Daily", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup", null);
            menuGroup.OnChange += OnChange;
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            contentDay = new ContentDay(FindChild("Content_Day", null));
            contentVip = new ContentVip(FindChild("Content_Vip", null));
            btns[0].Label = Lang.GetValue(MoudleName.sign, "btnDaily", new object[0]);
            btns[1].Label = Lang.GetValue(MoudleName.sign, "btnVip", new object[0]);
            // The luxury tab button stays hidden until sign info reports it available.
            btns[1].IsActive = false;
            dailyFlag0 = this.FindChildComponent<UISprite>("daily_falg0", null);
            dailyFlag1 = this.FindChildComponent<UISprite>("daily_falg1", null);
        }

        /// <summary>
        /// Each tab's remind flag shows only when its key is in ActivityDic with a value above
        /// zero.
        /// </summary>
        public void SetDailyTabFlagState()
        {
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100))
                dailyFlag0.gameObject.SetActive(RemindFlagManager.Singleton.ActivityDic[100] > 0);
            else
                dailyFlag0.gameObject.SetActive(false);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101))
                dailyFlag1.gameObject.SetActive(RemindFlagManager.Singleton.ActivityDic[101] > 0);
            else
                dailyFlag1.gameObject.SetActive(false);
        }



        protected override void OnShow()
        {
            base.OnShow();
            NotificationManager.Instance.Subscribe(NotificationType.GC_SIGN_INFO, GC_SIGN_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_SIGN_RESULT, GC_SIGN_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_SIGN_CHARGE_SYNC, GC_SIGN_CHARGE_SYNC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_SIGN_LUXRXY_RANDOMS, GC_SIGN_LUXRXY_RANDOMS);
            // Because the handlers are subscribed first, they can receive any reply to this
            // request.
            SignCGMessage.CG_REQUEST_SIGN_INFO();
            SetDailyTabFlagState();
        }

        private void GC_SIGN_LUXRXY_RANDOMS(Core.Manager.MessageObject eb)
        {
            // The payload is an object array: the signed flag, then the drop list.
            object[] vsValue = (object[])eb.MsgValue;
            luxuryHasSign = (bool)vsValue[0];
            luxuryDropList = (List<Message.Data.DropInfoData>)vsValue[1];
        }
        private void GC_SIGN_INFO(MessageObject eb)
        {
            // Payload order: luxury charge flag, sign info list, server time.
            object[] vsValue = (object[])eb.MsgValue;
            bool monthLuxuryChargeState = (bool)vsValue[0];
            List<Message.Data.SignInfoData> list = (List<Message.Data.SignInfoData>)vsValue[1];
            long serverTime = (long)vsValue[2];
            // The luxury tab is offered only when all three hold: the server flag, function 33
            // being open, and activity 101 not being closed.
            monthLuxuryChargeState = monthLuxuryChargeState && FuncOpenManager.Instance.IsFuncOpen(33) && !ActivitysManager.Singleton.IsCloseActivity(101);
            btns[1].IsActive = monthLuxuryChargeState;
            SignManager.Singleton.InitInfo(list, serverTime);
            // If tab 0 is already selected it is redrawn directly; otherwise tab 0 is selected
            // instead.
            if (menuGroup.SelectIndex == 0)
            {
                OnChange();
            }
            else
            {
                menuGroup.SelectIndex = 0;
            }

        }

        private void GC_SIGN_RESULT(MessageObject eb)
        {
            Message.Data.SignInfoData signInfoData = (Message.Data.SignInfoData)eb.MsgValue;

            SignManager.Singleton.UpdateInfo(signInfoData);
            List<SignTemplate> list = SignManager.Singleton.GetSignTemplateList(signInfoData.signType);
            // pickedDayIndex is 1-based, so a picked day of 1 selects list[0].
            SignTemplate template = list[signInfoData.pickedDayIndex - 1];
            if (signInfoData.signType == 1)
            {
                List<Template.reward.RewardInfo> rewardInfos = new List<Template.reward.RewardInfo>(RewardManager.Instance.GetRewardTemplateById(template.RewardId).Rewards);
                string txt = Lang.GetValue(MoudleName.sign, "rewardSucc1", new object[0]);
                // With VIP double and a high enough VIP level (property 418), the first reward is
                // added again to show it doubled. Only the local copy is changed, not the template's list.
                if (template.VipDouble && template.VipLevel <= PlayerModelLocator.Singleton.GetProperty(418))
                {
                    txt = txt + Lang.GetValue(MoudleName.sign, "rewardVip", new object[] { template.VipLevel });
                    rewardInfos.Add(rewardInfos[0]);
                }
                WindowPrizeTip.OpenPrizeTip(rewardInfos, string.Empty, txt);
            }
            else if (signInfoData.signType == 2)
            {
                // Marks the luxury sign done locally so the redraw below shows the signed state.
                // The prize tip shows the stored drop list.
                luxuryHasSign = true;
                WindowPrizeTip.OpenPrizeTip(luxuryDropList, string.Empty, Lang.GetValue(MoudleName.sign, "rewardSucc2", new object[0]));
            }
            OnChange();
        }

        private void GC_SIGN_CHARGE_SYNC(MessageObject eb)
        {
            SignManager.Singleton.UpdateChargeState();
            OnChange();
        }

        /// <summary>
        /// Shows only the selected tab's content and refreshes it. Any index other than 0 is
        /// treated as the luxury tab.
        /// </summary>
        private void OnChange()
        {
            contentDay.IsActive = menuGroup.SelectIndex == 0;
            contentVip.IsActive = menuGroup.SelectIndex == 1;
            if (menuGroup.SelectIndex == 0)
            {
                contentDay.Show();
            }
            else
            {
                contentVip.Show(luxuryDropList, luxuryHasSign);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            contentDay.Destroy();
            contentVip.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_INFO, GC_SIGN_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_RESULT, GC_SIGN_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_CHARGE_SYNC, GC_SIGN_CHARGE_SYNC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_LUXRXY_RANDOMS, GC_SIGN_LUXRXY_RANDOMS);
        }
        /// <summary>
        /// Same as OnDestroy: destroys both content views and removes the four subscriptions that
        /// OnShow adds.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            contentDay.Destroy();
            contentVip.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_INFO, GC_SIGN_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_RESULT, GC_SIGN_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_CHARGE_SYNC, GC_SIGN_CHARGE_SYNC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SIGN_LUXRXY_RANDOMS, GC_SIGN_LUXRXY_RANDOMS);
        }

    }
}
