/*
 * Shows two month-card panels, each wrapping its own child of the window. Each time the window
 * opens it sends a month-card info request, and the GC_REQ_MONTHCARD_INFO reply hands the first
 * list entry to the 25 panel and the second to the 50 panel. Each panel uses buyOrNot and
 * pickOrNot to decide which of the buy button, pick button and finished mark to show. It also
 * sends the pick request for its card type and answers the pick reply with a prize tip.
 * Subscriptions are made when the window and panels are built, and the window's OnDestroy removes
 * them, including through each panel's Destroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MonthCard
{
    public class WindowMonthCard : Core.World.UI.UIWindow
    {
        UIContentMonthCard monthCard25;
        UIContentMonthCard monthCard50;

        public WindowMonthCard()
        {
            Load("MonthCard/Window_MonthCard");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            monthCard25 = new UIContentMonthCard(FindChild("MonthCard_25"));
            monthCard50 = new UIContentMonthCard(FindChild("MonthCard_50"));

            // Subscribed for the window's lifetime rather than per show; OnDestroy removes it.
            NotificationManager.Instance.Subscribe(NotificationType.GC_REQ_MONTHCARD_INFO, GC_REQ_MONTHCARD_INFO);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Panels subscribe in their constructors, so these calls are what detach their
            // pick-reward handlers.
            monthCard25.Destroy();
            monthCard50.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REQ_MONTHCARD_INFO, GC_REQ_MONTHCARD_INFO);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Sent on every show so the panels reflect the current purchase and pick state rather
            // than the state from an earlier opening.
            MonthcardCGMessage.CG_REQ_MONTHCARD_INFO();
        }

        void GC_REQ_MONTHCARD_INFO(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            // Expects at least two entries in a fixed order: index 0 feeds the MonthCard_25 panel
            // and index 1 the MonthCard_50 panel.
            List<MonthCardInfoData> monthCards = (List<MonthCardInfoData>)values[0];

            monthCard25.SetData(monthCards[0]);
            monthCard50.SetData(monthCards[1]);
        }
    }

    public class UIContentMonthCard : Core.World.UI.UIContentBase
    {
        UILabel tipLabel;
        SimpleButton buyBtn;
        SimpleButton getBtn;
        GameObject finishObj;
        SimpleLabel buyRewardLabel;
        SimpleLabel dayRewardLabel;

        MonthCardInfoData monthCardInfoData;
        Template.monthcard.MonthCardTemplate cardTemplate;
        public UIContentMonthCard(GameObject root) : base(root)
        {
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            buyBtn = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            finishObj = FindChild("Finish");
            buyRewardLabel = FindChildComponent<SimpleLabel>("SimpleLabel_BuyReward");
            dayRewardLabel = FindChildComponent<SimpleLabel>("SimpleLabel_DayReward");

            buyRewardLabel.Title = Lang.GetValue(MoudleName.activity, "monthCardTip3");
            buyBtn.Label = Lang.GetValue(MoudleName.activity, "monthCardBuy");
            getBtn.Label = Lang.GetValue(MoudleName.activity, "monthCardGet");

            AddChildMouseClick(buyBtn.gameObject, OnClickBuy);
            AddChildMouseClick(getBtn.gameObject, OnClickGet);

            // Both buttons and the finished mark stay hidden until SetData receives card info.
            buyBtn.IsActive = false;
            getBtn.IsActive = false;
            finishObj.SetActive(false);

            NotificationManager.Instance.Subscribe(NotificationType.GC_PICK_MONTHCARD_REWARD, GC_PICK_MONTHCARD_REWARD);
        }

        public void Destroy()
        {
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PICK_MONTHCARD_REWARD, GC_PICK_MONTHCARD_REWARD);
        }

        internal void SetData(MonthCardInfoData monthCardInfoData)
        {
            this.monthCardInfoData = monthCardInfoData;
            cardTemplate = Manager.MonthCardManager.Singleton.GetMonthCardTemplate(monthCardInfoData.cardType);
            buyRewardLabel.Content = "x" + cardTemplate.GetMoneyShowCount;
            dayRewardLabel.Content = "x" + cardTemplate.DailyPickMoneyCount;

            // First pass by purchase alone; for a bought card the block below narrows this by the
            // pick flag.
            buyBtn.IsActive = !monthCardInfoData.buyOrNot;
            getBtn.IsActive = monthCardInfoData.buyOrNot;
            finishObj.SetActive(monthCardInfoData.buyOrNot);

            // If the card is bought and not yet picked, the pick button shows and the finished
            // mark is hidden. If it is bought and picked, the pick button is hidden and the
            // finished mark shows. If it is not bought, only the buy button is visible.
            if (monthCardInfoData.buyOrNot)
            {
                tipLabel.text = Lang.GetValue(MoudleName.activity, "monthCardTip1", monthCardInfoData.leftDays);
                getBtn.IsActive = !monthCardInfoData.pickOrNot;
                finishObj.SetActive(monthCardInfoData.pickOrNot);
            }
            else
            {
                tipLabel.text = Lang.GetValue(MoudleName.activity, "monthCardTip2", cardTemplate.LastDays);
            }
        }

        void OnClickBuy(object sender, EventArgs e)
        {
            // Purchase goes through the recharge window, opened with argument 1; this panel sends
            // no buy message itself.
            Core.World.WindowManager.ToggleView((int)Constant.WindowType.WINDOW_RECHARGE, 1);
        }

        void OnClickGet(object sender, EventArgs e)
        {
            // Uses the card type from the last SetData, so SetData must have run first.
            MonthcardCGMessage.CG_PICK_MONTHCARD_REWARD(monthCardInfoData.cardType);
        }

        void GC_PICK_MONTHCARD_REWARD(MessageObject eb)
        {
            byte pickType = (byte)eb.MsgValue;

            // Both panels receive every pick reply. The card type check keeps only the matching
            // panel, and the hierarchy check skips a panel that is not visible.
            if (pickType == monthCardInfoData.cardType && m_ObjRoot.activeInHierarchy)
            {
                getBtn.IsActive = false;
                finishObj.SetActive(true);

                // One reward entry whose count is the template's daily pick amount, the same value
                // shown on dayRewardLabel.
                List<RewardInfo> datas = new List<RewardInfo>();
                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.RewardType = 99;
                rewardInfo.Id = 1;
                rewardInfo.Count = cardTemplate.DailyPickMoneyCount;
                datas.Add(rewardInfo);

                Reward.WindowPrizeTip.OpenPrizeTip(datas);
            }
        }
    }
}
