// Stand-in for the game server's world boss: one boss for every role (WorldBoss.json), its health taken down by
// the roles' battles, hits, inspires, bought hits, damage rankings with their rewards, achievements and records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>The world boss all roles fight: the WorldBossTmpls row alive now, its health, who dealt what.</summary>
    public class WorldBossFight
    {
        // Values no table holds: the boss's health a level and the hits a role has at the start.
        public const int HpPerLevel = 20000, Hits = 3;
        public readonly JsonElement Tables = JsonDocument.Parse(File.ReadAllText(Path.Combine(Program.ResourcesDir, "Data", "Templates", "WorldBoss.json"))).RootElement;
        public int TmplId, Level = 1;
        public long Hp, MaxHp;
        /// <summary>Every boss row has been killed: the fight is over and the rankings pay out (activity state 3).</summary>
        public bool Finished;
        public int Kills;
        /// <summary>Per role: total damage (rank 1), best single damage (rank 2), killing blows (rank 3).</summary>
        public readonly Dictionary<long, long[]> Scores = new Dictionary<long, long[]>();
        public readonly List<(string Name, int Level, string Boss, int Type, List<(int, int, int)> Bonus)> Records = new List<(string, int, string, int, List<(int, int, int)>)>();

        public WorldBossFight()
        {
            TmplId = Rows("WorldBossTmpls").Select(p => int.Parse(p.Name)).Min();
            MaxHp = Hp = HpPerLevel * Level;
        }

        public IEnumerable<JsonProperty> Rows(string table) => Tables.GetProperty(table).EnumerateObject();
        public string BossName => Tables.GetProperty("WorldBossTmpls").GetProperty(TmplId.ToString()).GetProperty("BossName").GetString();

        public long[] Score(long role) => Scores.TryGetValue(role, out var s) ? s : Scores[role] = new long[3];

        /// <summary>A role's place (1..) in a ranking (1..3), int.MaxValue while it has no score there.</summary>
        public int Rank(long role, int type)
        {
            var v = Score(role)[type - 1];
            return v <= 0 ? int.MaxValue : 1 + Scores.Values.Count(s => s[type - 1] > v);
        }

        /// <summary>Takes damage off the boss; true when it falls. The next row's boss comes at a level more, or the fight ends.</summary>
        public bool Hit(long role, long damage)
        {
            damage = Math.Min(damage, Hp);
            var s = Score(role);
            s[0] += damage;
            s[1] = Math.Max(s[1], damage);
            Hp -= damage;
            if (Hp > 0) return false;
            s[2]++;
            Kills++;
            var next = Rows("WorldBossTmpls").Select(p => int.Parse(p.Name)).Where(id => id > TmplId).OrderBy(id => id).ToList();
            if (next.Count == 0) Finished = true;
            else
            {
                TmplId = next[0];
                Level++;
                MaxHp = Hp = HpPerLevel * Level;
            }
            return true;
        }
    }

    public partial class Role
    {
        public int BossBuys;
        public readonly Dictionary<int, int> BossInspires = new Dictionary<int, int>();
        public readonly HashSet<int> BossAchievements = new HashSet<int>();
        public readonly HashSet<int> BossRankTaken = new HashSet<int>();
    }

    public partial class State
    {
        WorldBossFight worldBoss;
        public WorldBossFight WorldBoss => worldBoss ??= new WorldBossFight();
    }

    public partial class Session
    {
        WorldBossFight Boss => state.WorldBoss;

        /// <summary>The boss activity's state for the home button (GC_FUNC_ACTIVITY_OPEN_STATE type 0): 2 fighting, 3 paying out.</summary>
        void SendBossActivity() => Send(GC_FUNC_ACTIVITY_OPEN_STATE, new Out().Int(0).Int(Boss.Finished ? 3 : 2).Str(""));

        void BossFailed(string msg) => Send(GC_FAILED_MSG, new Out().Str(msg).Str(""));

        int BossProp(int key) => role.Props.TryGetValue(key, out var v) ? v : 0;

        void SendBossProps(params int[] keys)
        {
            var o = new Out().Short(1).Long(role.Uuid).Short(keys.Length);
            foreach (int k in keys) o.Int(k).Int(BossProp(k)).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        /// <summary>Takes gold, the gift gold (409) first, then the charged (410); false when the role has too little.</summary>
        bool BossPay(int gold)
        {
            if (BossProp(409) + BossProp(410) < gold) return false;
            int gift = Math.Min(gold, BossProp(409));
            role.Props[409] = BossProp(409) - gift;
            role.Props[410] = BossProp(410) - (gold - gift);
            SendBossProps(409, 410);
            return true;
        }

        /// <summary>Gives a bonus (BonusType 99 currency: 1 gold, 3 silver, 4 energy; other kinds are not kept here).</summary>
        void BossGive(int type, int id, int count)
        {
            var purse = type == 99 ? id switch { 1 => 409, 3 => 412, 4 => 404, _ => 0 } : 0;
            if (purse == 0) return;
            role.Props[purse] = BossProp(purse) + count;
            SendBossProps(purse);
        }

        /// <summary>A role's hits start full (461 of 462) the first time it comes to the boss.</summary>
        void BossHitsStart()
        {
            if (role.Props.ContainsKey(462)) return;
            role.Props[461] = role.Props[462] = WorldBossFight.Hits;
            role.Props[463] = 0;
            SendBossProps(461, 462, 463);
        }

        Out BossRanks(Out o, params int[] types)
        {
            o.Short(types.Length);
            foreach (int t in types) o.Int(Boss.Rank(role.Uuid, t)).Int(t).Long(Boss.Score(role.Uuid)[t - 1]).Long(role.Uuid).Str(role.Name).Str("");
            return o;
        }

        Out BossInfo(Out o) => o.Short(1).Int(Boss.TmplId).Int(Boss.Level).Byte(Boss.Finished ? 2 : 1).Int(0).Long(Boss.Hp).Long(Boss.MaxHp).Str("");

        /// <summary>Inspires taken, a type: the InspireProps of every InspireTmpls row up to the count, summed by key.</summary>
        Out BossInspireList(Out o)
        {
            o.Short(2);
            foreach (int type in new[] { 1, 2 })
            {
                role.BossInspires.TryGetValue(type, out int count);
                var props = Boss.Rows("InspireTmpls").Select(p => p.Value)
                    .Where(t => t.GetProperty("InspireType").GetInt32() == type && t.GetProperty("InspireIndex").GetInt32() <= count)
                    .SelectMany(t => t.GetProperty("InspireProps").EnumerateArray())
                    .GroupBy(a => a.GetProperty("AmendKey").GetString(), a => a.GetProperty("AmendValue").GetSingle()).ToList();
                o.Byte(type).Int(count).Short(props.Count);
                foreach (var g in props)
                {
                    o.Str(g.Key);
                    var f = BitConverter.GetBytes(g.Sum());
                    if (BitConverter.IsLittleEndian) Array.Reverse(f);
                    o.B.WriteBytes(f);
                    o.Str("");
                }
                o.Str("");
            }
            return o;
        }

        /// <summary>The boss window: while fighting GC_WORLD_BOSS (kills, bought hits, own ranks, boss, inspires);
        /// once every boss is down GC_WORLD_BOSS_FINISH with the total-damage ranking.</summary>
        [On(CG_WORLD_BOSS)]
        void WorldBoss(In r)
        {
            BossHitsStart();
            if (Boss.Finished)
            {
                var top = new Out().Int(Boss.Kills);
                BossRanks(top, 1);
                BossInfo(top);
                var ranked = state.Accounts.Values.SelectMany(a => a.Roles).Where(x => Boss.Rank(x.Uuid, 1) != int.MaxValue).OrderBy(x => Boss.Rank(x.Uuid, 1)).ToList();
                top.Short(ranked.Count);
                foreach (var x in ranked) top.Int(Boss.Rank(x.Uuid, 1)).Int(1).Long(Boss.Score(x.Uuid)[0]).Long(x.Uuid).Str(x.Name).Str("");
                Send(GC_WORLD_BOSS_FINISH, top.Str(""));
                return;
            }
            var o = new Out().Int(Boss.Kills).Int(role.BossBuys);
            BossRanks(o, 1, 2, 3);
            BossInfo(o);
            Send(GC_WORLD_BOSS, BossInspireList(o).Str(""));
        }

        [On(CG_WORLD_BOSS_INSPIRE)]
        void WorldBossInspire(In r)
        {
            int type = r.Byte();
            role.BossInspires.TryGetValue(type, out int count);
            var next = Boss.Rows("InspireTmpls").Select(p => p.Value)
                .FirstOrDefault(t => t.GetProperty("InspireType").GetInt32() == type && t.GetProperty("InspireIndex").GetInt32() == count + 1);
            if (next.ValueKind == JsonValueKind.Undefined) { BossFailed("No more inspires of this kind."); return; }
            if (Boss.Finished) { BossFailed("The world boss fight is over."); return; }
            if (!BossPay(next.GetProperty("CostCurrencyValue").GetInt32())) { BossFailed("Not enough gold."); return; }
            role.BossInspires[type] = count + 1;
            Send(GC_WORLD_BOSS_INSPIRE_INFO, BossInspireList(new Out().Int(type).Bool(true)).Str(""));
        }

        /// <summary>A bought hit costs the BuyHitTmpls row of the next buy; the VIP level's WorldBossBuyHitCount bounds the buys.</summary>
        [On(CG_WORLD_BOSS_BUY_HIT)]
        void WorldBossBuyHit(In r)
        {
            var vip = JsonDocument.Parse(File.ReadAllText(Path.Combine(Program.ResourcesDir, "Data", "Templates", "Vip.json"))).RootElement
                .GetProperty("VipTmpls").TryGetProperty(BossProp(418).ToString(), out var v) ? v.GetProperty("WorldBossBuyHitCount").GetInt32() : 0;
            string error = BossProp(461) >= BossProp(462) ? "Your hits are full."
                : role.BossBuys >= vip ? "No more hits to buy at your VIP level."
                : !Boss.Tables.GetProperty("BuyHitTmpls").TryGetProperty((role.BossBuys + 1).ToString(), out var cost) ? "No more hits to buy."
                : !BossPay(cost.GetProperty("CostYuanBao").GetInt32()) ? "Not enough gold." : null;
            if (error != null)
            {
                BossFailed(error);
                Send(GC_WORLD_BOSS_BUY_HIT_RE, new Out().Bool(false).Int(role.BossBuys).Str(""));
                return;
            }
            role.BossBuys++;
            role.Props[461]++;
            SendBossProps(461);
            Send(GC_WORLD_BOSS_BUY_HIT_RE, new Out().Bool(true).Int(role.BossBuys).Str(""));
        }

        /// <summary>A ranking (1 total damage, 2 best hit, 3 kills; 4 guilds, which no guild joins here): the type,
        /// the role's place and value, then every ranked role.</summary>
        [On(CG_WORLD_BOSS_RANK)]
        void WorldBossRank(In r)
        {
            int type = r.Byte();
            var o = new Out().Byte(type);
            if (type < 1 || type > 3)
            {
                Send(GC_WORLD_BOSS_RANK, o.Int(int.MaxValue).Long(0).Short(0).Str(""));
                return;
            }
            o.Int(Boss.Rank(role.Uuid, type)).Long(Boss.Score(role.Uuid)[type - 1]);
            var ranked = state.Accounts.Values.SelectMany(a => a.Roles).Where(x => Boss.Rank(x.Uuid, type) != int.MaxValue).OrderBy(x => Boss.Rank(x.Uuid, type)).ToList();
            o.Short(ranked.Count);
            foreach (var x in ranked) o.Int(Boss.Rank(x.Uuid, type)).Int(type).Long(Boss.Score(x.Uuid)[type - 1]).Long(x.Uuid).Str(x.Name).Str("");
            Send(GC_WORLD_BOSS_RANK, o.Str(""));
        }

        /// <summary>The RankTmpls row of a ranking that holds a place (TopRank..FloorRank either way round).</summary>
        JsonElement? BossRankRow(int type, int rank) => Boss.Rows("RankTmpls").Select(p => p.Value).Where(t =>
        {
            int a = t.GetProperty("TopRank").GetInt32(), b = t.GetProperty("FloorRank").GetInt32();
            return t.GetProperty("RankType").GetInt32() == type && rank >= Math.Min(a, b) && rank <= Math.Max(a, b);
        }).Select(t => (JsonElement?)t).FirstOrDefault();

        /// <summary>The ranking rewards once the fight is over: a ranking, the role's place, whether taken.</summary>
        [On(CG_WORLD_BOSS_SHOW_RANK_BONUS)]
        void WorldBossShowRankBonus(In r) => SendBossRankBonus();

        void SendBossRankBonus()
        {
            var o = new Out().Short(Boss.Finished ? 3 : 0);
            if (Boss.Finished)
                for (int t = 1; t <= 3; t++) o.Byte(t).Int(Boss.Rank(role.Uuid, t)).Byte(role.BossRankTaken.Contains(t) ? 1 : 0).Int(0).Str("");
            Send(GC_WORLD_BOSS_RANK_BONUS, o.Str(""));
        }

        /// <summary>Takes a ranking's reward (0: every ranking's) once the fight is over.</summary>
        [On(CG_WORLD_BOSS_GAIN_RANK)]
        void WorldBossGainRank(In r)
        {
            int type = r.Int();
            var open = Enumerable.Range(1, 3).Where(t => (type == 0 || t == type) && !role.BossRankTaken.Contains(t)
                && Boss.Rank(role.Uuid, t) != int.MaxValue && BossRankRow(t, Boss.Rank(role.Uuid, t)) != null).ToList();
            if (!Boss.Finished || open.Count == 0) { BossFailed("No ranking reward to take."); return; }
            foreach (int t in open)
            {
                role.BossRankTaken.Add(t);
                foreach (var b in BossRankRow(t, Boss.Rank(role.Uuid, t)).Value.GetProperty("BonusList").EnumerateArray())
                    BossGive(b.GetProperty("BonusType").GetInt32(), b.GetProperty("BonusId").GetInt32(), b.GetProperty("BonusValue").GetInt32());
            }
            Send(GC_WORLD_BOSS_GAIN_RANK_SUCC, new Out().Int(type).Str(""));
            SendBossRankBonus();
        }

        /// <summary>Achievements: the kills of all roles, the role's total damage, the rows already taken.</summary>
        [On(CG_WORLD_BOSS_RECIEVE_LIST)]
        void WorldBossRecieveList(In r)
        {
            var o = new Out().Int(Boss.Kills).Int((int)Boss.Score(role.Uuid)[0]).Short(role.BossAchievements.Count);
            foreach (int id in role.BossAchievements) o.Int(id);
            Send(GC_WORLD_BOSS_RECIEVE_LIST, o.Str(""));
        }

        /// <summary>Takes an achievement's bonus once its value is reached (type 1 the role's total damage, 2 all kills).</summary>
        [On(CG_WORLD_BOSS_GAIN_REWARD)]
        void WorldBossGainReward(In r)
        {
            int id = r.Int();
            if (!Boss.Tables.GetProperty("AchievementTmpls").TryGetProperty(id.ToString(), out var a)) { BossFailed("No such achievement."); return; }
            long reached = a.GetProperty("AchievementType").GetInt32() == 1 ? Boss.Score(role.Uuid)[0] : Boss.Kills;
            if (role.BossAchievements.Contains(id)) { BossFailed("This reward was already taken."); return; }
            if (reached < a.GetProperty("AchievementVal").GetInt64()) { BossFailed("This achievement is not reached yet."); return; }
            role.BossAchievements.Add(id);
            BossGive(a.GetProperty("BonusType").GetInt32(), a.GetProperty("BonusId").GetInt32(), a.GetProperty("BonusValue").GetInt32());
            Send(GC_WORLD_BOSS_GAIN_REWARD_SUCC, new Out().Int(id).Str(""));
        }

        /// <summary>The fights of every role, oldest first: who, the boss and its level, 1 fought or 2 killed, the bonus.</summary>
        [On(CG_WORLD_BOSS_BATTLE_RECORD)]
        void WorldBossBattleRecord(In r)
        {
            var o = new Out().Short(Boss.Records.Count);
            foreach (var x in Boss.Records)
            {
                o.Str(x.Name).Int(x.Level).Str(x.Boss).Int(x.Type).Short(x.Bonus.Count);
                foreach (var (t, id, n) in x.Bonus) o.Int(t).Int(id).Int(n).Str("");
                o.Str("");
            }
            Send(GC_WORLD_BOSS_BATTLE_RECORD, o.Str(""));
        }

        [On(CG_WORLD_BOSS_EXIT)]
        void WorldBossExit(In r) { }
    }
}
