/*
 * Confirms a guild-wide provisions distribution, showing the guild's current provisions and a
 * per-rank breakdown from the server. OnShow requests the breakdown, picks confirm/cancel buttons
 * or a single close button from the player's guild rank, and fills the cooldown and eligibility
 * text from the guild template. Confirming sends the distribution request only when the cooldown
 * clock has no time left, and the window hides either way.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Common.Widget;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGranaryDistribute : UIWindow
    {
        UILabel titleLabel;
        UILabel descLabel1;
        UILabel descLabel2;
        UILabel descLabel3;
        UILabel tipLabel;
        SimpleLabel currentGranary;
        SimpleButton cancelButton;
        SimpleButton sureButton;

        SimpleButton closeButton;
        UIList infoList;

        /// <summary>
        /// Key of the cooldown clock in TimerManager. This window only reads it, so when no clock
        /// with this key exists, the distribution request is sent.
        /// </summary>
        string CDTimerId = "granary_ditribute_call_clock";

        public WindowGranaryDistribute()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction,"distributeGranary");
            descLabel1 = FindChildComponent<UILabel>("DescLabel1");
            descLabel2 = FindChildComponent<UILabel>("DescLabel2");
            descLabel3 = FindChildComponent<UILabel>("DescLabel3");
            tipLabel = FindChildComponent<UILabel>("Collect_TipLabel");
            descLabel2.text = Lang.GetValue(MoudleName.faction, "distributeDesc2");
            descLabel3.text = Lang.GetValue(MoudleName.faction, "distributeDesc3");
            currentGranary = FindChildComponent<SimpleLabel>("SimpleLabel_CurrentGranary");
            currentGranary.Title = Lang.GetValue(MoudleName.faction, "currentTotalGranary");
            cancelButton = FindChildComponent<SimpleButton>("SimpleButton_Cancel");
            cancelButton.Label = Lang.GetValue(MoudleName.common, "cancel");
            sureButton = FindChildComponent<SimpleButton>("SimpleButton_Sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            closeButton = FindChildComponent<SimpleButton>("SimpleButton_Close");

            infoList = FindChildComponent<UIList>("InfoList");
            infoList.Initialize<ItemDistribute>(6);
            AddMouseClickEvent(sureButton.gameObject, OnButtonSure);
            AddMouseClickEvent(cancelButton.gameObject, OnButtonCancel);
            AddMouseClickEvent(closeButton.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            // Subscribed once at init and removed in OnDestroy. The per-rank rows arrive here
            // after OnShow's request.
            NotificationManager.Instance.Subscribe("GC_GUILD_GIVE_PROVISIONS_INFO",GC_GUILD_GIVE_PROVISIONS_INFO);
        }

        void GC_GUILD_GIVE_PROVISIONS_INFO(MessageObject messageObject)
        {
            List<GiveProvisionsInfo> list = (List<GiveProvisionsInfo>)messageObject.MsgValue;
            // A null payload leaves the previous rows in place.
            if (list != null)
            {
                infoList.SetDataProvider(list);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Sent before the rest of the setup. The reply fills infoList later, through
            // GC_GUILD_GIVE_PROVISIONS_INFO.
            GuildCGMessage.CG_GUILD_GIVE_PROVISIONS_INFO();
            // Rank values of 2 or lower get confirm and cancel. Any higher value gets only the
            // close button, so those players can view the breakdown but not start a distribution.
            if (Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.GuildRank <= 2)
            {
                closeButton.gameObject.SetActive(false);
                cancelButton.gameObject.SetActive(true);
                sureButton.gameObject.SetActive(true);
            }
            else
            {
                closeButton.gameObject.SetActive(true);
                cancelButton.gameObject.SetActive(false);
                sureButton.gameObject.SetActive(false);
            }
            GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
            // Without a guild template, the tip and the first description keep their previous
            // text; the rest of the window still updates.
            if (template != null)
            {
                tipLabel.text = Lang.GetValue(MoudleName.faction, "distributeTip",template.AfterJoinedHours);
                descLabel1.text = Lang.GetValue(MoudleName.faction, "distributeDesc1",template.GiveProvisionsCD);
            }
            // Read from the local guild model each time the window is shown, not from the
            // breakdown reply.
            currentGranary.Content = GuildModelLocator.Singleton.GuildProvisions.ToString();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_GIVE_PROVISIONS_INFO",GC_GUILD_GIVE_PROVISIONS_INFO);
        }

        void OnButtonSure(object sender, EventArgs e)
        {
            TimerClock clock = TimerManager.Instance.Get(CDTimerId);
            // Blocks only when a clock exists and still has time left. A missing clock, or one at
            // zero, lets the request through.
            if (clock != null && clock.LeftTime > 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "distributeCool"));
            }
            else
            {
                GuildCGMessage.CG_GUILD_GIVE_PROVISIONS();
            }
            // Hides whether or not the request was sent; nothing here waits for a server result.
            Hide();
        }

        void OnButtonCancel(object sender, EventArgs e)
        {
            Hide();
        }

        void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }

    /// <summary>
    /// List row for one guild rank: the rank name without color, plus the rankProvisions and
    /// rankNumbers values formatted through the faction language table.
    /// </summary>
    public class ItemDistribute : ListItem
    {
        UILabel titleLabel;
        UILabel countLabel;
        UILabel totalLabel;

        public ItemDistribute()
            : base()
        {
            Load("Faction/ItemDistribute");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            countLabel = FindChildComponent<UILabel>("CountLabel");
            totalLabel = FindChildComponent<UILabel>("TotalLabel");
        }

        protected override void OnData()
        {
            base.OnData();
            GiveProvisionsInfo info = Data as GiveProvisionsInfo;
            if (info == null)
            {
                return;
            }
            titleLabel.text = GuildManager.Singleton.GetGuildMemberRankLevelWithNoColor(info.rankName);
            countLabel.text = Lang.GetValue(MoudleName.faction, "infoHave",info.rankProvisions);
            totalLabel.text = Lang.GetValue(MoudleName.faction, "infoTotal",info.rankNumbers);
        }
    }
}
