/*
 * A popup for buying the reward of a guild raid random event. OnShow reads the event id from Data,
 * looks up its template, and shows the first reward and two ways to pay: ExchangeCost[0] as the
 * item price and ExchangeCost[1] as the gold price. Each buy button sends the event id held in
 * GuildModelLocator with an exchange type. The success notification shows a bubble and hides the
 * window, and it is only subscribed between attach and detach.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionBuyEventItem : UIWindow
    {
        private UILabel tipLbl;

        private SimpleButton buttonItemBuy;
        private SimpleButton buttonGoldBuy;

        private UILabel costItemLabel;
        private UILabel costGoldLabel;

        private UIRewardItem buyItem;
        private UILabel labelName;

        private CommonItemData commonItem;
        private RewardData rewardData;

        private GoodsTemplate currenGoodsTemplate;
        private int buyType;
        private List<GoodsItemData> goodsList;

        private int needMoney;
        private int canBuyCount;
        private int ownCountCached;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            labelName = FindChildComponent<UILabel>("Label_Name");
            labelName.text = Lang.GetValue(MoudleName.factionraid, "factionEvent");

            //物品
            buyItem = new UIRewardItem(FindChildComponent<Transform>("BuyItem"), true, true, RewardStyle.Normal);
            tipLbl = FindChildComponent<UILabel>("Label_Tip");
            tipLbl.text = Lang.GetValue(MoudleName.factionraid, "changeDesc");

            costItemLabel = FindChildComponent<UILabel>("CostItemLabel");
            costGoldLabel = FindChildComponent<UILabel>("CostGoldLabel");

            AddChildMouseClickEvent("Sprite_Exit", OnExit);

            buttonItemBuy = FindChildComponent<SimpleButton>("SimpleButton_OnItemBuy");
            buttonGoldBuy = FindChildComponent<SimpleButton>("SimpleButton_OnGoldBuy");

            buttonItemBuy.Label = Lang.GetValue(MoudleName.factionraid, "change");
            buttonGoldBuy.Label = Lang.GetValue(MoudleName.factionraid, "buy");

            AddMouseClickEvent(buttonItemBuy.gameObject, OnItemBuy);
            AddMouseClickEvent(buttonGoldBuy.gameObject, OnGoldBuy);
        }

        protected override void OnAttachEvent()
        {
            NotificationManager.Instance.Subscribe("GC_GUILD_BUY_RANDOM_EVENT_SUCC", GC_GUILD_BUY_RANDOM_EVENT_SUCC);
        }

        protected override void OnDetachEvent()
        {
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BUY_RANDOM_EVENT_SUCC", GC_GUILD_BUY_RANDOM_EVENT_SUCC);
        }
        protected override void OnShow()
        {
            if (Data == null)
            {
                return;
            }

            // Data must be a boxed int; any other type makes this cast throw.
            int eventId = (int)Data;
            GuildRaidRandomEventTemplate temp = RaidManager.Instance.GetGuildRaidRandomEventTemplateByEventId(eventId);
            if (temp == null)
            {
                return;
            }

            // The template must give at least one reward and two exchange costs, because indices 0
            // and 1 are read without checks.
            List<RewardInfo> rewardItems = temp.GiveReward;
            int itemId = rewardItems[0].Id;
            int rewardType = rewardItems[0].RewardType;
            int count = rewardItems[0].Count;

            buyItem.SetData((RewardConstent.RewardType)rewardType, itemId, count);

            List<RewardInfo> costItems = temp.ExchangeCost;
            int costItemId = costItems[0].Id;
            int costItemCount = costItems[0].Count;
            int costItemRewardType = costItems[0].RewardType;
            RewardData costItem = new RewardData((RewardConstent.RewardType)costItemRewardType, costItemId, costItemCount);

            // The second cost entry is the gold price, shown next to the gold buy button.
            int costGoldId = costItems[1].Id;
            int costGoldCount = costItems[1].Count;
            int costGoldRewardType = costItems[1].RewardType;
            RewardData costGold = new RewardData((RewardConstent.RewardType)costGoldRewardType, costGoldId, costGoldCount);

            if(costItem != null)
            {
                costItemLabel.text = costItem.Count + costItem.Name;
            }

            if(costGold != null)
            {
                costGoldLabel.text = costGold.Count + costGold.Name;
            }
        }

        //道具购买
        private void OnItemBuy(object sender, System.EventArgs e)
        {
            // The id sent comes from GuildModelLocator, not from the Data used in OnShow.
            int eventId = GuildModelLocator.Singleton.eventId;
            int exchangeType = 0; //0-道具，1-金币
            GuildraidCGMessage.CG_GUILD_BUY_RANDOM_EVENT(eventId, exchangeType);
        }

        private void OnGoldBuy(object sender, System.EventArgs e)
        {
            int eventId = GuildModelLocator.Singleton.eventId;
            int exchangeType = 1;
            GuildraidCGMessage.CG_GUILD_BUY_RANDOM_EVENT(eventId, exchangeType);
        }

        private void GC_GUILD_BUY_RANDOM_EVENT_SUCC(MessageObject eb)
        {
            // A null payload is ignored, and the window stays open.
            object[] objs = (object[])eb.MsgValue;
            if (objs == null)
            {
                return;
            }

            // objs[1] is the result code: 1 selects the buy-success text, and any other value
            // selects the exchange-success text. Both paths close the window.
            int result = (int)objs[1];
            if(result == 1)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "buySuccess"));
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "changeSuccess"));
            }
            Hide();
        }

        private void OnExit(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
