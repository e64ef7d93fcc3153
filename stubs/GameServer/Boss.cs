// Stand-in for the game server's world boss: one boss for every role (WorldBoss.json), its health taken down by
// the roles' battles, hits, inspires, bought hits, damage rankings with their rewards, achievements and records; the
// fight and its payout follow the server's clock (the world boss row of Activity.json's WeeklyFunctionActivityTmpls).
// The server's clock also turns the reminders a role's home reads (territory 906/907, the rebels' welfare 929).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>The world boss all roles fight: the WorldBossTmpls row alive now, its health, who dealt what.</summary>
    public class WorldBossFight
    {
        // Values no table holds: the boss's health a level and the hits a role has at the start.
        public const int HpPerLevel = 20000, Hits = 3;
        public readonly JsonElement Tables;
        /// <summary>The time of day the fight opens: no table holds it (the activity row's ActDesc tells it). It runs to the
        /// row's GainTime, the rankings pay out to its StopTime, then the boss is closed till the next day's fight.</summary>
        public static readonly TimeSpan Opens = new TimeSpan(20, 0, 0);
        readonly TimeSpan gain, stop;
        /// <summary>The day of the fight held: a fight on another day starts anew.</summary>
        public DateTime Day;
        public int TmplId, Level = 1;
        public long Hp, MaxHp;
        /// <summary>Every boss row has been killed: the fight is over and the rankings pay out (activity state 3).</summary>
        public bool Finished;
        public int Kills;
        /// <summary>Per role: total damage (rank 1), best single damage (rank 2), killing blows (rank 3).</summary>
        public readonly Dictionary<long, long[]> Scores = new Dictionary<long, long[]>();
        public readonly List<(string Name, int Level, string Boss, int Type, List<(int, int, int)> Bonus)> Records = new List<(string, int, string, int, List<(int, int, int)>)>();

        public WorldBossFight(JsonElement tables, JsonElement activity)
        {
            Tables = tables;
            gain = TimeSpan.Parse(activity.GetProperty("GainTime").GetString());
            stop = TimeSpan.Parse(activity.GetProperty("StopTime").GetString());
            NewFight(default);
        }

        void NewFight(DateTime day)
        {
            Day = day;
            TmplId = Rows("WorldBossTmpls").Select(p => int.Parse(p.Name)).Min();
            Level = 1;
            MaxHp = Hp = HpPerLevel * Level;
            Finished = false;
            Kills = 0;
            Scores.Clear();
            Records.Clear();
        }

        /// <summary>The boss activity's state at a time of the server's clock (GC_FUNC_ACTIVITY_OPEN_STATE): 0 closed,
        /// 2 fighting (a new day's fight starts anew), 3 paying out (after GainTime, or once every boss is down).</summary>
        public int State(DateTime now)
        {
            var t = now.TimeOfDay;
            if (t < Opens || t >= stop) return 0;
            if (now.Date != Day) NewFight(now.Date);
            return Finished || t >= gain ? 3 : 2;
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
        public DateTime BossDay;
        public int BossBuys;
        public readonly Dictionary<int, int> BossInspires = new Dictionary<int, int>();
        public readonly HashSet<int> BossAchievements = new HashSet<int>();
        public readonly HashSet<int> BossRankTaken = new HashSet<int>();
    }

    public partial class State
    {
        WorldBossFight worldBoss;
        Timer clock;
        int bossState = -1;
        /// <summary>Added to the machine's clock for the server's timed phases (boss, rebels' welfare): a test puts the hour
        /// it needs.</summary>
        public TimeSpan Shift;
        /// <summary>The server's clock, local time as the client reads its day's times.</summary>
        public DateTime Clock => DateTime.Now + Shift;

        /// <summary>The one boss; made at the first role's entry, which also starts the server's clock.</summary>
        public WorldBossFight WorldBoss
        {
            get
            {
                if (worldBoss != null) return worldBoss;
                worldBoss = new WorldBossFight(Table("WorldBoss"), Rows("Activity", "WeeklyFunctionActivityTmpls").First(a => a.Row.GetProperty("ActivityType").GetInt32() == 0).Row);
                clock = new Timer(_ => Tick(), null, 1000, 1000);
                return worldBoss;
            }
        }

        public int BossState => WorldBoss.State(Clock);

        /// <summary>Each second: the boss's state to every live role when it changes, and each live role's reminders.</summary>
        void Tick()
        {
            lock (this)
            {
                int now = BossState;
                foreach (var s in Online.Where(s => s.Role != null))
                {
                    try
                    {
                        if (now != bossState) s.SendBossActivity();
                        s.Remind();
                    }
                    catch (Exception e) { Console.WriteLine("   tick failed: " + e.Message); }
                }
                bossState = now;
            }
        }
    }

    public partial class Session
    {
        WorldBossFight Boss => state.WorldBoss;

        /// <summary>The boss activity's state for the home button (GC_FUNC_ACTIVITY_OPEN_STATE type 0): 0 closed, 2 fighting, 3 paying out.</summary>
        internal void SendBossActivity() => Send(GC_FUNC_ACTIVITY_OPEN_STATE, new Out().Int(0).Int(state.BossState).Str(""));

        /// <summary>The reminders of the role's home that the server's clock or state turns: the tower's territory ones
        /// (906, 907) and the rebels' welfare (929); those changed are sent.</summary>
        internal void Remind()
        {
            var changed = LingdiReminders().Append((929, Welfare() ? 1 : 0)).Where(p => Prop(p.Item1) != p.Item2).ToList();
            foreach (var (key, value) in changed) role.Props[key] = value;
            if (changed.Count > 0) SendProps(changed.Select(p => p.Item1).ToArray());
        }


        /// <summary>A role's hits start full (461 of 462) the first time it comes to the boss; at a later day's fight its
        /// bought hits, inspires and ranking rewards taken start anew too.</summary>
        void BossHitsStart()
        {
            if (role.BossDay != Boss.Day && role.BossDay != default)
            {
                role.BossBuys = 0;
                role.BossInspires.Clear();
                role.BossRankTaken.Clear();
                role.Props.Remove(462);
            }
            role.BossDay = Boss.Day;
            if (role.Props.ContainsKey(462)) return;
            role.Props[461] = role.Props[462] = WorldBossFight.Hits;
            role.Props[463] = 0;
            SendProps(461, 462, 463);
        }

        Out BossRanks(Out o, params int[] types)
        {
            o.Short(types.Length);
            foreach (int t in types) o.Int(Boss.Rank(role.Uuid, t)).Int(t).Long(Boss.Score(role.Uuid)[t - 1]).Long(role.Uuid).Str(role.Name).Str("");
            return o;
        }

        /// <summary>The boss: 1 alive, or 2 down (every boss killed, or the fight over by the clock) with the time till the
        /// next fight opens.</summary>
        Out BossInfo(Out o)
        {
            var next = state.Clock.Date + WorldBossFight.Opens;
            if (next <= state.Clock) next = next.AddDays(1);
            bool down = state.BossState != 2;
            return o.Short(1).Int(Boss.TmplId).Int(Boss.Level).Byte(down ? 2 : 1).Int(down ? (int)(next - state.Clock).TotalMilliseconds : 0)
                .Long(Boss.Hp).Long(Boss.MaxHp).Str("");
        }

        /// <summary>The InspireProps of every InspireTmpls row of a type up to the count of that type's inspires taken.</summary>
        IEnumerable<JsonElement> BossInspireProps(int type) => Boss.Rows("InspireTmpls").Select(p => p.Value)
            .Where(t => t.GetProperty("InspireType").GetInt32() == type && t.GetProperty("InspireIndex").GetInt32() <= role.BossInspires.GetValueOrDefault(type))
            .SelectMany(t => t.GetProperty("InspireProps").EnumerateArray());

        /// <summary>Inspires taken, a type: the InspireProps of every InspireTmpls row up to the count, summed by key.</summary>
        Out BossInspireList(Out o)
        {
            o.Short(2);
            foreach (int type in new[] { 1, 2 })
            {
                var props = BossInspireProps(type).GroupBy(a => a.GetProperty("AmendKey").GetString(), a => a.GetProperty("AmendValue").GetSingle()).ToList();
                o.Byte(type).Int(role.BossInspires.GetValueOrDefault(type)).Short(props.Count);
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
            if (state.BossState == 0) { Refuse("The world boss is not open now."); return; }
            BossHitsStart();
            if (state.BossState == 3)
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

        /// <summary>A hit on the boss: the role's team fights the boss's monster (its model's MonsterTmpls row, as strong as
        /// the team, wounded as the boss is now); the damage dealt comes off the boss for every role, each live role is
        /// told its health, and a fall brings the next boss or ends the fight. The damage is also the points gained.</summary>
        [On(CG_WORLD_BOSS_BATTLE)]
        void WorldBossBattle(In r)
        {
            if (state.BossState != 2) { Refuse("The world boss fight is over."); return; }
            BossHitsStart();
            if (Prop(461) <= 0) { Refuse("No hits left."); return; }
            role.Props[461]--;
            SendProps(461);
            string model = Boss.Tables.GetProperty("WorldBossTmpls").GetProperty(Boss.TmplId.ToString()).GetProperty("BossModel").GetString();
            int monster = state.Rows("Monster", "MonsterTmpls").First(m => m.Row.GetProperty("ModelId").GetString() == model).Id;
            var boss = MonsterFighters(new[] { monster }, state.Power(role), Boss.BossName);
            boss[0].Hp = (int)Boss.Hp;
            boss[0].HpMax = (int)Boss.MaxHp;
            string name = Boss.BossName;
            int level = Boss.Level;
            var mine = LineUp(role);
            // The attack inspires taken (type 1) raise the role's attack in hundredths of a percent (key "302%"), as the window shows it.
            int inspire = (int)BossInspireProps(1).Sum(a => a.GetProperty("AmendValue").GetSingle());
            foreach (var f in mine) f.Atk += f.Atk * inspire / 10000;
            var outcome = Fight(0, mine, name, boss);
            bool killed = Boss.Hit(role.Uuid, outcome.Damage);
            Boss.Records.Add((role.Name, level, name, killed ? 2 : 1, new List<(int, int, int)>()));
            Send(GC_WORLD_BOSS_BATTLE_RESULT, new Out().Bool(false).Bool(killed).Int(outcome.Damage).Int(outcome.Damage).Int(0).Short(0).Short(0).Str(""));
            foreach (var s in state.Online.Where(s => s.Role != null))
            {
                s.Send(GC_WORLD_BOSS_UPDATE_HP, new Out().Str(Boss.TmplId.ToString()).Int(Boss.Finished ? 2 : 1).Long(Boss.Hp).Str(""));
                if (killed) s.Send(GC_WORLD_BOSS_UPDATE_STATE, s.BossInfo(new Out().Int(Boss.Kills)).Str(""));
                if (Boss.Finished) s.SendBossActivity();
            }
        }

        [On(CG_WORLD_BOSS_INSPIRE)]
        void WorldBossInspire(In r)
        {
            int type = r.Byte();
            role.BossInspires.TryGetValue(type, out int count);
            var next = Boss.Rows("InspireTmpls").Select(p => p.Value)
                .FirstOrDefault(t => t.GetProperty("InspireType").GetInt32() == type && t.GetProperty("InspireIndex").GetInt32() == count + 1);
            if (next.ValueKind == JsonValueKind.Undefined) { Refuse("No more inspires of this kind."); return; }
            if (state.BossState != 2) { Refuse("The world boss fight is over."); return; }
            if (!Pay(1, next.GetProperty("CostCurrencyValue").GetInt32())) { Refuse("Not enough gold."); return; }
            role.BossInspires[type] = count + 1;
            Send(GC_WORLD_BOSS_INSPIRE_INFO, BossInspireList(new Out().Int(type).Bool(true)).Str(""));
        }

        /// <summary>A bought hit costs the BuyHitTmpls row of the next buy; the VIP level's WorldBossBuyHitCount bounds the buys.</summary>
        [On(CG_WORLD_BOSS_BUY_HIT)]
        void WorldBossBuyHit(In r)
        {
            var vip = state.Row("Vip", "VipTmpls", Prop(418))?.GetProperty("WorldBossBuyHitCount").GetInt32() ?? 0;
            string error = Prop(461) >= Prop(462) ? "Your hits are full."
                : role.BossBuys >= vip ? "No more hits to buy at your VIP level."
                : !Boss.Tables.GetProperty("BuyHitTmpls").TryGetProperty((role.BossBuys + 1).ToString(), out var cost) ? "No more hits to buy."
                : !Pay(1, cost.GetProperty("CostYuanBao").GetInt32()) ? "Not enough gold." : null;
            if (error != null)
            {
                Refuse(error);
                Send(GC_WORLD_BOSS_BUY_HIT_RE, new Out().Bool(false).Int(role.BossBuys).Str(""));
                return;
            }
            role.BossBuys++;
            role.Props[461]++;
            SendProps(461);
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

        /// <summary>The RankTmpls row of a ranking that holds a place (FloorRank..TopRank, as the client reads the rows).</summary>
        JsonElement? BossRankRow(int type, int rank) => Boss.Rows("RankTmpls").Select(p => p.Value).Where(t =>
            t.GetProperty("RankType").GetInt32() == type && rank >= t.GetProperty("FloorRank").GetInt32() && rank <= t.GetProperty("TopRank").GetInt32())
            .Select(t => (JsonElement?)t).FirstOrDefault();

        /// <summary>The ranking rewards once the fight is over: a ranking, the role's place, whether taken.</summary>
        [On(CG_WORLD_BOSS_SHOW_RANK_BONUS)]
        void WorldBossShowRankBonus(In r) => SendBossRankBonus();

        void SendBossRankBonus()
        {
            bool over = state.BossState == 3;
            var o = new Out().Short(over ? 3 : 0);
            if (over)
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
            if (state.BossState != 3 || open.Count == 0) { Refuse("No ranking reward to take."); return; }
            foreach (int t in open)
            {
                role.BossRankTaken.Add(t);
                foreach (var b in BossRankRow(t, Boss.Rank(role.Uuid, t)).Value.GetProperty("BonusList").EnumerateArray())
                    Give(b.GetProperty("BonusType").GetInt32(), b.GetProperty("BonusId").GetInt32(), b.GetProperty("BonusValue").GetInt32());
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
            if (!Boss.Tables.GetProperty("AchievementTmpls").TryGetProperty(id.ToString(), out var a)) { Refuse("No such achievement."); return; }
            long reached = a.GetProperty("AchievementType").GetInt32() == 1 ? Boss.Score(role.Uuid)[0] : Boss.Kills;
            if (role.BossAchievements.Contains(id)) { Refuse("This reward was already taken."); return; }
            if (reached < a.GetProperty("AchievementVal").GetInt64()) { Refuse("This achievement is not reached yet."); return; }
            role.BossAchievements.Add(id);
            Give(a.GetProperty("BonusType").GetInt32(), a.GetProperty("BonusId").GetInt32(), a.GetProperty("BonusValue").GetInt32());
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
