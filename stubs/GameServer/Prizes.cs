// Stand-in for the game server's prize box: prizes other modules give a role (ranking rewards, compensation),
// kept until the player receives them; and the prizes an operator posts to every role.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public class Prize
    {
        public long Id, Time;
        public int Type;
        public string Title, Desc;
        /// <summary>Rewards as (reward type, id, count), as Give takes them.</summary>
        public List<(int Type, int Id, int Count)> Rewards = new List<(int, int, int)>();
    }

    public partial class Role
    {
        public List<Prize> Prizes = new List<Prize>();
        /// <summary>How many of the posted prizes this role's box has been given.</summary>
        public int PostedPrizesGiven;
    }

    public partial class State
    {
        /// <summary>The prizes posted to every role (title, text, a Reward.json row): on a server started with
        /// GAMESERVER_PRIZES="title|text|rewardId;title|text|rewardId" (none without it).</summary>
        public readonly List<(string Title, string Text, int RewardId)> PostedPrizes = (Environment.GetEnvironmentVariable("GAMESERVER_PRIZES") ?? "")
            .Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('|')).Select(p => (p[0], p[1], int.Parse(p[2]))).ToList();
    }

    public partial class Session
    {
        Out PrizeRecord(Out o, Prize p)
        {
            o.Long(p.Id).Int(p.Type).Str(p.Title).Str(p.Desc).Long(p.Time).Short(p.Rewards.Count);
            foreach (var (type, id, count) in p.Rewards) o.Int(type).Int(id).Int(count).Str("");
            return o.Str("");
        }

        /// <summary>Puts a prize into the role's prize box and tells the client (GC_ADD_PRIZE); any module's
        /// answer may call it, e.g. AddPrize(2, "Arena", "Rank 3 reward", (99, 1, 50)).</summary>
        public Prize AddPrize(int type, string title, string desc, params (int Type, int Id, int Count)[] rewards)
        {
            var p = new Prize { Id = state.NewId(), Type = type, Title = title, Desc = desc, Time = Now, Rewards = rewards.ToList() };
            role.Prizes.Add(p);
            Send(GC_ADD_PRIZE, PrizeRecord(new Out(), p).Str(""));
            return p;
        }

        /// <summary>The prize box; a prize posted since the role last looked is put in it first, once a role.</summary>
        [On(CG_PRIZES)]
        void Prizes(In r)
        {
            for (; role.PostedPrizesGiven < state.PostedPrizes.Count; role.PostedPrizesGiven++)
            {
                var (title, text, rewardId) = state.PostedPrizes[role.PostedPrizesGiven];
                var rewards = state.Row("Reward", "RewardTmpls", rewardId)?.GetProperty("Rewards").EnumerateArray()
                    .Select(x => (x.GetProperty("RewardType").GetInt32(), x.GetProperty("Id").GetInt32(), x.GetProperty("Count").GetInt32()));
                role.Prizes.Add(new Prize { Id = state.NewId(), Title = title, Desc = text, Time = Now, Rewards = rewards?.ToList() ?? new List<(int, int, int)>() });
            }
            var o = new Out().Short(role.Prizes.Count);
            foreach (var p in role.Prizes) PrizeRecord(o, p);
            Send(GC_PRIZES, o.Str(""));
        }

        /// <summary>Receives a prize: its rewards given, the prize removed; refused when it is not in the box.</summary>
        [On(CG_RECIEVE_PRIZE)]
        void ReceivePrize(In r)
        {
            long id = r.Long();
            var p = role.Prizes.FirstOrDefault(x => x.Id == id);
            if (p == null)
            {
                Refuse("This prize was already received.");
                return;
            }
            role.Prizes.Remove(p);
            foreach (var (type, rid, count) in p.Rewards) Give(type, rid, count);
            Send(GC_RECIEVE_PRIZE_SUCC, new Out().Long(id).Str(""));
        }
    }
}
