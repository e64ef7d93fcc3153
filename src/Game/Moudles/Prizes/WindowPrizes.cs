/*
 * Lists the player's pending prizes and refreshes that list from PrizeModelLocator. On show and on
 * each GC_PRIZES notification, it takes the model's prize list, sorts it with PrizesCompare and
 * feeds it to a UIList of PrizesTypeItem rows. On GC_RECIEVE_PRIZE_SUCC it shows a tip with the
 * prize just received and sorts the model list again. It hides the window when nothing is left but
 * still rebinds the list. Both subscriptions are made at init and removed in OnDestroy.
 */
namespace Assets.Scripts.Game.Moudles.Prizes
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    internal class WindowPrizes : UIWindow
    {
        private UIList prizesTypeList;
        /// <summary>
        /// Set from PrizeModelLocator.PrizeMsgInfoDatas on every refresh path.
        /// </summary>
        public List<PrizeMsgInfoData> prizesTypeDataList;
        private UILabel titleLabel;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.titleLabel = base.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.prizes, "titleLabel");
            this.prizesTypeList = base.FindChildComponent<UIList>("PrizesTypeList");
            this.prizesTypeList.Initialize<PrizesTypeItem>(5);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            NotificationManager.Instance.Subscribe(NotificationType.GC_RECIEVE_PRIZE_SUCC, new NotificationManager.MsgCallback(this.GC_RECIEVE_PRIZE_SUCC));
            NotificationManager.Instance.Subscribe(NotificationType.GC_PRIZES, new NotificationManager.MsgCallback(this.GC_PRIZES));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RECIEVE_PRIZE_SUCC, new NotificationManager.MsgCallback(this.GC_RECIEVE_PRIZE_SUCC));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PRIZES, new NotificationManager.MsgCallback(this.GC_PRIZES));
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }

        /// <summary>
        /// Same sort and rebind as OnShow, so a server push updates the window while it is open.
        /// </summary>
        private void GC_PRIZES(MessageObject eb)
        {
            this.prizesTypeDataList = PrizeModelLocator.Singleton.PrizeMsgInfoDatas;
            this.prizesTypeDataList.Sort(new Comparison<PrizeMsgInfoData>(PrizeModelLocator.PrizesCompare));
            this.prizesTypeList.SetDataProvider<PrizeMsgInfoData>(this.prizesTypeDataList, true, true);
        }

        /// <summary>
        /// Rebuilds from the model each time it opens, so rows reflect the model's current list and
        /// order.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            this.prizesTypeDataList = PrizeModelLocator.Singleton.PrizeMsgInfoDatas;
            this.prizesTypeDataList.Sort(new Comparison<PrizeMsgInfoData>(PrizeModelLocator.PrizesCompare));
            this.prizesTypeList.SetDataProvider<PrizeMsgInfoData>(this.prizesTypeDataList, true, true);
        }

        private void GC_RECIEVE_PRIZE_SUCC(MessageObject eb)
        {
            this.prizesTypeDataList = PrizeModelLocator.Singleton.PrizeMsgInfoDatas;
            // dPrizeMsgInfoData holds the prize just claimed; its drops go to the tip window
            // before the list is refreshed.
            List<DropInfoData> prize = PrizeModelLocator.Singleton.dPrizeMsgInfoData.prize;
            WindowPrizeTip.OpenPrizeTip(prize, string.Empty, null);
            this.prizesTypeDataList = PrizeModelLocator.Singleton.PrizeMsgInfoDatas;
            this.prizesTypeDataList.Sort(new Comparison<PrizeMsgInfoData>(PrizeModelLocator.PrizesCompare));
            // When no prizes remain the window hides, and the list is still rebound below so the
            // rows match the model.
            if ((this.prizesTypeDataList == null) || (this.prizesTypeDataList.Count == 0))
            {
                base.Hide();
            }
            this.prizesTypeList.SetDataProvider<PrizeMsgInfoData>(this.prizesTypeDataList, true, true);
        }
    }
}
