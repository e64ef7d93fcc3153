// Stand-in for the game server's consume activities: the activity list (wishing tree, treasure hole, lucky
// wheel), their point rankings and the rank rewards mailed at their end, and the lucky wheel's draws with the
// LuckyWheel.json bonuses.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Points per consume activity type (1 wishing tree, 2 treasure hole, 3 lucky wheel).</summary>
        public Dictionary<int, int> ActivityPoints = new Dictionary<int, int>();
        /// <summary>Gold spent per consume activity type (its second ranking).</summary>
        public Dictionary<int, int> ActivitySpent = new Dictionary<int, int>();
        /// <summary>Free draws left per wheel type (1 normal, 2 deluxe).</summary>
        public Dictionary<int, int> WheelFree = new Dictionary<int, int> { [1] = 1, [2] = 0 };
    }

    public partial class State
    {
        /// <summary>The consume activities (no client table holds them): type, title, brief, open level, state
        /// (0 closed, 1 open, 2 rewards).</summary>
        public readonly List<(int Type, string Title, string Brief, int OpenLevel, int State)> ConsumeActivities = new List<(int, string, string, int, int)>
        {
            (1, "Wishing Tree", "Pick fruit, win points", 1, 1),
            (2, "Treasure Hole", "Roll the dice, move and dig", 30, 1),
            (3, "Lucky Wheel", "Spin the wheel, share the pool", 1, 1),
            (4, "Score War", "Fight lords for score and honour", 1, 1),
        };
        /// <summary>When the open activities' running phase ends and their rewards phase (state 2) begins (ms): three days
        /// after the server starts, or GAMESERVER_CONSUME_SECONDS seconds after.</summary>
        public long ConsumeActivityEnd = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            + (long.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_CONSUME_SECONDS"), out long s) ? s : 3 * 24 * 3600L) * 1000;
        /// <summary>The rank rewards of the consume activities that have ended are given.</summary>
        public bool ConsumeActivitiesPaid;
        /// <summary>The bonus pool of each wheel type, shared by every role.</summary>
        public readonly Dictionary<int, int> WheelPool = new Dictionary<int, int> { [1] = 1000, [2] = 5000 };
        // What no table holds, by wheel type: one draw's gold, ten draws' gold, the pool's gain and the points a draw.
        public static readonly Dictionary<int, (int One, int Ten, int PoolAdd, int Points)> WheelCosts = new Dictionary<int, (int, int, int, int)>
        {
            [1] = (20, 180, 10, 10),
            [2] = (100, 900, 50, 50),
        };

        /// <summary>The roles with points (or, by spent, gold spent) in an activity, best first.</summary>
        public List<Role> ActivityRanking(int type, bool spent = false) => Accounts.Values.SelectMany(a => a.Roles)
            .Where(r => (spent ? r.ActivitySpent : r.ActivityPoints).GetValueOrDefault(type) > 0)
            .OrderByDescending(r => (spent ? r.ActivitySpent : r.ActivityPoints)[type]).ThenBy(r => r.Uuid).ToList();

        /// <summary>A role's place (from 1) in an activity's ranking; -1 when it has no points.</summary>
        public int ActivityRank(Role role, int type, bool spent = false) => ActivityRanking(type, spent).IndexOf(role) is int i && i >= 0 ? i + 1 : -1;
    }

    public partial class Session
    {
        const int ActivityWheel = 3;

        /// <summary>The activity list, also sent when the game is entered (the home's activity button shows from it).</summary>
        [On(CG_CONSUME_ACTIVITY)]
        void ConsumeActivity(In r) => SendConsumeActivities();

        void SendConsumeActivities()
        {
            ScoreWarEnd();
            ConsumeActivitiesEnd();
            var o = new Out().Short(state.ConsumeActivities.Count);
            foreach (var a in state.ConsumeActivities) o.Int(a.Type).Str(a.Title).Str(a.Brief).Int(a.OpenLevel).Int(ActivityState(a.Type)).Str("");
            Send(GC_CONSUME_ACTIVITY, o.Str(""));
        }

        /// <summary>An activity's state: an open one is in its rewards phase (2) once its running phase has ended.</summary>
        int ActivityState(int type) => state.ConsumeActivities.FirstOrDefault(a => a.Type == type).State is int st && st == 1 && Now >= state.ConsumeActivityEnd ? 2 : st;

        /// <summary>At the activities' end (their rewards phase), once, as the score war's end: each role ranked in the wishing
        /// tree, treasure hole or lucky wheel gets by mail the reward of its place's ConsumeRankBounsTmpls row, by points
        /// (rank type 1) and by gold spent (2), the rows their ranking windows list.</summary>
        void ConsumeActivitiesEnd()
        {
            if (state.ConsumeActivitiesPaid || Now < state.ConsumeActivityEnd) return;
            state.ConsumeActivitiesPaid = true;
            foreach (var a in state.ConsumeActivities.Where(a => a.Type != ScoreWarType && ActivityState(a.Type) == 2))
                foreach (int rankType in new[] { 1, 2 })
                {
                    var ranked = state.ActivityRanking(a.Type, rankType == 2);
                    for (int rank = 1; rank <= ranked.Count; rank++)
                    {
                        var tier = state.Rows("Activity", "ConsumeRankBounsTmpls").Select(t => t.Row).FirstOrDefault(t => I(t, "ActivityType") == a.Type
                            && I(t, "RankType") == rankType && I(t, "MinRank") <= rank && rank <= I(t, "MaxRank"));
                        if (tier.ValueKind == System.Text.Json.JsonValueKind.Object)
                            state.SendMail(ranked[rank - 1], 3, a.Title + " rewards", a.Title,
                                $"The {a.Title} is over. You placed {rank} by {(rankType == 1 ? "points" : "gold spent")}.", I(tier, "RewardId"));
                    }
                }
        }

        /// <summary>An activity's ranking (the top ten) with each role's points.</summary>
        [On(CG_CONSUME_ACTIVITY_REWARD_RANK)]
        void ConsumeActivityRewardRank(In r)
        {
            int type = r.Int();
            Send(GC_CONSUME_ACTIVITY_REWARD_RANK, PointRankRows(new Out().Int(type), type).Str(""));
        }

        /// <summary>An activity's top ten by points, as the rank rows (ConsumeActivityRankInfoData) are read.</summary>
        Out PointRankRows(Out o, int type)
        {
            var top = state.ActivityRanking(type).Take(10).ToList();
            o.Short(top.Count);
            for (int i = 0; i < top.Count; i++)
            {
                o.Int(i + 1).Str(top[i].Name).Int(top[i].Level).Int(top[i].ActivityPoints[type]).Int(top[i].TemplateId).Int(top[i].TemplateId).Short(0).Str("");
            }
            return o;
        }

        /// <summary>An activity's ranking window (top ten, best first, and the role's place): by points (rankType 1) or by gold
        /// spent (2); the score war's by score, with each role's team power, server and wins as its rows show them.</summary>
        [On(CG_CONSUME_ACTIVITY_RANK)]
        void ConsumeActivityRank(In r)
        {
            int type = r.Int(), rankType = r.Int();
            bool war = type == ScoreWarType, spent = rankType == 2;
            var ranked = war ? state.ScoreWarRanking() : state.ActivityRanking(type, spent);
            int mine = ranked.IndexOf(role);
            var top = ranked.Take(10).ToList();
            var o = new Out().Int(type).Int(mine < 0 ? -1 : mine + 1).Short(top.Count);
            for (int i = 0; i < top.Count; i++)
            {
                var x = top[i];
                o.Int(i + 1).Str(x.Name).Int(x.Level).Int(war ? x.ScoreWar.Score : (spent ? x.ActivitySpent : x.ActivityPoints)[type])
                    .Int(x.TemplateId).Int(x.TemplateId);
                if (war) o.Short(1).Int(LineUp(x, true).Sum(f => f.Power)).Str("{\"serverId\":" + ServerId.Value + ",\"winTimes\":" + x.ScoreWar.Wins + "}");
                else o.Short(0).Str("");
            }
            Send(GC_CONSUME_ACTIVITY_RANK, o.Str(""));
        }

        /// <summary>Pays gold in a consume activity and counts it to the role's spending there; false (nothing taken) when short.</summary>
        bool PayInActivity(int type, int gold)
        {
            if (!Pay(1, gold)) return false;
            role.ActivitySpent[type] = role.ActivitySpent.GetValueOrDefault(type) + gold;
            return true;
        }

        /// <summary>The wheel's points, rank, time left, state, pools, free draws, costs and pool gains (normal, then deluxe).</summary>
        [On(CG_LUCKY_WHEEL_INFO)]
        void LuckyWheelInfo(In r)
        {
            var c = State.WheelCosts;
            Send(GC_LUCKY_WHEEL_INFO, new Out().Int(role.ActivityPoints.GetValueOrDefault(ActivityWheel)).Int(state.ActivityRank(role, ActivityWheel))
                .Long(Math.Max(0, state.ConsumeActivityEnd - Now)).Int(ActivityState(ActivityWheel))
                .Int(state.WheelPool[1]).Int(state.WheelPool[2]).Int(role.WheelFree[1]).Int(role.WheelFree[2])
                .Int(c[1].One).Int(c[2].One).Int(c[1].Ten).Int(c[2].Ten).Int(c[1].PoolAdd).Int(c[2].PoolAdd).Str(""));
        }

        /// <summary>One or ten draws on a wheel: free draws first (all ten must be free), else the gold taken; each draw
        /// lands on a bonus of the wheel's LuckyWheel.json rows at random, gives its reward (a pool tile gives half the
        /// pool in gold) and adds to the pool and the role's points.</summary>
        [On(CG_LUCKY_WHEEL_DRAW)]
        void LuckyWheelDraw(In r)
        {
            int type = r.Int(), times = r.Int();
            var bonuses = state.Table("LuckyWheel").GetProperty("LuckyWheelBonusConfig").EnumerateObject().Select(p => p.Value)
                .Where(b => b.GetProperty("WheelType").GetInt32() == type).ToList();
            if (ActivityState(ActivityWheel) != 1 || bonuses.Count == 0 || (times != 1 && times != 10))
            {
                Refuse("The lucky wheel is not open.");
                return;
            }
            var cost = State.WheelCosts[type];
            if (role.WheelFree[type] >= times) role.WheelFree[type] -= times;
            else if (!PayInActivity(ActivityWheel, times == 1 ? cost.One : cost.Ten))
            {
                Refuse("Not enough gold.");
                return;
            }
            var rnd = new Random();
            var ids = new List<int>();
            int gold = 0;
            for (int i = 0; i < times; i++)
            {
                var b = bonuses[rnd.Next(bonuses.Count)];
                ids.Add(b.GetProperty("BonusId").GetInt32());
                state.WheelPool[type] += cost.PoolAdd;
                if (b.GetProperty("BonusType").GetInt32() == 2)
                {
                    int won = state.WheelPool[type] / 2;
                    state.WheelPool[type] -= won;
                    gold += won;
                }
                else GiveReward(b.GetProperty("RewardId").GetInt32());
            }
            Give(RewardCurrency, 1, gold);
            role.ActivityPoints[ActivityWheel] = role.ActivityPoints.GetValueOrDefault(ActivityWheel) + times * cost.Points;
            var o = new Out().Byte(1).Int(type).Short(ids.Count);
            foreach (int id in ids) o.Int(id);
            Send(GC_LUCKY_WHEEL_DRAW, o.Int(gold).Int(0).Str(""));
        }
    }
}
