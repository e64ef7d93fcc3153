// Stand-in for the game server's guild raid: the guild's current stage and its monsters' health, taken down by the
// members' battles; the stage boxes, first-clear rewards, attacks and bought attacks, inspires and the reset choice.
// A part of Session; guilds and members come from the guild core (Faction.cs), the raid rows from Raid.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Guild
    {
        /// <summary>The raid stage the members fight (0 until the raid is first opened) and its monsters' health.</summary>
        public int RaidStage;
        public List<(int TemplateId, int TotalHp, int Hp)> RaidMonsters = new List<(int, int, int)>();
        /// <summary>Stages cleared, with the boxes opened on each: slot, Reward row, the member's name.</summary>
        public readonly Dictionary<int, List<(int Index, int Reward, string Name)>> RaidBoxes = new Dictionary<int, List<(int, int, string)>>();
        /// <summary>Where tomorrow's raid starts: 0 the current map, 1 the map before it (WindowFactionMapReset).</summary>
        public int RaidResetType;
        /// <summary>The day the raid was last counted from, the stage it started from that day and the stages ever felled.</summary>
        public DateTime RaidDay;
        public int RaidFrom;
        public readonly HashSet<int> RaidKilled = new HashSet<int>();
    }

    public partial class Role
    {
        public int RaidBuys, RaidInspire;
        /// <summary>The day the role's raid attacks and buys were last counted from; when the next attack's wait began (ms).</summary>
        public DateTime GuildRaidDay;
        public long RaidHitFrom;
        /// <summary>The random event (a GuildRandomEventTmpls row, 0 for none) the role met and when it goes (ms).</summary>
        public int RaidEvent;
        public long RaidEventEnd;
        public readonly HashSet<int> RaidFirstRewards = new HashSet<int>();
        public readonly HashSet<int> RaidBoxStages = new HashSet<int>();
    }

    public partial class Session
    {
        // Rules no table holds: attacks a day (also the most that come back), the seconds an attack takes to come back,
        // the raid monsters' health against a stage's of the same power (a guild's boss takes several attacks), the boxes
        // of a stage, how long a random event stays, the attribute an inspire raises (attack).
        const int RaidHitsADay = 3, RaidHitRecoverSeconds = 3600, RaidHpTimes = 5, RaidBoxSlots = 30, RaidEventSeconds = 1800, PropRaidHit = 468, PropRaidHitMax = 469, PropRaidRecover = 470,
            PropContrib = 452, PropAttack = 302;

        IEnumerable<(int Id, JsonElement Row)> RaidRows(string table) => state.Rows("Raid", table);

        /// <summary>The guild raid's maps in order (RaidType 7), each with its stages in chain order.</summary>
        List<(int Raid, List<int> Stages)> GuildRaids()
        {
            var chain = new List<int>();
            for (int id = I(RaidRows("RaidBaseTmpls").First().Row, "FirstGuildRaidStageId"); id != 0 && !chain.Contains(id); id = I(Stage(id), "NextStageId")) chain.Add(id);
            return chain.GroupBy(s => I(Stage(s), "RaidId")).Select(g => (g.Key, g.ToList())).ToList();
        }

        /// <summary>The guild's raid, opened at the first stage with its monsters at full health.</summary>
        Guild RaidGuild()
        {
            var g = MyGuild;
            if (g != null && g.RaidStage == 0) SetRaidStage(g, GuildRaids()[0].Stages[0]);
            if (g != null && g.RaidDay != Day(Now)) RaidDayTurn(g);
            return g;
        }

        /// <summary>A new day (not the raid's first): the raid starts again at the first stage of the current map (reset
        /// choice 0) or of the map before it (1), its monsters at full health, the day's cleared stages and boxes none.</summary>
        void RaidDayTurn(Guild g)
        {
            if (g.RaidDay != default)
            {
                var raids = GuildRaids();
                int at = raids.FindIndex(x => x.Stages.Contains(g.RaidStage));
                SetRaidStage(g, raids[Math.Max(0, at - g.RaidResetType)].Stages[0]);
                g.RaidBoxes.Clear();
                foreach (var m in g.Members) m.Role.RaidBoxStages.Clear();
            }
            g.RaidDay = Day(Now);
            g.RaidFrom = g.RaidStage;
        }

        void SetRaidStage(Guild g, int stageId)
        {
            g.RaidStage = stageId;
            g.RaidMonsters = Monsters(stageId).Select(f => (f.TemplateId, f.HpMax * RaidHpTimes, f.HpMax * RaidHpTimes)).ToList();
        }

        /// <summary>The role's attacks left (property 468): the day's, and no attacks bought, on a new day; below the most
        /// (469) one comes back every RaidHitRecoverSeconds, and 470 is the seconds until the next (0 at the most).</summary>
        void RaidHits()
        {
            if (role.GuildRaidDay != Day(Now))
            {
                role.GuildRaidDay = Day(Now);
                role.Props[PropRaidHit] = role.Props[PropRaidHitMax] = RaidHitsADay;
                role.RaidBuys = 0;
            }
            long wait = RaidHitRecoverSeconds * 1000L;
            int missing = role.Prop(PropRaidHitMax) - role.Prop(PropRaidHit);
            int back = missing <= 0 ? 0 : (int)Math.Min(missing, (Now - role.RaidHitFrom) / wait);
            role.Props[PropRaidHit] += back;
            role.RaidHitFrom = missing - back <= 0 ? Now : role.RaidHitFrom + back * wait;
            role.Props[PropRaidRecover] = missing - back <= 0 ? 0 : (int)((role.RaidHitFrom + wait - Now + 999) / 1000);
        }

        /// <summary>The stages cleared on the way to the current one: since the first (ever, with those felled before a day's
        /// reset) or since the day's start.</summary>
        List<int> ClearedStages(Guild g, bool today = false) => GuildRaids().SelectMany(x => x.Stages).SkipWhile(s => today && s != g.RaidFrom)
            .TakeWhile(s => s != g.RaidStage || g.RaidMonsters.All(m => m.Hp == 0)).Union(today ? new int[0] : g.RaidKilled).ToList();
        List<int> ClearedRaids(Guild g, bool today = false) => GuildRaids().Where(x => x.Stages.All(ClearedStages(g, today).Contains)).Select(x => x.Raid).ToList();

        static Out RaidMonsters(Out o, Guild g)
        {
            o.Short(g.RaidMonsters.Count);
            foreach (var m in g.RaidMonsters) o.Int(m.TemplateId).Int(m.TotalHp).Int(m.Hp).Str("");
            return o;
        }

        static Out Ints(Out o, ICollection<int> list)
        {
            o.Short(list.Count);
            foreach (int i in list) o.Int(i);
            return o;
        }

        /// <summary>The inspires' attack bonus (the rows up to the role's last inspire).</summary>
        int RaidInspireAttack() => RaidRows("GuildInspireTmpls").Where(x => x.Id <= role.RaidInspire).Sum(x => I(x.Row, "PropertyValue"));

        Out InspireProps(Out o)
        {
            int attack = RaidInspireAttack();
            o.Short(0).Short(attack > 0 ? 1 : 0);
            if (attack <= 0) return o;
            // A float goes big-endian, as ByteArray.ReadFloat reads it.
            o.Int(PropAttack).B.WriteBytes(BitConverter.GetBytes((float)attack).Reverse().ToArray());
            return o.Str("");
        }

        /// <summary>The raid as the guild stands: map, stage and monsters, boxes opened, first rewards taken, the next
        /// inspire, attacks bought, maps and stages cleared, the reset choice and whether the raid is open now.</summary>
        [On(CG_GUILD_RAID)]
        void GuildRaid(In r)
        {
            var g = RaidGuild();
            if (g == null) { Refuse("You are not in a guild."); return; }
            RaidHits();
            var o = RaidMonsters(new Out().Int(I(Stage(g.RaidStage), "RaidId")).Int(g.RaidStage), g).Short(g.RaidBoxes.Count);
            foreach (var box in g.RaidBoxes)
            {
                o.Int(box.Key).Short(box.Value.Count);
                foreach (var b in box.Value) o.Int(b.Index).Int(b.Reward).Str(b.Name).Str("");
                o.Str("");
            }
            var cleared = ClearedRaids(g);
            o.Int(RaidEventLeft() > 0 ? role.RaidEvent : 0).Int(RaidEventLeft()).Int(cleared.Count > 0 ? cleared.Last() : 0);
            Ints(o, role.RaidFirstRewards).Int(role.RaidInspire + 1);
            InspireProps(o).Int(role.RaidBuys);
            Ints(o, ClearedRaids(g, true));
            Ints(o, ClearedStages(g, true)).Int(g.RaidResetType).Bool(RaidOpen()).Str("");
            Send(GC_GUILD_RAID, o);
        }

        /// <summary>Seconds the role's random event has left, 0 when none.</summary>
        int RaidEventLeft() => role.RaidEvent == 0 ? 0 : (int)Math.Max(0, (role.RaidEventEnd - Now) / 1000);

        /// <summary>Whether now is within the raid's hours (GuildRadBaseTmpls StartTime to EndTime, "hh:mm").</summary>
        bool RaidOpen()
        {
            var row = RaidRows("GuildRadBaseTmpls").First().Row;
            var now = DateTime.Now.TimeOfDay;
            return now >= TimeSpan.Parse(row.GetProperty("StartTime").GetString()) && now < (row.GetProperty("EndTime").GetString() == "24:00" ? TimeSpan.FromDays(1) : TimeSpan.Parse(row.GetProperty("EndTime").GetString()));
        }

        /// <summary>The raid's properties: attacks left, their most and the seconds until one comes back.</summary>
        [On(CG_GUILD_RAID_REFRESH_PROPS)]
        void GuildRaidProps(In r)
        {
            RaidHits();
            SendProps(PropRaidHit, PropRaidHitMax, PropRaidRecover);
        }

        /// <summary>An attack on the guild's current stage: the monsters keep the health the battle leaves them; the attacker
        /// gets the stage's BattleAddGuildContribution and silver, and the one who fells the last monster its
        /// KillAddGuildContribution, when the raid goes on to the next stage. Every member online sees the new health.</summary>
        [On(CG_GUILD_BATTLE)]
        void GuildRaidBattle(In r)
        {
            int stageId = r.Int();
            var g = RaidGuild();
            if (g != null) RaidHits();
            string why = g == null ? "You are not in a guild." : !RaidOpen() ? "The guild raid is closed now."
                : stageId != g.RaidStage || g.RaidMonsters.All(m => m.Hp == 0) ? "This stage cannot be fought now."
                : role.Prop(PropRaidHit) <= 0 ? "No attacks left today." : null;
            if (why != null) { Refuse(why); return; }
            var stage = Stage(stageId);
            var mine = LineUp(role);
            foreach (var f in mine) f.Atk += f.Atk * RaidInspireAttack() / 100;
            var them = Monsters(stageId);
            for (int i = 0; i < them.Count; i++) { them[i].HpMax = g.RaidMonsters[i].TotalHp; them[i].Hp = g.RaidMonsters[i].Hp; }
            var o = Fight(I(Raid(I(stage, "RaidId")), "MapId"), mine, stage.GetProperty("StageName").GetString(), them, send: false);
            g.RaidMonsters = g.RaidMonsters.Select((m, i) => (m.TemplateId, m.TotalHp, them[i].Hp)).ToList();
            role.Props[PropRaidHit]--;
            RaidHits();
            int contrib = I(stage, "BattleAddGuildContribution");
            bool killed = o.Win;
            if (killed)
            {
                contrib += I(stage, "KillAddGuildContribution");
                g.RaidKilled.Add(stageId);
                g.RaidBoxes[stageId] = new List<(int, int, string)>();
                int next = I(stage, "NextStageId");
                if (next != 0) SetRaidStage(g, next);
                Send(GC_GUILD_RAID_KILLER_IS_ME, new Out().Str(""));
            }
            role.Props[PropContrib] = role.Prop(PropContrib) + contrib;
            var drops = new List<(int, int, int)> { (RewardCurrency, CurrencySilver, I(stage, "DropSilver")) };
            Send(GC_RAID_DROP_INFO, Drops(new Out(), drops).Int(0).Str(""));
            Give(RewardCurrency, CurrencySilver, I(stage, "DropSilver"));
            SendProps(PropRaidHit, PropRaidRecover, PropContrib);
            foreach (var s in state.Online.Where(s => g.Member(s.Role) != null))
                s.Send(GC_GUILD_UPDATE_HP, RaidMonsters(new Out().Int(I(Stage(g.RaidStage), "RaidId")).Int(g.RaidStage), g).Str(""));
            // After an attack the role meets one of the random events, when none is on.
            if (RaidEventLeft() == 0)
            {
                var events = RaidRows("GuildRandomEventTmpls").Select(x => x.Id).ToList();
                role.RaidEvent = events[Random.Shared.Next(events.Count)];
                role.RaidEventEnd = Now + RaidEventSeconds * 1000L;
                Send(GC_GUILD_UPDATE_RANDOM_EVENT, new Out().Int(role.RaidEvent).Int(RaidEventLeft()).Str(""));
            }
            SendFight(o);
        }

        /// <summary>Opens a box of a cleared stage: each member one box a stage, each slot once; it holds the stage's
        /// StageBox reward. Every member online sees who opened which.</summary>
        [On(CG_GUILD_RECIEVE_BOX)]
        void GuildRaidBox(In r)
        {
            int stageId = r.Int(), index = r.Int();
            var g = RaidGuild();
            string why = g == null ? "You are not in a guild." : !g.RaidBoxes.TryGetValue(stageId, out var boxes) ? "Clear the stage first."
                : role.RaidBoxStages.Contains(stageId) ? "You have opened a box of this stage already."
                : index < 0 || index >= RaidBoxSlots || boxes.Any(b => b.Index == index) ? "This box is taken." : null;
            if (why != null) { Refuse(why); return; }
            int reward = I(Stage(stageId), "StageBox");
            g.RaidBoxes[stageId].Add((index, reward, role.Name));
            role.RaidBoxStages.Add(stageId);
            GiveReward(reward);
            foreach (var s in state.Online.Where(s => g.Member(s.Role) != null))
                s.Send(GC_GUILD_BOX_UPDATE, new Out().Int(stageId).Int(index).Int(reward).Str(role.Name).Str("").Str(""));
        }

        /// <summary>Takes the role's random event: its GiveReward for the first ExchangeCost (items, 0) or the second (gold, 1).</summary>
        [On(CG_GUILD_BUY_RANDOM_EVENT)]
        void GuildRaidBuyEvent(In r)
        {
            int id = r.Int(), type = r.Int();
            var row = state.Row("Raid", "GuildRandomEventTmpls", id);
            var cost = row?.GetProperty("ExchangeCost").EnumerateArray().ElementAtOrDefault(type);
            string why = row == null || id != role.RaidEvent || RaidEventLeft() == 0 ? "This event is over."
                : cost?.ValueKind != JsonValueKind.Object ? "No such exchange."
                : !Take(I(cost.Value, "RewardType"), I(cost.Value, "Id"), I(cost.Value, "Count")) ? (type == 0 ? "Not enough items." : "Not enough gold.") : null;
            if (why != null) { Refuse(why); return; }
            role.RaidEvent = 0;
            foreach (var g in row.Value.GetProperty("GiveReward").EnumerateArray()) Give(I(g, "RewardType"), I(g, "Id"), I(g, "Count"));
            Send(GC_GUILD_BUY_RANDOM_EVENT_SUCC, new Out().Int(id).Int(type).Str(""));
        }

        /// <summary>A cleared map's first-clear reward (FristFinishReward), once a member.</summary>
        [On(CG_GUILD_RECIEVE_FIRST_REWARD)]
        void GuildRaidFirstReward(In r)
        {
            int raidId = r.Int();
            var g = RaidGuild();
            string why = g == null ? "You are not in a guild." : !ClearedRaids(g).Contains(raidId) ? "Clear this map first."
                : role.RaidFirstRewards.Contains(raidId) ? "You have taken this reward already." : null;
            if (why != null) { Refuse(why); return; }
            role.RaidFirstRewards.Add(raidId);
            GiveReward(I(Raid(raidId), "FristFinishReward"));
            Send(GC_GUILD_RECIEVE_FIRST_REWARD_SUCC, new Out().Int(raidId).Str(""));
        }

        /// <summary>An inspire (GuildInspireTmpls, in order): its price paid, its contribution given, the attack bonus of
        /// every inspire so far sent.</summary>
        [On(CG_GUILD_INSPIRE)]
        void GuildRaidInspire(In r)
        {
            int id = r.Int();
            var row = state.Row("Raid", "GuildInspireTmpls", id);
            string why = RaidGuild() == null ? "You are not in a guild." : row == null || id != role.RaidInspire + 1 ? "No more inspires."
                : !Pay(I(row.Value, "CostMoneyType"), I(row.Value, "CostMoneyCount")) ? "Not enough gold." : null;
            if (why != null) { Refuse(why); return; }
            role.RaidInspire = id;
            role.Props[PropContrib] = role.Prop(PropContrib) + I(row.Value, "AddContribution");
            SendProps(PropContrib);
            Send(GC_GUILD_UPDATE_INSPIRE, new Out().Int(id + 1).Str(""));
            Send(GC_GUILD_UPDATE_INSPIRE_PROP, InspireProps(new Out()).Str(""));
        }

        /// <summary>Buys an attack at the next GuildBuyTimesTmpls row's price; as many buys as rows.</summary>
        [On(CG_GUILD_BUY_TIMES)]
        void GuildRaidBuyTimes(In r)
        {
            var g = RaidGuild();
            if (g != null) RaidHits();
            var row = state.Row("Raid", "GuildBuyTimesTmpls", role.RaidBuys + 1);
            string why = g == null ? "You are not in a guild." : row == null ? "No more attacks to buy today."
                : !Pay(CurrencyGold, I(row.Value, "Cost")) ? "Not enough gold." : null;
            if (why != null) { Refuse(why); return; }
            role.RaidBuys++;
            role.Props[PropRaidHit]++;
            RaidHits();
            SendProps(PropRaidHit, PropRaidRecover);
            Send(GC_GUILD_UPDATE_BUY_TIMES, new Out().Int(role.RaidBuys).Str(""));
        }

        /// <summary>The leader or a deputy chooses where tomorrow's raid starts: the current map (0) or the one before (1).</summary>
        [On(CG_GUILD_RAID_RESET)]
        void GuildRaidReset(In r)
        {
            int type = r.Int();
            if (Officer(2, "reset the raid") == null) return;
            if (type != 0 && type != 1) { Refuse("No such reset."); return; }
            MyGuild.RaidResetType = type;
            Send(GC_GUILD_RAID_RESET_SUCC, new Out().Int(type).Str(""));
        }
    }
}
