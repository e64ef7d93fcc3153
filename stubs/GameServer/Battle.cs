// Stand-in for the game server's battle: the one computation every battle kind calls (PvE stages, PvP, world boss,
// rebels, score war, guild battles, plunder, challenge, territory), sent to the client as GC_BATTLE_ROLE_DATA and
// GC_BATTLE_RECORD for its battle scene to replay.
//
// How to call it from a module's answer (a part of Session):
//   var mine = LineUp(role);                       // the role's team heroes, positions 0..5 (attacker side)
//   var them = LineUp(other, true);                // another role's team, positions 6..11 (defender side)
//   var them = Monsters(stageId, difficulty);      // a raid stage's monsters, positions 6..11
//   var o = Fight(mapId, mine, "Zhang Jiao", them); // computes, sends both GC messages, returns the outcome
//   (Fight(..., send: false) keeps the messages for SendFight(o), when the kind's result must reach the client first)
//   o.Win, o.Stars (3 none of mine fell, 2 one, 1 more; 0 lost), o.Damage (all damage mine dealt), o.Rounds
// PvP (CG_START_PVP_BATTLE, uuid and kind): a module answers its kind (RaidConstent.PvpBattleType) by a Session method
// marked [OnPvp(kind)] void X(long defenderUuid); a kind no module answers is a plain fight of the two line-ups.
// A fighter's Hp may be set below HpMax before the fight (a wounded boss); after it, the lists hold the hp left.
// State.Rows(file, table) lists a template table's rows with their ids (State.Row and State.Table, Bag.cs, read one).
//
// The rule, plainly: round by round (at most MaxRounds, the client's GetBattleTotalAction), the living fighters act
// in turn, alternating sides by position; each hits the living enemy with the lowest position with its normal skill,
// for damage = max(atk / 10, atk - def / 2), def being the target's physical or magic defence by the attacker's
// AtkType. The attacker wins when every defender has fallen; at the round limit the defender holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>One side's fighter: a hero (FighterType 1) or a monster (2) at a battle position (0..5 attacker, 6..11 defender).</summary>
    public class Fighter
    {
        public string Name;
        public int TemplateId, Position, FighterType = 1, Improve, SkillId, AtkType = 1;
        public int Hp, HpMax, Atk, PhyDef, MagDef;
        public bool Alive => Hp > 0;
        /// <summary>The same power the role's team power counts: attack, defences and a tenth of the hp.</summary>
        public int Power => Atk + HpMax / 10 + PhyDef + MagDef;
    }

    /// <summary>Marks a Session method (void M(long defenderUuid)) as the answer to CG_START_PVP_BATTLE of one kind.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OnPvpAttribute : Attribute
    {
        public readonly int Kind;
        public OnPvpAttribute(int kind) { Kind = kind; }
    }

    public class BattleOutcome
    {
        public bool Win;
        public int Stars, Damage, Rounds;
        /// <summary>The GC_BATTLE_ROLE_DATA body and the GC_BATTLE_RECORD pages (Session.SendFight sends them).</summary>
        public Out RoleData;
        public List<Out> Records = new List<Out>();
    }

    public partial class State
    {
        /// <summary>The rows of a template table with their keys, e.g. Rows("Raid", "RaidStageTmpls").</summary>
        public IEnumerable<(int Id, JsonElement Row)> Rows(string file, string table) => Table(file).TryGetProperty(table, out var t)
            ? t.EnumerateObject().Select(p => (int.Parse(p.Name), p.Value)) : Enumerable.Empty<(int, JsonElement)>();

        /// <summary>A hero's fighter with the hp, attack and defences its properties give (HeroProps, Hero.cs).</summary>
        public Fighter HeroFighter(Hero h, int position)
        {
            var t = heroTmpls.GetProperty(h.TemplateId.ToString());
            var p = HeroProps(h).ToDictionary(x => x.Item1, x => x.Item2);
            return new Fighter
            {
                Name = t.GetProperty("Name").GetString(), TemplateId = h.TemplateId, Position = position, SkillId = t.GetProperty("NormalSkillId").GetInt32(),
                AtkType = t.GetProperty("AtkType").GetInt32(), Improve = h.Improve, Hp = p[301], HpMax = p[301], Atk = p[302], PhyDef = p[304], MagDef = p[306],
            };
        }
    }

    public partial class Session
    {
        /// <summary>The client plays at most this many rounds (BattleResult.GetBattleTotalAction).</summary>
        public const int MaxRounds = 20;
        const byte HitAction = 0, BeHitAction = 3;

        static readonly Dictionary<int, System.Reflection.MethodInfo> pvpAnswers = typeof(Session)
            .GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            .SelectMany(m => m.GetCustomAttributes(typeof(OnPvpAttribute), false).Select(a => (((OnPvpAttribute)a).Kind, m)))
            .ToDictionary(x => x.Kind, x => x.m);

        /// <summary>A PvP battle: the kind's module answers it; any other kind fights the two roles' line-ups.</summary>
        [On(CG_START_PVP_BATTLE)]
        void PvpBattle(In r)
        {
            long uuid = r.Long();
            int kind = r.Int();
            if (pvpAnswers.TryGetValue(kind, out var answer))
            {
                answer.Invoke(this, new object[] { uuid });
                return;
            }
            var other = state.FindRole(uuid);
            if (other == null || other == role)
            {
                Send(GC_FAILED_MSG, new Out().Str("No such opponent.").Str(""));
                return;
            }
            Fight(0, LineUp(role), other.Name, LineUp(other, true));
        }

        /// <summary>A role's team heroes at their places of the battle view (place i holds team position TeamView[i], as the
        /// set-formation window shows it); as the defender they stand at 6..11.</summary>
        public List<Fighter> LineUp(Role who, bool defender = false) => who.Heroes.Where(h => h.TeamPosition < 6)
            .Select(h => (h, place: who.TeamView?.IndexOf((byte)h.TeamPosition) ?? h.TeamPosition)).OrderBy(x => x.place)
            .Select(x => state.HeroFighter(x.h, x.place + (defender ? 6 : 0))).ToList();

        /// <summary>A raid stage's monsters, as many as a new role fields (Hero TeamPositionTmpls open at level 1): the
        /// monster of the stage's model leads, joined by those of the raid's other stages. The difficulty group's
        /// recommended power is shared among them (see MonsterFighters), so a team of that power is an even match.</summary>
        public List<Fighter> Monsters(int stageId, int difficulty = 1)
        {
            var stage = state.Row("Raid", "RaidStageTmpls", stageId).Value;
            int raidId = stage.GetProperty("RaidId").GetInt32();
            var others = state.Rows("Raid", "RaidStageTmpls").Where(s => s.Row.GetProperty("RaidId").GetInt32() == raidId && s.Id != stageId).Select(s => s.Row.GetProperty("ModelId").GetString());
            int count = state.Rows("Hero", "TeamPositionTmpls").Count(p => p.Row.GetProperty("OpenLevel").GetInt32() <= 1);
            var models = new[] { stage.GetProperty("ModelId").GetString() }.Concat(others).Take(count).ToList();
            var groups = stage.GetProperty("DifficultyGroup");
            int power = groups[Math.Clamp(difficulty - 1, 0, groups.GetArrayLength() - 1)].GetProperty("RecomPower").GetInt32() / models.Count;
            var monsters = state.Rows("Monster", "MonsterTmpls").ToList();
            return MonsterFighters(models.Select(m => monsters.First(x => x.Row.GetProperty("ModelId").GetString() == m).Id), power, stage.GetProperty("StageName").GetString());
        }

        /// <summary>Monsters (MonsterTmpls ids) at positions 6.., each of the given power shaped as the lord's base row
        /// (a third to attack, a sixth to each defence, ten thirds as hp), with the first ordinary skill.</summary>
        public List<Fighter> MonsterFighters(IEnumerable<int> monsterIds, int power, string name)
        {
            int skill = state.Rows("Skill", "SkillTmpls").Where(s => s.Row.GetProperty("SkillType").GetInt32() == 1).Min(s => s.Id);
            return monsterIds.Select((id, i) => new Fighter
            {
                Name = name, TemplateId = id, Position = 6 + i, FighterType = 2, SkillId = skill,
                Hp = power * 10 / 3, HpMax = power * 10 / 3, Atk = power / 3, PhyDef = power / 6, MagDef = power / 6,
            }).ToList();
        }

        /// <summary>Fights the attackers (this role's side, 0..5) against the defenders (6..11) and sends GC_BATTLE_ROLE_DATA,
        /// then GC_BATTLE_RECORD; the client replays it and opens the result window of the battle kind it asked for.
        /// mapId goes to the client as the battle's map. With send false the messages wait in the outcome for SendFight,
        /// for a kind whose own result message must reach the client first.</summary>
        public BattleOutcome Fight(int mapId, List<Fighter> attackers, string defenderName, List<Fighter> defenders, int maxRounds = MaxRounds, bool send = true)
        {
            // The roles as they stand before the first blow.
            var roles = new Out().Short(1);
            foreach (var side in new[] { attackers, defenders })
            {
                roles.Short(side.Count);
                foreach (var f in side)
                {
                    roles.Str(f.Name).Int(f.Hp).Int(f.HpMax).Int(0).Int(f.TemplateId).Byte(f.Position).Int(f.FighterType).Int(f.Improve).Str("");
                }
            }
            roles.Str("");

            var o = new BattleOutcome();
            var actions = new List<Out>();
            int round = 0;
            while (round < maxRounds && attackers.Any(f => f.Alive) && defenders.Any(f => f.Alive))
            {
                round++;
                // Turns alternate: the first attacker, the first defender, the second attacker...
                var order = attackers.Select((f, i) => (f, i * 2)).Concat(defenders.Select((f, i) => (f, i * 2 + 1))).OrderBy(p => p.Item2).Select(p => p.f).ToList();
                foreach (var actor in order)
                {
                    if (!actor.Alive) continue;
                    bool mine = attackers.Contains(actor);
                    var target = (mine ? defenders : attackers).Where(f => f.Alive).OrderBy(f => f.Position).FirstOrDefault();
                    if (target == null) break;
                    int def = actor.AtkType == 2 ? target.MagDef : target.PhyDef;
                    int damage = Math.Min(target.Hp, Math.Max(actor.Atk / 10, actor.Atk - def / 2));
                    target.Hp -= damage;
                    if (mine) o.Damage += damage;
                    var a = new Out().Short(1);
                    Action(a, actor, mine, round, actor.SkillId, 0, HitAction);
                    a.Short(1);
                    Action(a, target, !mine, round, actor.SkillId, -damage, BeHitAction);
                    actions.Add(a.Str(""));
                }
            }
            o.Rounds = round;
            o.Win = defenders.All(f => !f.Alive);
            int fallen = attackers.Count(f => !f.Alive);
            o.Stars = !o.Win ? 0 : fallen == 0 ? 3 : fallen == 1 ? 2 : 1;

            // Leader: the first fighter of a side; its name is the side's name on the battle screen.
            var lead = attackers.FirstOrDefault();
            var head = new Out().Int(mapId).Int(lead?.TemplateId ?? 0).Str(role.Name).Int(attackers.Sum(f => f.Power))
                .Int(defenders.FirstOrDefault()?.TemplateId ?? 0).Str(defenderName).Int(defenders.Sum(f => f.Power));
            head.B.WriteBytes(roles.B.GetBytes());
            // win 0 is a victory for the client (BattleController.EndBattle).
            o.RoleData = head.Byte(o.Win ? 0 : 1).Byte(o.Win ? 1 : 0).Str("");

            // The actions go in pages of the one battle (page 0); the last page says there is no more.
            const int PageSize = 100;
            for (int p = 0; p == 0 || p * PageSize < actions.Count; p++)
            {
                var page = actions.Skip(p * PageSize).Take(PageSize).ToList();
                var rec = new Out().Short(page.Count);
                foreach (var a in page) rec.B.WriteBytes(a.B.GetBytes());
                o.Records.Add(rec.Int(0).Bool((p + 1) * PageSize < actions.Count).Str(""));
            }
            if (send) SendFight(o);
            return o;
        }

        /// <summary>Sends a fight's GC_BATTLE_ROLE_DATA, then its GC_BATTLE_RECORD pages; the last page starts the replay.</summary>
        public void SendFight(BattleOutcome o)
        {
            Send(GC_BATTLE_ROLE_DATA, o.RoleData);
            foreach (var rec in o.Records) Send(GC_BATTLE_RECORD, rec);
        }

        /// <summary>One fighter's part in an action (BattleGCMessage's per-action layout).</summary>
        static void Action(Out a, Fighter f, bool left, int round, int skill, int changedHp, byte type)
        {
            a.Byte(f.Position).Byte(left ? 0 : 1).Byte(round).Int(skill).Str("").Str("").Int(changedHp).Int(f.Hp).Int(0).Int(0).Int(type)
                .Bool(changedHp != 0 && !f.Alive).Bool(false).Str("");
        }
    }
}
