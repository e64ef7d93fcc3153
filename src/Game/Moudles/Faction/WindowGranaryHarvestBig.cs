/*
 * Confirms a paid big harvest for the guild. OnShow asks the server for the remaining big-harvest
 * count, which fills leftTimesLabel when the reply arrives, and shows the gold cost and extra
 * collection count from the guild template. Confirming first checks the player's gold against that
 * cost. If gold is short, an alert offers the recharge window; otherwise a gold-spend confirmation
 * opens, and only its accept callback sends the harvest request and closes this window.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Game.Template.guild;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGranaryHarvestBig : UIWindow
    {
        UILabel titleLabel;
        SimpleLabel costLabel;
        UILabel openLabel;
        UILabel titleHarvestLabel;
        UILabel descLabel;
        UILabel leftTimesLabel;
        UILabel tipLabel;
        SimpleButton cancelButton;
        SimpleButton sureButton;

        public WindowGranaryHarvestBig()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction,"harvestBigTitle");
            costLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Cost");
            costLabel.Title = Lang.GetValue(MoudleName.faction, "costOrNot");
            costLabel.IconName = MoneyType.GetMoneySpriteName(2);
            openLabel = FindChildComponent<UILabel>("Open_Label");
            openLabel.text = Lang.GetValue(MoudleName.faction,"openHarvest");
            titleHarvestLabel = FindChildComponent<UILabel>("TitleHarvest_Label");
            // The harvest name is wrapped in curly quotation marks, built the same way as the
            // quoted title OnShow passes into the description.
            titleHarvestLabel.text = "“" + Lang.GetValue(MoudleName.faction, "harvestBigTitle") + "”";
            descLabel = FindChildComponent<UILabel>("Harvest_Label");
            leftTimesLabel = FindChildComponent<UILabel>("LeftTimes_TipLabel");
            tipLabel = FindChildComponent<UILabel>("DescLabel");
            tipLabel.text = Lang.GetValue(MoudleName.faction, "harvestBigTip");
            cancelButton = FindChildComponent<SimpleButton>("SimpleButton_Cancel");
            cancelButton.Label = Lang.GetValue(MoudleName.common, "cancel");
            sureButton = FindChildComponent<SimpleButton>("SimpleButton_Sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            AddMouseClickEvent(sureButton.gameObject, OnSure);
            AddMouseClickEvent(cancelButton.gameObject, OnCancel);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            // Paired with the UnSubscribe in OnDestroy.
            NotificationManager.Instance.Subscribe("GC_GUILD_BIG_HARVEST_LEFTTIMES", GC_GUILD_BIG_HARVEST_LEFTTIMES);
        }

        void GC_GUILD_BIG_HARVEST_LEFTTIMES(MessageObject messageObject)
        {
            // The payload must be a boxed int, or the cast throws; the count is formatted into the
            // left-times text.
            int leftTimes = (int)messageObject.MsgValue;
            leftTimesLabel.text = Lang.GetValue(MoudleName.faction, "harvestBigLeftTimes", leftTimes);
        }

        protected override void OnShow()
        {
            base.OnShow();
            GuildCGMessage.CG_GUILD_BIG_HARVEST_LEFTTIMES();
            // The template is used without a null check here and in OnSure, so GetGuildTemplate
            // must return one whenever this window is shown or confirmed.
            GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
            costLabel.Content = template.BigHarvestNeedGold.ToString();
            string title = "“" + Lang.GetValue(MoudleName.faction, "harvestBigTitle") + "”";
            // Fills the description using the quoted harvest name and BigHarvestAddTimes as its
            // two format arguments.
            descLabel.text = Lang.GetValue(MoudleName.faction, "harvestDesc",title,template.BigHarvestAddTimes);
        }

        void OnSure(object sender, EventArgs e)
        {
            GuildTemplate template = GuildManager.Singleton.GetGuildTemplate();
            // Checks gold locally before any confirmation; only the else branch can lead to a
            // server request.
            if (Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold < template.BigHarvestNeedGold)
            {
                // The alert's callback gets true when accepted, and then the recharge window is
                // toggled. This window stays open in both cases.
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
                {
                    if (isOk)
                    {
                        WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                    }

                });
            }
            else
            {
                // Runs only if the player accepts the cost confirmation; declining leaves this
                // window open and sends nothing.
                GameUtils.CostGoldConfirmDelegate costGoldConfirmDelegate = delegate()
                {
                    GuildCGMessage.CG_GUILD_BIG_HARVEST();
                    Hide();
                };
                int goldValue = template.BigHarvestNeedGold;
                // windowFengshouDes is a format string whose {0} receives the gold cost.
                string context = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowFengshouDes"), goldValue);
                string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowGanaryTitle");
                GameUtils.CostGoldConfirm(context, title, costGoldConfirmDelegate);
            }
        }

        void OnCancel(object sender, EventArgs e)
        {
            Hide();
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BIG_HARVEST_LEFTTIMES", GC_GUILD_BIG_HARVEST_LEFTTIMES);
        }
    }
}
