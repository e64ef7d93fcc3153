/*
 * Shows one pending prize in the prizes list with a button to claim it. The row displays the
 * title, description, time since sending and the drops. OnData fills the row from a
 * PrizeMsgInfoData and re-arms the button. A click sends one receive request and then ignores
 * further clicks until the row gets data again. WindowPrizes refreshes the list after a successful
 * claim.
 */
namespace Assets.Scripts.Game.Moudles.Prizes
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class PrizesTypeItem : ListItem
    {
        private UILabel typeNameLabel;
        private UILabel typeDesLabel;
        private UILabel timeLabel;
        private SimpleButton getBtn;
        private UILabel getBtnLabel;
        private GameObject finishObj;
        private DropInfosDisplay dropInfosDis;
        private PrizeMsgInfoData prizeMsgInfoData;
        private List<DropInfoData> dropInfoDatalist;
        /// <summary>
        /// Guards against repeated claim requests: set true in OnData and false on the first click.
        /// </summary>
        private bool isCanClick;

        public PrizesTypeItem()
        {
            base.Load("Prizes/PrizesTypeItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.typeNameLabel = base.FindChildComponent<UILabel>("Label_TypeName");
            this.typeDesLabel = base.FindChildComponent<UILabel>("Label_TypeDes");
            this.timeLabel = base.FindChildComponent<UILabel>("Label_Time");
            this.getBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Get");
            UIView.AddMouseClickEvent(this.getBtn.gameObject, new EventHandler<EventArgs>(this.OnGetClick));
            // The drop display is built once and re-fed the prize list on each OnData.
            this.dropInfosDis = new DropInfosDisplay(base.FindChild("PrizesList", null), false, true, RewardStyle.Normal, 0x58, true, true);
        }

        protected override void OnData()
        {
            base.OnData();
            if (base.Data != null)
            {
                // Data is expected to be a PrizeMsgInfoData; the fields below read from it
                // directly.
                this.prizeMsgInfoData = base.Data as PrizeMsgInfoData;
                this.typeNameLabel.text = this.prizeMsgInfoData.title;
                this.typeDesLabel.text = this.prizeMsgInfoData.prizeDesc.ToString();
                // sendTime is a Java-style timestamp, converted before being formatted as time
                // elapsed until now.
                this.timeLabel.text = GameUtils.GetTimeUntilNow(GameUtils.ConvertFromJavaTimestamp(this.prizeMsgInfoData.sendTime));
                this.getBtn.Label = Lang.GetValue(MoudleName.prizes, "getBtn");
                this.dropInfoDatalist = this.prizeMsgInfoData.prize;
                this.dropInfosDis.Data = this.dropInfoDatalist;
                this.isCanClick = true;
            }
        }

        private void OnGetClick(object sender, EventArgs e)
        {
            if (this.isCanClick)
            {
                this.isCanClick = false;
                // Only the id and prize type are sent; the row keeps its contents until the
                // server's success notice makes WindowPrizes rebind the list.
                PrizeCGMessage.CG_RECIEVE_PRIZE(this.prizeMsgInfoData.id, this.prizeMsgInfoData.prizeType);
            }
        }
    }
}
