// Stand-in for the game server's activities: the running activity groups of the activity window, their targets
// (reached from the role's state), receiving a reached target's reward (Reward.json), exchanges, first recharge and gift codes.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Targets whose reward was received: (activity id, target id).</summary>
        public HashSet<(int, int)> ReceivedDests = new HashSet<(int, int)>();
        /// <summary>Exchanges made: (activity id, target id) to their count.</summary>
        public Dictionary<(int, int), int> Exchanges = new Dictionary<(int, int), int>();
        /// <summary>Whether the first-recharge gift was received; the gift codes used.</summary>
        public bool FirstChargePicked;
        public HashSet<string> UsedGiftCodes = new HashSet<string>();
        /// <summary>When the role last rested (unix ms).</summary>
        public long LastRest;
        /// <summary>Share targets the client reported shared (CG_CLIENT_EVENT): (activity id, target id).</summary>
        public HashSet<(int, int)> Shared = new HashSet<(int, int)>();
    }

    public partial class Session
    {
        /// <summary>A target: its condition (ConditionType: 2 player level, 24 power, 29 the growth fund bought and that many
        /// roles of the server bought it, 30 the fund bought and that level reached; 26 and 35 exchanges of Cost gold or Cost of
        /// the item CostItem for the reward, at most Req times; 100 spread points gathered; 0 a share, reached once the client
        /// reports it, CG_CLIENT_EVENT) and the count it asks, its reward row.</summary>
        record Dest(int Id, short Type, string Desc, long Req, int RewardId, int Cost = 0, int CostItem = 0);

        /// <summary>A running activity group (id 8 first recharge, 2 and 3 the open-server page's growth fund and fund welfare;
        /// other ids are common target pages), lasting a week
        /// from the role's creation and its rewards a day longer.</summary>
        record Group(int Id, int Icon, string Title, string Brief, Dest[] Dests);

        /// <summary>The server's running activities (its own configuration, as a live server keeps them).</summary>
        static readonly Group[] Groups =
        {
            new Group(8, 900019, "First recharge", "Charge any amount once to receive the first-recharge gift.", new Dest[0]),
            new Group(7, 900021, "Lucky money", "Buy the lucky money once for gold and get back up to three times as much.", new Dest[0]),
            new Group(6, 900021, "New-player gift", "Write the id of the player who invited you and receive the new-player gift.", new Dest[0]),
            new Group(5, 900021, "Spread welfare", "Gather spread points as players join with your id.", new[]
            {
                new Dest(1, 100, "Gather 100 points", 100, 2),
                new Dest(2, 100, "Gather 500 points", 500, 5),
            }),
            new Group(4, 900006, "Share", "Share the game with your friends for gold.", new[]
            {
                new Dest(1, 0, "Share the game once", 1, 2201),
            }),
            new Group(2, 900010, "Growth fund", "Buy the growth fund once and receive gold as you level up.", new[]
            {
                new Dest(1, 30, "Reach level 3", 3, 2201),
                new Dest(2, 30, "Reach level 10", 10, 2202),
                new Dest(3, 30, "Reach level 20", 20, 2203),
            }),
            new Group(3, 900010, "Fund welfare", "The more players buy the growth fund, the more its buyers receive.", new[]
            {
                new Dest(1, 29, "1 player bought the fund", 1, 2),
                new Dest(2, 29, "10 players bought the fund", 10, 5),
            }),
            new Group(13, 900021, "Exchange", "Exchange gold or items for rewards, each a few times.", new[]
            {
                new Dest(1, 26, "Gold for silver", 3, 2, 50),
                new Dest(2, 35, "Exp potions for break stones", 2, 5, 3, 30001),
            }),
            new Group(11, 900021, "Level rewards", "Reach a level to receive its reward.", new[]
            {
                new Dest(1, 2, "Reach level 2", 2, 2),
                new Dest(2, 2, "Reach level 10", 10, 5),
            }),
            new Group(12, 900006, "Power rewards", "Raise your team's power to receive its reward.", new[]
            {
                new Dest(1, 24, "Team power 100", 100, 3),
                new Dest(2, 24, "Team power 100000", 100000, 1),
            }),
        };

        long GroupEnd => role.CreateTime + 7L * 24 * 3600 * 1000;

        static bool IsExchange(Dest d) => d.Type == 26 || d.Type == 35;

        long DestGot(int group, Dest d) => IsExchange(d) ? role.Exchanges.GetValueOrDefault((group, d.Id))
            : d.Type == 2 || d.Type == 30 ? role.Level : d.Type == 24 ? state.Power(role) : d.Type == 29 ? FundBuyers : d.Type == 100 ? role.ExpandTotal
            : role.Shared.Contains((group, d.Id)) ? 1 : 0;

        /// <summary>An exchange's price: gold, or the item CostItem (as the client reads extraInfo's "p1").</summary>
        (int Type, int Id) Price(Dest d) => d.CostItem == 0 ? (RewardCurrency, 1) : (RewardItem, d.CostItem);

        /// <summary>0 running (not reached; an exchange the role can pay), 1 reached and not received, 2 received (an exchange
        /// made its most times), 3 a fund target not reached (or the fund not bought), an exchange the role cannot pay.</summary>
        short DestStatus(int group, Dest d)
        {
            if (IsExchange(d))
                return (short)(DestGot(group, d) >= d.Req ? 2 : Has(Price(d).Type, Price(d).Id) >= d.Cost ? 0 : 3);
            bool fund = d.Type == 29 || d.Type == 30;
            return (short)(role.ReceivedDests.Contains((group, d.Id)) ? 2 : (!fund || role.FundBought) && DestGot(group, d) >= d.Req ? 1 : fund ? 3 : 0);
        }

        [On(CG_ALLACTIVITY_GROUPS)]
        void AllActivityGroups(In r)
        {
            var o = new Out().Short(Groups.Length);
            foreach (var g in Groups)
                o.Int(g.Id).Int(g.Icon).Str(g.Title).Str(g.Brief).Long(GroupEnd).Long(GroupEnd + 24L * 3600 * 1000)
                    .Int(g.Dests.Count(d => DestStatus(g.Id, d) == 1)).Str("");
            Send(GC_ALLACTIVITY_GROUPS, o.Str(""));
        }

        [On(CG_ACTIVITY_GROUPS)]
        void ActivityGroup(In r) => SendGroup(r.Int());

        void SendGroup(int id)
        {
            var dests = Groups.FirstOrDefault(g => g.Id == id)?.Dests ?? new Dest[0];
            var o = new Out().Int(id).Short(dests.Length);
            foreach (var d in dests)
                o.Int(d.Id).Int(id).Short(DestStatus(id, d)).Int(d.RewardId).Short(1)
                    .Short(d.Type).Str(d.Desc).Long(d.Req).Long(DestGot(id, d)).Int(d.Cost)
                    .Str(d.CostItem == 0 ? "" : "{\"p1\":{\"" + d.CostItem + "\":\"" + d.Cost + "\"}}").Str("");
            Send(GC_ACTIVITY_GROUPS, o.Str(""));
        }

        /// <summary>A share the client reports (its share SDK's success): the share target (type 0) is reached. Refused for
        /// any other target.</summary>
        [On(CG_CLIENT_EVENT)]
        void ClientEvent(In r)
        {
            int id = r.Int(), destId = r.Int();
            var d = Groups.FirstOrDefault(g => g.Id == id)?.Dests.FirstOrDefault(x => x.Id == destId);
            if (d == null || d.Type != 0)
            {
                Refuse("No such share task.");
                return;
            }
            role.Shared.Add((id, destId));
            Send(GC_ACTIVITYL_UPDATE, new Out().Int(id).Int(destId).Int((int)DestGot(id, d)).Short(DestStatus(id, d)).Str(""));
        }

        /// <summary>Receives a reached target's reward (the choice-th of a choose-one row); refused when not reached or received.</summary>
        [On(CG_ACTIVITYL_RECEIVE)]
        void ActivityReceive(In r)
        {
            int id = r.Int(), destId = r.Int();
            short choice = r.Short();
            var d = Groups.FirstOrDefault(g => g.Id == id)?.Dests.FirstOrDefault(x => x.Id == destId);
            short status = d == null || IsExchange(d) ? (short)0 : DestStatus(id, d);
            if (status != 1)
            {
                Refuse(d == null ? "No such activity target." : status == 2 ? "This reward was already received."
                    : status == 3 && !role.FundBought ? "Buy the growth fund first." : "This target is not reached yet.");
                return;
            }
            role.ReceivedDests.Add((id, destId));
            GiveReward(d.RewardId, choice);
            Send(GC_ACTIVITYL_UPDATE, new Out().Int(id).Int(destId).Int((int)DestGot(id, d)).Short(2).Str(""));
        }

        /// <summary>Makes an exchange: its price taken, its reward (the index-th of a choose-one row) given; the update carries
        /// the count made and status 1 (the page shows the prize; the button comes back when the page is next loaded) or 2 at
        /// its most. Refused past its most or when the role cannot pay.</summary>
        [On(CG_ACTIVITYL_EXCHANGE)]
        void ActivityExchange(In r)
        {
            int id = r.Int(), destId = r.Int();
            short choice = r.Short();
            var d = Groups.FirstOrDefault(g => g.Id == id)?.Dests.FirstOrDefault(x => x.Id == destId && IsExchange(x));
            string error = d == null ? "No such exchange." : DestGot(id, d) >= d.Req ? "This exchange is used up."
                : !Take(Price(d).Type, Price(d).Id, d.Cost) ? (d.CostItem == 0 ? "Not enough gold." : "Not enough items to exchange.") : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.Exchanges[(id, destId)] = (int)DestGot(id, d) + 1;
            GiveReward(d.RewardId, choice);
            Send(GC_ACTIVITYL_UPDATE, new Out().Int(id).Int(destId).Int((int)DestGot(id, d)).Short((short)(DestGot(id, d) >= d.Req ? 2 : 1)).Str(""));
        }

        /// <summary>First recharge: 1 nothing charged (total charged, property 427, is 0), 2 charged, 3 gift received.</summary>
        int FirstChargeState => role.FirstChargePicked ? 3 : Prop(427) > 0 ? 2 : 1;

        [On(CG_FIRST_CHARGE)]
        void FirstCharge(In r) => Send(GC_FIRST_CHARGE_PANEL, new Out().Int(FirstChargeState).Str(""));

        /// <summary>The first-recharge gift (Engage.json FirstChargePrizeTemplate's RewardId); refused while nothing was charged or once received.</summary>
        [On(CG_FIRST_CHARGE_PRIZE)]
        void FirstChargePrize(In r)
        {
            int s = FirstChargeState;
            if (s != 2)
            {
                Refuse(s == 1 ? "Recharge first to receive the first-recharge gift." : "The first-recharge gift was already received.");
                return;
            }
            role.FirstChargePicked = true;
            GiveReward(state.Table("Engage").GetProperty("FirstChargePrizeTemplate").GetProperty("RewardId").GetInt32());
            Send(GC_FIRST_CHARGE_PANEL, new Out().Int(FirstChargeState).Str(""));
        }

        /// <summary>The server's gift codes (its own configuration) and the Reward.json row each gives.</summary>
        static readonly Dictionary<string, int> GiftCodes = new Dictionary<string, int> { ["WELCOME"] = 5 };

        /// <summary>A gift code's reward, once a role; an unknown or used code is refused.</summary>
        [On(CG_GIFT_CODE)]
        void GiftCode(In r)
        {
            string code = r.Str().Trim().ToUpperInvariant();
            if (!GiftCodes.TryGetValue(code, out int rewardId) || !role.UsedGiftCodes.Add(code))
            {
                Refuse(GiftCodes.ContainsKey(code) ? "This gift code was already used." : "Unknown gift code.");
                return;
            }
            GiveReward(rewardId);
        }

        /// <summary>Today's rest windows (UTC): 12:00-14:00 and 18:00-20:00, as unix ms begin/end pairs.</summary>
        static long[] RestTimes()
        {
            var day = new DateTimeOffset(DateTime.UtcNow.Date);
            return new[] { 12, 14, 18, 20 }.Select(h => day.AddHours(h).ToUnixTimeMilliseconds()).ToArray();
        }

        [On(CG_REQ_REST_ACTIVITY_INFO)]
        void RestInfo(In r)
        {
            var o = new Out().Long(role.LastRest).Short(4);
            foreach (long t in RestTimes()) o.Long(t);
            Send(GC_REQ_REST_ACTIVITY_INFO, o.Str(""));
        }

        /// <summary>Rests once in an open window for Engage.json RestActivityTmpl's RewardId; refused outside the windows
        /// or when rested in this one.</summary>
        [On(CG_REST)]
        void Rest(In r)
        {
            var t = RestTimes();
            long begin = Now >= t[0] && Now <= t[1] ? t[0] : Now >= t[2] && Now <= t[3] ? t[2] : 0;
            if (begin == 0 || role.LastRest >= begin)
            {
                Refuse(begin == 0 ? "Resting opens at 12:00 and 18:00." : "You have rested in this window.");
                return;
            }
            role.LastRest = Now;
            GiveReward(state.Table("Engage").GetProperty("RestActivityTmpl").GetProperty("RewardId").GetInt32());
            Send(GC_REST, new Out().Long(role.LastRest).Bool(false).Str(""));
        }
    }
}
