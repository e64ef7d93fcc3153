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
        /// <summary>The arena ladder: a role's rank is its place here (1 = top).</summary>
        public readonly List<Role> ArenaLadder = new List<Role>();

        /// <summary>Roles whose level opened the arena (FuncTmpls 1) join the ladder's bottom, oldest first.</summary>
        public void ArenaJoin()
        {
            foreach (var x in Accounts.Values.SelectMany(a => a.Roles).Where(x => OpenFuncs(x).Contains(1)).OrderBy(x => x.CreateTime)) ArenaRank(x);
        }

        public int ArenaRank(Role role)
        {
            if (!ArenaLadder.Contains(role)) ArenaLadder.Add(role);
            return ArenaLadder.IndexOf(role) + 1;
        }

        /// <summary>The daily rank reward (a RewardTmpls row) of each tier: first place, the top three, the rest.</summary>
        public static int ArenaRewardId(int rank) => rank == 1 ? 1 : rank <= 3 ? 2 : 5;

        /// <summary>The best rank of the next better tier (0 once on top), with its reward.</summary>
        public static int ArenaTargetRank(int rank) => rank > 3 ? 3 : rank > 1 ? 1 : 0;
    }

    public partial class Session
    {
        // A fight costs the endurance the client shows (ArenaModelLocator.AranaNeedCost); a win or a loss pays
        // these honour, silver and exp (times the level) amounts, and a new best rank gold a place.
        const int ArenaCost = 2, ArenaWinHonour = 20, ArenaLoseHonour = 5, ArenaWinSilver = 1000, ArenaLoseSilver = 300, ArenaExp = 10, ArenaTopGold = 5;
        const int CurrencyHonour = 11, CurrencyEndurance = 14;

        void Fighter(Out o, Role x) => o.Long(x.Uuid).Int(state.ArenaRank(x)).Str(x.Name).Int(x.TemplateId).Int(state.Power(x)).Str("");

        /// <summary>The role's rank and reward, then the ranks next to it (above the top ten) and the top ten.</summary>
        [On(CG_ARENA)]
        void Arena(In r)
        {
            state.ArenaJoin();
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

        /// <summary>Why the role may not fight foe in the arena, or null: a top-ten role only from the top twenty, and
        /// a fight costs endurance.</summary>
        string ArenaRefusal(Role foe) =>
            foe == null || foe == role || !state.ArenaLadder.Contains(foe) ? "No such opponent." :
            state.ArenaRank(foe) <= 10 && state.ArenaRank(role) > 20 ? "Only roles in the top 20 can fight the top 10." :
            role.Props[406] < ArenaCost ? "Not enough endurance." : null;

        /// <summary>A fight's pay: the endurance taken, exp, silver and honour given (the honour, silver and exp it
        /// gave, in that order); a win also gives a tenth of the currency reward of the foe's tier, returned as a drop.</summary>
        (int Honour, int Silver, int Exp, int Currency, int Count) ArenaPay(Role foe, bool won)
        {
            var prize = state.Row("Reward", "RewardTmpls", State.ArenaRewardId(state.ArenaRank(foe))).Value.GetProperty("Rewards").EnumerateArray()
                .First(x => x.GetProperty("RewardType").GetInt32() == RewardCurrency);
            var pay = (ResDoubled(1, won ? ArenaWinHonour : ArenaLoseHonour), won ? ArenaWinSilver : ArenaLoseSilver, ArenaExp * role.Level,
                prize.GetProperty("Id").GetInt32(), won ? prize.GetProperty("Count").GetInt32() / 10 : 0);
            Take(RewardCurrency, CurrencyEndurance, ArenaCost);
            Give(RewardCurrency, CurrencyHonour, pay.Item1);
            Give(RewardCurrency, CurrencySilver, pay.Item2);
            Give(RewardCurrency, pay.Item4, pay.Item5);
            GiveExp(pay.Item3);
            return pay;
        }

        /// <summary>A challenge from the arena window: the two line-ups fight; a win over a better-ranked role swaps
        /// their places, and a new best rank pays gold (ArenaTopGold a place). The result, the rank change and the
        /// card drop go out before the pay, which the result window compares with.</summary>
        [OnPvp(1)]
        void ArenaFight(long foeUuid)
        {
            var foe = state.FindRole(foeUuid);
            string error = ArenaRefusal(foe);
            if (error != null)
            {
                Refuse(error);
                return;
            }
            // The battle is fought on the map of the first raid (no arena map is in the tables).
            int map = state.Rows("Raid", "RaidTmpls").First().Row.GetProperty("MapId").GetInt32();
            var outcome = Fight(map, LineUp(role), foe.Name, LineUp(foe, true));
            int oldRank = state.ArenaRank(role), foeRank = state.ArenaRank(foe), best = role.Props.GetValueOrDefault(423);
            if (outcome.Win && foeRank < oldRank)
            {
                state.ArenaLadder[foeRank - 1] = role;
                state.ArenaLadder[oldRank - 1] = foe;
            }
            int newRank = state.ArenaRank(role), gold = best == 0 || newRank >= best ? 0 : (best - newRank) * ArenaTopGold;
            int exp = ArenaExp * role.Level;
            Send(GC_ARENA_RESULT, new Out().Int(outcome.Stars).Int(exp).Int(outcome.Win ? ArenaWinSilver : ArenaLoseSilver)
                .Int(ResDoubled(1, outcome.Win ? ArenaWinHonour : ArenaLoseHonour)).Str(""));
            Send(GC_ARENA_UPDATE_RANK, new Out().Int(oldRank).Int(newRank).Int(gold).Str(""));
            var pay = ArenaPay(foe, outcome.Win);
            // Three cards: the first is the drop given, the other two show what the other tiers would have given.
            var cards = new Out().Short(outcome.Win ? 3 : 0);
            if (outcome.Win)
            {
                cards.Int(RewardCurrency).Int(pay.Currency).Int(pay.Count).Str("");
                foreach (int tier in new[] { 1, 2, 4 }.Select(State.ArenaRewardId).Where(t => t != State.ArenaRewardId(state.ArenaRank(foe))).Take(2))
                {
                    var shown = state.Row("Reward", "RewardTmpls", tier).Value.GetProperty("Rewards").EnumerateArray().First(x => x.GetProperty("RewardType").GetInt32() == RewardCurrency);
                    cards.Int(RewardCurrency).Int(shown.GetProperty("Id").GetInt32()).Int(shown.GetProperty("Count").GetInt32() / 10).Str("");
                }
            }
            Send(GC_ARENA_FANPAI_RESULT, cards.Str(""));
            if (best == 0 || newRank < best)
            {
                role.Props[423] = newRank;
                SendProps(423);
            }
            Give(RewardCurrency, CurrencyGold, gold);
        }

        /// <summary>One of the five fights against a lower-ranked role: the stronger team wins (result 0) with no
        /// battle shown; it pays as a fight does.</summary>
        [On(CG_ARENA_CLEAR)]
        void ArenaClear(In r)
        {
            var foe = state.FindRole(r.Long());
            string error = foe != null && state.ArenaLadder.Contains(foe) && state.ArenaRank(foe) <= state.ArenaRank(role)
                ? "Only a lower-ranked role can be fought five times." : ArenaRefusal(foe);
            if (error != null)
            {
                Refuse(error);
                return;
            }
            bool won = state.Power(role) >= state.Power(foe);
            var pay = ArenaPay(foe, won);
            Send(GC_ARENA_CLEAR_RESULT, new Out().Byte(won ? 0 : 1).Int(pay.Exp).Int(pay.Silver).Int(pay.Honour)
                .Int(RewardCurrency).Int(pay.Currency).Int(pay.Count).Str("").Str(""));
        }

        /// <summary>The top twenty with their tier rewards, then the next better tier's rank and reward.</summary>
        [On(CG_ARENA_RANK)]
        void ArenaRanking(In r)
        {
            state.ArenaJoin();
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

        /// <summary>Another role's line-up (a ranking row's "view" asks for it): its team heroes with the stats a battle
        /// gives them (State.HeroFighter), no equipment kept.</summary>
        [On(CG_OTHER_CHARACTER_INFO)]
        void OtherCharacterInfo(In r)
        {
            var other = state.FindRole(r.Long());
            if (other == null)
            {
                Refuse("No such role.");
                return;
            }
            var team = other.Heroes.Where(h => h.TeamPosition < 6).OrderBy(h => h.TeamPosition).ToList();
            var o = new Out().Long(other.Uuid).Str(other.Name).Short(team.Count);
            foreach (var h in team)
            {
                var f = state.HeroFighter(h, h.TeamPosition);
                o.Int(h.TemplateId).Int(h.Level).Int(0).Int(0).Int(f.HpMax).Int(f.Atk).Int(f.PhyDef).Int(f.MagDef).Int(0).Short(0).Str("");
            }
            Send(GC_OTHER_CHARACTER_INFO, o.Str(""));
        }
    }
}
