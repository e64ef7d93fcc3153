// Stand-in for the game server's rebels: rebels a role finds (one at a time, shaped as a main-line stage's monsters) and shares
// with its friends (Friend.cs), attacked with attack orders in a normal or a full attack, the merit and damage rankings, the merit rewards
// (Panjun FeatTmpls) and another role's team as the rankings show it; the welfare hours (Panjun BaseTmpls Fuli) by the
// server's clock: their prompt on (929, the home's rebels button) and the full attack at half cost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A rebel band: who found it, the stage whose monsters it is, its health; status 0 alive, 1 killed, 2 escaped.</summary>
    public class Rebel
    {
        public long Uuid, Finder;
        public string FinderName, Name, Model;
        public int StageId, Level, Difficulty, Hp, MaxHp, Status;
        public long EscapeAt;
    }

    public partial class Role
    {
        /// <summary>Today's merit (rebel ranking 1) and damage (ranking 2), the rebels found so far, merit rewards taken.</summary>
        public int PanjunMerit, PanjunDamage, PanjunFound;
        public readonly HashSet<int> PanjunRewards = new HashSet<int>();
    }

    public partial class State
    {
        public readonly List<Rebel> Rebels = new List<Rebel>();
    }

    public partial class Session
    {
        // Values no table holds: how long a rebel stays, the attack orders a role starts with, a full attack's cost.
        public const int RebelEscapeSecs = 2 * 3600, AttackOrders = 10, FullAttackOrders = 2;

        /// <summary>A role's attack orders (442 of 443) start full the first time it comes to the rebels.</summary>
        void OrdersStart()
        {
            if (role.Props.ContainsKey(443)) return;
            role.Props[442] = role.Props[443] = AttackOrders;
            SendProps(442, 443);
        }

        /// <summary>A welfare of the rebels' base row (type 0: any) open now by the server's clock, from its BeginTime to its EndTime today.</summary>
        bool Welfare(int type = 0) => state.Row("Panjun", "BaseTmpls", 1).Value.GetProperty("Fuli").EnumerateArray().Any(f => (type == 0 || I(f, "FuliType") == type)
            && state.Clock.TimeOfDay > TimeSpan.Parse(f.GetProperty("BeginTime").GetString()) && state.Clock.TimeOfDay < TimeSpan.Parse(f.GetProperty("EndTime").GetString()));

        /// <summary>A rebel the role has not killed or let go yet; once none is left the role finds the next: the main-line
        /// stage after the last found, at the role's level, as strong as that stage's monsters.</summary>
        Rebel FindRebel()
        {
            var own = state.Rebels.FirstOrDefault(x => x.Finder == role.Uuid && x.Status == 0);
            if (own != null) return own;
            var stages = state.Rows("Raid", "RaidStageTmpls").Where(s => I(Raid(I(s.Row, "RaidId")), "RaidType") == 1).OrderBy(s => s.Id).ToList();
            var stage = stages[role.PanjunFound % stages.Count];
            role.PanjunFound++;
            int hp = Monsters(stage.Id).Sum(f => f.HpMax);
            var rebel = new Rebel
            {
                Uuid = state.NewId(), Finder = role.Uuid, FinderName = role.Name, StageId = stage.Id, Level = role.Level,
                Name = "Rebels of " + stage.Row.GetProperty("StageName").GetString(), Model = stage.Row.GetProperty("ModelId").GetString(),
                Difficulty = role.PanjunFound % 4, Hp = hp, MaxHp = hp, EscapeAt = Now + RebelEscapeSecs * 1000L,
            };
            state.Rebels.Add(rebel);
            return rebel;
        }

        static string RebelHp(Rebel x) => "{\"CUR_HP\":" + x.Hp + ",\"MAX_HP\":" + x.MaxHp + "}";

        /// <summary>A ranking's roles (1 merit, 2 damage) with a score, best first.</summary>
        List<Role> RebelRanking(int type) => state.Accounts.Values.SelectMany(a => a.Roles)
            .Where(x => RebelScore(x, type) > 0).OrderByDescending(x => RebelScore(x, type)).ToList();

        static int RebelScore(Role x, int type) => type == 1 ? x.PanjunMerit : x.PanjunDamage;

        /// <summary>A role's place in a ranking: one more than the roles that score more; -1 without a score.</summary>
        int RebelRank(int type, Role x = null)
        {
            x ??= role;
            int v = RebelScore(x, type);
            return v <= 0 ? -1 : 1 + RebelRanking(type).Count(y => RebelScore(y, type) > v);
        }

        /// <summary>The rebels window: today's merit and damage with their places, then the role's rebels (escaped ones marked)
        /// and its friends' living ones.</summary>
        [On(CG_PANJUN)]
        void Panjun(In r)
        {
            OrdersStart();
            FindRebel();
            foreach (var x in state.Rebels.Where(x => x.Status == 0 && x.EscapeAt <= Now)) x.Status = 2;
            // The role's own rebels, then those its friends found and still fight (shared with their friends).
            var list = state.Rebels.Where(x => x.Finder == role.Uuid)
                .Concat(state.Rebels.Where(x => x.Status == 0 && role.Friends.Any(f => f.Uuid == x.Finder))).ToList();
            var o = new Out().Int(role.PanjunMerit).Int(RebelRank(1)).Int(role.PanjunDamage).Int(RebelRank(2)).Short(list.Count);
            foreach (var x in list)
            {
                o.Long(x.Uuid).Str(x.Name).Str(x.Model).Str("").Int(x.Level).Int((int)Math.Max(0, x.EscapeAt - Now)).Str(x.FinderName)
                    .Int(x.Difficulty).Int(x.Hp).Int(x.MaxHp).Int(x.Status).Str(RebelHp(x));
            }
            Send(GC_PANJUN, o.Str(""));
        }

        /// <summary>An attack (1 normal: one order; 2 full: two orders, the team's attack doubled) on a living rebel: the
        /// team fights the rebel's stage monsters wounded as the rebel is; the damage comes off the rebel, a tenth of it
        /// is merit (a kill adds ten a level), the merit also counts as feats (property 441).</summary>
        [On(CG_PANJUN_BATTLE)]
        void PanjunBattle(In r)
        {
            long uuid = r.Long();
            int kind = r.Byte(), cost = kind == 2 ? FullAttackOrders / (Welfare(1) ? 2 : 1) : 1;
            OrdersStart();
            var rebel = state.Rebels.FirstOrDefault(x => x.Uuid == uuid);
            string error = rebel == null ? "No such rebels." : rebel.Status == 1 ? "These rebels are already beaten."
                : rebel.Status == 2 || rebel.EscapeAt <= Now ? "These rebels have escaped." : Prop(442) < cost ? "Not enough attack orders." : null;
            if (error != null) { Refuse(error); return; }
            role.Props[442] -= cost;
            SendProps(442);
            var mine = LineUp(role);
            if (kind == 2) mine.ForEach(f => f.Atk *= 2);
            var them = Monsters(rebel.StageId);
            // The rebels' health is shared out over the monsters as it stands.
            int left = rebel.Hp;
            foreach (var f in them)
            {
                f.Hp = Math.Min(f.HpMax, left);
                left -= f.Hp;
            }
            var outcome = Fight(0, mine, rebel.Name, them.Where(f => f.Alive).ToList());
            rebel.Hp = Math.Max(0, rebel.Hp - outcome.Damage);
            bool killed = rebel.Hp == 0;
            if (killed) rebel.Status = 1;
            int merit = outcome.Damage / 10 + (killed ? 10 * rebel.Level : 0), feats = ResDoubled(4, merit);
            role.PanjunMerit += merit;
            role.PanjunDamage += outcome.Damage;
            role.Props[441] = Prop(441) + feats;
            SendProps(441);
            Send(GC_PANJUN_BATTLE_RESULT, new Out().Int(outcome.Damage).Int(merit).Int(feats).Str(""));
            foreach (var s in state.Online.Where(s => s.Role != null))
            {
                s.Send(GC_PANJUN_UPDATE_HP, new Out().Long(rebel.Uuid).Str(role.Name).Int(outcome.Damage).Int(rebel.Hp).Str(RebelHp(rebel)));
                if (killed) s.Send(GC_PANJUN_UPDATE_STATE, new Out().Long(rebel.Uuid).Int(rebel.Status).Str(""));
            }
        }

        /// <summary>A ranking (1 merit, 2 damage): every ranked role with its power and score, then the role's place.</summary>
        [On(CG_PANJUN_RANK)]
        void PanjunRank(In r)
        {
            int type = r.Byte();
            var ranked = RebelRanking(type);
            var o = new Out().Byte(type).Short(ranked.Count);
            for (int i = 0; i < ranked.Count; i++)
            {
                var x = ranked[i];
                o.Long(x.Uuid).Int(RebelRank(type, x)).Str(x.Name).Int(x.Level).Int(x.TemplateId).Int(state.Power(x))
                    .Int(RebelScore(x, type)).Int(x.TemplateId).Str("");
            }
            // The role's place (-1 none) and the place above it to aim for (the last rewarded place, RankTmpls, when
            // unranked), each with its reward template (none: the rank rewards are feats, paid by the day's end).
            int place = RebelRank(type), last = state.Rows("Panjun", "RankTmpls").Max(t => t.Row.GetProperty("RankMax").GetInt32());
            o.Int(place).Int(0).Int(place == -1 ? last : Math.Max(1, place - 1)).Int(0);
            Send(GC_PANJUN_RANK, o.Str(""));
        }

        /// <summary>The merit rewards taken: the role's level (which picks the FeatTmpls rows), then the ids taken.</summary>
        [On(CG_PANJUN_RECIEVE_LIST)]
        void PanjunRecieveList(In r)
        {
            var o = new Out().Int(role.Level).Short(role.PanjunRewards.Count);
            foreach (int id in role.PanjunRewards) o.Int(id);
            Send(GC_PANJUN_RECIEVE_LIST, o.Str(""));
        }

        /// <summary>Takes a merit reward (a FeatTmpls row for the role's level) once today's merit reaches its NeedFeat.</summary>
        [On(CG_PANJUN_RECIEVE_REWARD)]
        void PanjunRecieveReward(In r)
        {
            int id = r.Int();
            var row = state.Row("Panjun", "FeatTmpls", id);
            string error = row == null ? "No such reward." : role.PanjunRewards.Contains(id) ? "This reward was already taken."
                : role.PanjunMerit < row.Value.GetProperty("NeedFeat").GetInt32() ? "Not enough merit yet." : null;
            if (error != null) { Refuse(error); return; }
            role.PanjunRewards.Add(id);
            GiveReward(row.Value.GetProperty("RewardId").GetInt32());
            Send(GC_PANJUN_RECIEVE_REWARD_SUCC, new Out().Int(id).Str(""));
        }
    }
}
