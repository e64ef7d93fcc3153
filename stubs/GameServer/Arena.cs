// Stand-in for the game server's arena: a ladder of the roles that opened the arena window, their opponents,
// the five fights in a row against a lower-ranked role, and the ranking with its reward tiers.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The arena ladder: a role's rank is its place here (1 = top); a role joins at the bottom when it
        /// first opens the arena.</summary>
        public readonly List<Role> ArenaLadder = new List<Role>();

        public int ArenaRank(Role role)
        {
            if (!ArenaLadder.Contains(role)) ArenaLadder.Add(role);
            return ArenaLadder.IndexOf(role) + 1;
        }

        /// <summary>The daily rank reward (a RewardTmpls row) of each tier: first place, the top three, the rest.</summary>
        public static int ArenaRewardId(int rank) => rank == 1 ? 1 : rank <= 3 ? 2 : 5;

        /// <summary>The best rank of the next better tier (0 once on top), with its reward.</summary>
        /// <summary>The rewards (type, id, count) of a RewardTmpls row.</summary>
        public List<(int Type, int Id, int Count)> Rewards(int id) => rewardTmpls.GetProperty(id.ToString()).GetProperty("Rewards").EnumerateArray()
            .Select(x => (x.GetProperty("RewardType").GetInt32(), x.GetProperty("Id").GetInt32(), x.GetProperty("Count").GetInt32())).ToList();

        readonly System.Text.Json.JsonElement rewardTmpls = Templates("Reward").GetProperty("RewardTmpls");

        /// <summary>A template file of the client's tables, read once.</summary>
        static System.Text.Json.JsonElement Templates(string name) => System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(
            System.IO.Path.Combine(Program.ResourcesDir, "Data", "Templates", name + ".json"))).RootElement;

        public static int ArenaTargetRank(int rank) => rank > 3 ? 3 : rank > 1 ? 1 : 0;
    }

    public partial class Session
    {
        // A fight costs the endurance the client shows (ArenaModelLocator.AranaNeedCost); a win or a loss pays
        // these honour (439), silver and exp amounts.
        const int ArenaCost = 2, ArenaWinHonour = 20, ArenaLoseHonour = 5, ArenaWinSilver = 1000, ArenaLoseSilver = 300, ArenaExp = 10;

        /// <summary>Sends the numbers of the role's properties named, as GC_PROPERTY_CHANGED_NUMBER.</summary>
        void ChangedProps(params int[] ids)
        {
            var o = new Out().Short(1).Long(role.Uuid).Short(ids.Length);
            foreach (int id in ids) o.Int(id).Int(role.Props.TryGetValue(id, out int v) ? v : 0).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        /// <summary>Currency rewards (RewardType 99, RewardConstent.CurrencyRewardType) and the role property each fills.</summary>
        static readonly Dictionary<int, int> CurrencyProps = new Dictionary<int, int> { [1] = 409, [2] = 410, [3] = 412, [4] = 404, [5] = 414, [10] = 439, [11] = 440, [12] = 441, [14] = 406 };

        void GiveCurrency(int currency, int count)
        {
            int prop = CurrencyProps[currency];
            role.Props[prop] = role.Props.GetValueOrDefault(prop) + count;
            ChangedProps(prop);
        }

        void Fighter(Out o, Role x) => o.Long(x.Uuid).Int(state.ArenaRank(x)).Str(x.Name).Int(x.TemplateId).Int(state.Power(x)).Str("");

        /// <summary>The role's rank and reward, then the ranks next to it (above the top ten) and the top ten.</summary>
        [On(CG_ARENA)]
        void Arena(In r)
        {
            int rank = state.ArenaRank(role);
            var ladder = state.ArenaLadder;
            var near = ladder.Skip(Math.Max(10, rank - 9)).Take(rank + 3 - Math.Max(10, rank - 9)).ToList();
            var top = ladder.Take(10).ToList();
            var o = new Out().Int(rank).Int(State.ArenaRewardId(rank)).Short(near.Count);
            foreach (var x in near) Fighter(o, x);
            o.Short(top.Count);
            foreach (var x in top) Fighter(o, x);
            Send(GC_ARENA, o.Str(""));
        }

        /// <summary>One of the five fights against a lower-ranked role: the stronger team wins (result 0), the
        /// endurance is taken and exp, silver and honour given; a win also drops a tenth of the currency
        /// reward of the opponent's tier.</summary>
        [On(CG_ARENA_CLEAR)]
        void ArenaClear(In r)
        {
            var foe = state.FindRole(r.Long());
            string error = foe == null || !state.ArenaLadder.Contains(foe) ? "No such opponent." :
                state.ArenaRank(foe) <= state.ArenaRank(role) ? "Only a lower-ranked role can be fought five times." :
                role.Props[406] < ArenaCost ? "Not enough endurance." : null;
            if (error != null)
            {
                Send(GC_FAILED_MSG, new Out().Str(error).Str(""));
                return;
            }
            bool won = state.Power(role) >= state.Power(foe);
            int honour = won ? ArenaWinHonour : ArenaLoseHonour, silver = won ? ArenaWinSilver : ArenaLoseSilver, exp = ArenaExp * role.Level;
            role.Props[406] -= ArenaCost;
            role.Props[412] += silver;
            role.Props[439] = role.Props.GetValueOrDefault(439) + honour;
            role.Props[401] += exp;
            ChangedProps(406, 412, 439, 401);
            var drop = new Out().Byte(won ? 0 : 1).Int(exp).Int(silver).Int(honour);
            var prize = won ? state.Rewards(State.ArenaRewardId(state.ArenaRank(foe))).First(x => x.Type == 99) : default;
            int count = prize.Count / 10;
            if (won) GiveCurrency(prize.Id, count);
            drop.Int(prize.Type).Int(prize.Id).Int(count).Str("");
            Send(GC_ARENA_CLEAR_RESULT, drop.Str(""));
        }

        /// <summary>The top twenty with their tier rewards, then the next better tier's rank and reward.</summary>
        [On(CG_ARENA_RANK)]
        void ArenaRanking(In r)
        {
            var top = state.ArenaLadder.Take(20).ToList();
            var o = new Out().Short(top.Count);
            foreach (var x in top)
            {
                int rank = state.ArenaRank(x);
                o.Long(x.Uuid).Int(rank).Str(x.Name).Int(x.TemplateId).Int(x.Level).Int(State.ArenaRewardId(rank)).Int(x.TemplateId).Str("");
            }
            int target = State.ArenaTargetRank(state.ArenaRank(role));
            Send(GC_ARENA_RANK, o.Int(target).Int(target == 0 ? 0 : State.ArenaRewardId(target)).Str(""));
        }
    }
}
