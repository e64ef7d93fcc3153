// Stand-in for the game server's seven-day carnival: its days from the role's creation, each day's targets
// (reached from the role's state), receiving a reached target's reward (Reward.json) and each day's half-price goods
// (shop 7, a stock shared by the server).
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Carnival targets whose reward was received.</summary>
        public HashSet<int> ReceivedCarnivals = new HashSet<int>();
    }

    public partial class Session
    {
        /// <summary>A carnival target of a day: its kind (CarnivalManager.SevenType), condition (ConditionType: 1 login,
        /// 2 player level, 24 power) and the count it asks, its reward row. Its id is the day times 100 plus its number.</summary>
        record Carnival(int Id, byte Kind, short Type, string Desc, long Req, int RewardId);

        /// <summary>The carnival's targets by day (the server's own configuration).</summary>
        static readonly Carnival[][] CarnivalDays =
        {
            new[] { new Carnival(101, 0, 1, "Log in on day 1", 1, 2), new Carnival(102, 14, 2, "Reach level 3", 3, 5), new Carnival(103, 13, 24, "Team power 1000", 1000, 3) },
            new[] { new Carnival(201, 0, 1, "Log in on day 2", 1, 2), new Carnival(202, 14, 2, "Reach level 5", 5, 5), new Carnival(203, 13, 24, "Team power 5000", 5000, 3) },
            new[] { new Carnival(301, 0, 1, "Log in on day 3", 1, 5), new Carnival(302, 14, 2, "Reach level 8", 8, 1) },
            new[] { new Carnival(401, 0, 1, "Log in on day 4", 1, 2), new Carnival(402, 13, 24, "Team power 10000", 10000, 1) },
            new[] { new Carnival(501, 0, 1, "Log in on day 5", 1, 5), new Carnival(502, 14, 2, "Reach level 12", 12, 1) },
            new[] { new Carnival(601, 0, 1, "Log in on day 6", 1, 2), new Carnival(602, 13, 24, "Team power 20000", 20000, 1) },
            new[] { new Carnival(701, 0, 1, "Log in on day 7", 1, 5), new Carnival(702, 14, 2, "Reach level 15", 15, 1) },
        };

        const long DayMs = 24L * 3600 * 1000;

        /// <summary>The carnival's first day: the day the role was made, or on a run's server started with GAMESERVER_CARNIVAL_DAY=n
        /// put back so that today is its day n.</summary>
        DateTime CarnivalStart => DateTimeOffset.FromUnixTimeMilliseconds(role.CreateTime).UtcDateTime.Date
            .AddDays(1 - (int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_CARNIVAL_DAY"), out int d) ? d : 1));

        /// <summary>The carnival's day today (1 on its first day).</summary>
        int CarnivalToday => (int)((DateTime.UtcNow.Date - CarnivalStart).TotalDays) + 1;

        /// <summary>How many of a half-price goods the server has left: its row's server most less those bought by every role.</summary>
        int HalfPriceLeft(Goods g) => g.ServerMost - state.HalfPriceSold.GetValueOrDefault(g.Id);

        /// <summary>A half-price goods' extraInfo, as ContentHalfPrice reads it: its carnival day (GD), how many the server
        /// may buy (MB) and how many are left (LK).</summary>
        string HalfPriceExtra(Goods g) => "{\"GD\":" + g.Day + ",\"MB\":" + g.ServerMost + ",\"LK\":" + HalfPriceLeft(g) + "}";

        long CarnivalGot(int day, Carnival c) => c.Type == 1 ? (day <= CarnivalToday ? 1 : 0) : c.Type == 2 ? role.Level : c.Type == 24 ? state.Power(role) : 0;

        short CarnivalStatus(int day, Carnival c) => (short)(role.ReceivedCarnivals.Contains(c.Id) ? 2 : CarnivalGot(day, c) >= c.Req ? 1 : 0);

        [On(CG_ALL_GROUP_CARNIVALS)]
        void AllGroupCarnivals(In r)
        {
            long start = new DateTimeOffset(CarnivalStart).ToUnixTimeMilliseconds();
            var o = new Out().Short(1).Int(1).Str("Seven-day carnival").Long(start).Long(start + 7 * DayMs).Long(start + 8 * DayMs).Short(CarnivalDays.Length);
            for (int day = 1; day <= CarnivalDays.Length; day++)
                o.Int(day).Str("Day " + day).Bool(day <= CarnivalToday).Int(day <= CarnivalToday ? CarnivalDays[day - 1].Count(c => CarnivalStatus(day, c) == 1) : 0).Str("");
            Send(GC_CARNIVAL_GROUP, o.Str("").Str(""));
        }

        /// <summary>A day's targets; refused for a day not open yet.</summary>
        [On(CG_SUB_GROUP_CARNIVALS)]
        void SubGroupCarnivals(In r)
        {
            int day = r.Int();
            if (day < 1 || day > CarnivalDays.Length || day > CarnivalToday)
            {
                Refuse("This carnival day is not open yet.");
                return;
            }
            var o = new Out().Int(day).Short(CarnivalDays[day - 1].Length);
            foreach (var c in CarnivalDays[day - 1])
                o.Int(c.Id).Byte(c.Kind).Short(CarnivalStatus(day, c)).Int(c.RewardId).Short(1)
                    .Short(c.Type).Str(c.Desc).Long(c.Req).Long(CarnivalGot(day, c)).Int(0).Str("").Str("");
            Send(GC_SUB_GROUP_CARNIVALS, o.Str(""));
        }

        /// <summary>Receives a reached target of an open day (the choice-th of a choose-one row); refused when not reached or received.</summary>
        [On(CG_CARNIVAL_RECEIVE)]
        void CarnivalReceive(In r)
        {
            int id = r.Int();
            short choice = r.Short();
            int day = id / 100;
            var c = day >= 1 && day <= CarnivalDays.Length && day <= CarnivalToday ? CarnivalDays[day - 1].FirstOrDefault(x => x.Id == id) : null;
            short status = c == null ? (short)0 : CarnivalStatus(day, c);
            if (status != 1)
            {
                Refuse(c == null ? "No such carnival target." : status == 2 ? "This reward was already received." : "This target is not reached yet.");
                return;
            }
            role.ReceivedCarnivals.Add(id);
            GiveReward(c.RewardId, choice);
            Send(GC_CARNIVAL_UPDATE, new Out().Int(id).Int((int)CarnivalGot(day, c)).Short(2).Str(""));
        }
    }
}
