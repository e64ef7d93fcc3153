// Stand-in for the game server's special activity pages of the activity window (CG_SPECIAL_ACTIVITYINFO): lucky money
// (bought once for gold, giving back a random amount of gold up to its most), the new-player gift (given once
// after the player wrote the id of the role that invited it) and the open-server page's growth fund (bought once
// for gold at a VIP level; its targets are activity groups 2 and 3), the spread page (the role's id, the roles that wrote it
// as their inviter, score targets of group 5) and the spread points to collect (CG_EXPANDPOINTS_INFO, CG_GET_EXPANDPOINTS), which
// a role writing another's id as its inviter brings that one.
using System;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Whether the lucky money was bought; the role whose id was written as the inviter (0 none);
        /// whether the new-player gift was received.</summary>
        public bool LuckyMoneyBought;
        public long Inviter;
        public bool NewGiftPicked;
        /// <summary>Whether the growth fund was bought.</summary>
        public bool FundBought;
        /// <summary>Spread points waiting to be collected (InvitePoints for each role that wrote this one's id), and all collected so far.</summary>
        public int ExpandPending, ExpandTotal;
    }

    public partial class Session
    {
        /// <summary>The server's lucky money (its own configuration): the gold it costs and the most gold it gives back.</summary>
        const int LuckyMoneyCost = 100, LuckyMoneyMost = 300;

        /// <summary>The Reward.json row of the new-player gift (the server's own configuration).</summary>
        const int NewGiftReward = 6;

        /// <summary>The server's growth fund (its own configuration): its cost in gold and the VIP level it needs.</summary>
        const int FundCost = 1000, FundVip = 2;

        /// <summary>The spread points a role brings the inviter whose id it writes (the server's own configuration).</summary>
        const int InvitePoints = 100;

        /// <summary>The role property of the spread points (CHARACTER_EXPAND_POINTS).</summary>
        const int PropExpandPoints = 450;

        /// <summary>The roles of the server that bought the growth fund.</summary>
        int FundBuyers => state.Accounts.Values.SelectMany(a => a.Roles).Count(x => x.FundBought);

        /// <summary>The gold the fund's targets (group 2) give back in all, from their Reward.json rows.</summary>
        int FundGold => Groups.First(g => g.Id == 2).Dests.Sum(d => state.Row("Reward", "RewardTmpls", d.RewardId).Value.GetProperty("Rewards")
            .EnumerateArray().Where(x => x.GetProperty("RewardType").GetInt32() == RewardCurrency && x.GetProperty("Id").GetInt32() == 1)
            .Sum(x => x.GetProperty("Count").GetInt32()));

        /// <summary>A special page's state: 7 lucky money (GC_LUCKY_MONEY), 6 the new-player gift's reward row (GC_NEW_GIFT),
        /// 2 and 3 the growth fund (GC_FUND_INFO).</summary>
        [On(CG_SPECIAL_ACTIVITYINFO)]
        void SpecialActivityInfo(In r)
        {
            int id = r.Int();
            if (id == 7) SendLuckyMoney();
            else if (id == 6) Send(GC_NEW_GIFT, new Out().Int(NewGiftReward).Str(""));
            else if (id == 2 || id == 3) SendFund();
            else if (id == 5)
                Send(GC_EXPAND_INFO, new Out().Int(state.Accounts.Values.SelectMany(a => a.Roles).Count(x => x.Inviter == role.Uuid))
                    .Str(role.Uuid.ToString()).Str(""));
            else Refuse("This activity is not running.");
        }

        void SendLuckyMoney() =>
            Send(GC_LUCKY_MONEY, new Out().Int(LuckyMoneyCost).Int(LuckyMoneyMost).Long(GroupEnd).Int(role.LuckyMoneyBought ? 0 : 1).Str(""));

        /// <summary>Buys the lucky money: its cost in gold taken, a random amount from the cost to the most given back as gold;
        /// refused once bought, after the activity's end, or when the gold is short.</summary>
        [On(CG_BUY_LUCKY_MONEY)]
        void BuyLuckyMoney(In r)
        {
            string error = role.LuckyMoneyBought ? "You have bought the lucky money." : Now > GroupEnd ? "This activity has ended."
                : !Pay(1, LuckyMoneyCost) ? "Not enough gold." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.LuckyMoneyBought = true;
            Give(RewardCurrency, 1, new Random().Next(LuckyMoneyCost, LuckyMoneyMost + 1));
            SendLuckyMoney();
        }

        /// <summary>The fund as the page reads it: the server's buyers, 1 when this role bought it, its cost, the gold it gives back, its VIP level.</summary>
        void SendFund() =>
            Send(GC_FUND_INFO, new Out().Int(FundBuyers).Int(role.FundBought ? 1 : 0).Int(FundCost).Int(FundGold).Int(FundVip).Str(""));

        /// <summary>Buys the growth fund: its cost in gold taken, its targets then open as the role levels; refused once bought,
        /// after the activity's end, below its VIP level or when the gold is short.</summary>
        [On(CG_BUY_FUND)]
        void BuyFund(In r)
        {
            string error = role.FundBought ? "You have bought the growth fund." : Now > GroupEnd ? "This activity has ended."
                : Prop(PropVip) < FundVip ? "The growth fund needs VIP " + FundVip + "." : !Pay(1, FundCost) ? "Not enough gold." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.FundBought = true;
            SendFund();
            SendGroup(2);
        }

        [On(CG_EXPANDPOINTS_INFO)]
        void ExpandPointsInfo(In r) => Send(GC_EXPANDPOINTS_INFO, new Out().Int(role.ExpandPending).Int(role.ExpandTotal).Str(""));

        /// <summary>Collects the waiting spread points into the role's points (property 450, the spread page's score) and sends
        /// the spread targets they move; refused when none wait.</summary>
        [On(CG_GET_EXPANDPOINTS)]
        void GetExpandPoints(In r)
        {
            if (role.ExpandPending <= 0)
            {
                Refuse("No spread points to collect.");
                return;
            }
            role.Props[PropExpandPoints] = Prop(PropExpandPoints) + role.ExpandPending;
            role.ExpandTotal += role.ExpandPending;
            role.ExpandPending = 0;
            SendProps(PropExpandPoints);
            ExpandPointsInfo(r);
            SendGroup(5);
        }

        /// <summary>The new-player gift: 2 the inviter's id is still to be written, 0 it can be received, 1 received.</summary>
        byte NewGiftState => (byte)(role.NewGiftPicked ? 1 : role.Inviter == 0 ? 2 : 0);

        [On(CG_NEWGIFT_INFO)]
        void NewGiftInfo(In r) => Send(GC_NEWGIFT_INFO, new Out().Byte(NewGiftState).Str(""));

        /// <summary>Writes the inviter: another role's id (its uuid, the id its spread page shows), which brings the inviter
        /// InvitePoints spread points to collect; refused when unknown, the role's own, or already written.</summary>
        [On(CG_EXCHANGE_NEWGIFT)]
        void ExchangeNewGift(In r)
        {
            string text = r.Str().Trim();
            var inviter = long.TryParse(text, out long id) ? state.Accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(x => x.Uuid == id) : null;
            string error = role.Inviter != 0 ? "You have already written your inviter." : inviter == null ? "No player has this id."
                : inviter == role ? "Write the id of the player who invited you, not your own." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.Inviter = inviter.Uuid;
            inviter.ExpandPending += InvitePoints;
            Send(GC_NEWGIFT_INFO, new Out().Byte(NewGiftState).Str(""));
        }

        /// <summary>Gives the new-player gift once, after the inviter was written.</summary>
        [On(CG_GET_NEWGIFT)]
        void GetNewGift(In r)
        {
            if (NewGiftState != 0)
            {
                Refuse(NewGiftState == 1 ? "The new-player gift was already received." : "Write your inviter's id first.");
                return;
            }
            role.NewGiftPicked = true;
            GiveReward(NewGiftReward);
            Send(GC_NEWGIFT_INFO, new Out().Byte(NewGiftState).Str(""));
        }
    }
}
