// Stand-in for the game server's plunder answers: the role's treasure fragments, the other roles holding a fragment,
// plundering one (the shared battle; a win takes the fragment from the loser), five plunders at once, composing a
// treasure from its fragments and melting a treasure into a fragment of a gold treasure, from the Item tables.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Treasure fragments (TreasureDebrisItemTmpls) by id.</summary>
        public Dictionary<int, int> TreasureChips = new Dictionary<int, int>();
        /// <summary>The end of the role's truce (unix ms): nobody plunders it before.</summary>
        public long TruceUntil;
    }

    public partial class State
    {
        /// <summary>A new role's fragments: both halves of the first treasure, to compose, and one half of the second.</summary>
        void SeedTreasureChips(Role role)
        {
            var firsts = ItemTable("TreasureItemTmpls").EnumerateObject().Take(2).Select(t => t.Value.GetProperty("Debris")).ToList();
            foreach (var d in firsts[0].EnumerateArray()) role.TreasureChips[d.GetInt32()] = 1;
            role.TreasureChips[firsts[1][0].GetInt32()] = 1;
        }
    }

    public partial class Session
    {
        // A plunder costs the endurance the client shows (PlunderManager.PlunderNeedCost) and pays exp (times the level)
        // and the level's RaidDropBaseSilver (half on a loss); the five-plunder try stops at the first fragment.
        const int PlunderCost = 2, PlunderExp = 5, PlunderTries = 5;
        /// <summary>The truce's buff id, as the plunder window reads it.</summary>
        const int TruceBuff = 1;

        /// <summary>The fragment the role last looked for (CG_LOOT_DEBRIS); a plunder takes it.</summary>
        int lootDebris;

        int Chips(Role who, int debris) => who.TreasureChips.TryGetValue(debris, out var n) ? n : 0;

        /// <summary>Changes a role's count of a fragment and tells it to that role's open sessions.</summary>
        void AddChips(Role who, int debris, int count)
        {
            who.TreasureChips[debris] = Chips(who, debris) + count;
            foreach (var s in state.Online.Where(s => s.Role == who))
                s.Send(GC_CHANGE_PLUNDER_INFO, new Out().Int(debris).Int(who.TreasureChips[debris]).Str("").Str(""));
        }

        /// <summary>The fragments held, then the treasures always listed: every treasure made of fragments.</summary>
        [On(CG_REQ_PLUNDER_INFO)]
        void ReqPlunderInfo(In r)
        {
            var held = role.TreasureChips.Where(c => c.Value > 0).ToList();
            var o = new Out().Short(held.Count);
            foreach (var c in held) o.Int(c.Key).Int(c.Value).Str("");
            var all = state.ItemTable("TreasureItemTmpls").EnumerateObject().Where(t => t.Value.GetProperty("Debris").GetArrayLength() > 0).ToList();
            o.Short(all.Count);
            foreach (var t in all) o.Int(int.Parse(t.Name));
            Send(GC_REQ_PLUNDER_INFO, o.Str(""));
        }

        /// <summary>The other roles holding the fragment (those nearest in level first): their level, the plunders the
        /// role's endurance allows, their team.</summary>
        [On(CG_LOOT_DEBRIS)]
        void LootDebris(In r)
        {
            int debris = r.Int();
            if (state.ItemRow("TreasureDebrisItemTmpls", debris) == null)
            {
                Refuse("No such fragment.");
                return;
            }
            lootDebris = debris;
            var holders = state.Accounts.Values.SelectMany(a => a.Roles).Where(x => x != role && Chips(x, debris) > 0 && x.TruceUntil <= Now)
                .OrderBy(x => Math.Abs(x.Level - role.Level)).Take(5).ToList();
            var o = new Out().Short(holders.Count);
            foreach (var x in holders)
            {
                var team = x.Heroes.Where(h => h.TeamPosition < 6).OrderBy(h => h.TeamPosition).ToList();
                o.Long(x.Uuid).Str(x.Name).Str(Chips(x, debris) + " held").Int(x.Level).Int(Prop(406) / PlunderCost).Short(team.Count);
                foreach (var h in team) o.Int(h.TemplateId);
                o.Int(x.TemplateId).Str("");
            }
            Send(GC_CANLOOT_ROLELIST, o.Str(""));
        }

        /// <summary>Why the role may not plunder the fragment from foe now, or null.</summary>
        string PlunderRefusal(Role foe) =>
            foe == null || foe == role || lootDebris == 0 ? "No such opponent." :
            Chips(foe, lootDebris) == 0 ? "That role no longer holds the fragment." :
            foe.TruceUntil > Now ? "That role is under a truce." :
            Prop(406) < PlunderCost ? "Not enough endurance." : null;

        /// <summary>One plunder: the two line-ups fight; a win takes one of the fragment from the loser. The endurance,
        /// exp and silver are paid; returns the fight, the exp and silver, and the fragment taken (0: none).</summary>
        (BattleOutcome Fight, int Exp, int Silver, int Debris) Plunder(Role foe)
        {
            int map = state.Rows("Raid", "RaidTmpls").First().Row.GetProperty("MapId").GetInt32();
            var fight = Fight(map, LineUp(role), foe.Name, LineUp(foe, true), send: false);
            int exp = PlunderExp * role.Level;
            int silver = state.Row("LevelUp", "LevelUpTmpls", role.Level).Value.GetProperty("RaidDropBaseSilver").GetInt32() / (fight.Win ? 1 : 2);
            int debris = fight.Win ? lootDebris : 0;
            Take(RewardCurrency, CurrencyEndurance, PlunderCost);
            if (role.TruceUntil > Now) EndTruce();
            Give(RewardCurrency, CurrencySilver, silver);
            GiveExp(exp);
            if (debris != 0)
            {
                AddChips(foe, debris, -1);
                AddChips(role, debris, 1);
            }
            return (fight, exp, silver, debris);
        }

        /// <summary>A plunder from the list (PvP kind 2): the result and, on a win, three cards (the first, silver, is
        /// given) go out before the battle, which the result window reads after the replay.</summary>
        [OnPvp(2)]
        void PlunderFight(long foeUuid)
        {
            var foe = state.FindRole(foeUuid);
            string error = PlunderRefusal(foe);
            if (error != null)
            {
                Refuse(error);
                return;
            }
            var p = Plunder(foe);
            Send(GC_PLUNDER_RESULT, new Out().Int(p.Exp).Int(p.Silver).Int(p.Debris).Str(""));
            var cards = new Out().Short(p.Fight.Win ? 3 : 0);
            if (p.Fight.Win)
            {
                Give(RewardCurrency, CurrencySilver, p.Silver);
                for (int i = 1; i <= 3; i++) cards.Int(RewardCurrency).Int(CurrencySilver).Int(p.Silver * i).Str("");
            }
            Send(GC_PLUNDER_FANPAI_RESULT, cards.Str(""));
            SendFight(p.Fight);
        }

        /// <summary>Up to five plunders of one role (no replay), stopping at the first fragment taken or when the
        /// endurance runs out; a row a try.</summary>
        [On(CG_START_PLUNDERING)]
        void StartPlundering(In r)
        {
            int uuid = r.Int();
            var foe = state.Accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(x => (int)x.Uuid == uuid);
            string error = PlunderRefusal(foe);
            if (error != null)
            {
                Refuse(error);
                return;
            }
            var tries = new List<(int Exp, int Silver, int Debris)>();
            while (tries.Count < PlunderTries && PlunderRefusal(foe) == null)
            {
                var p = Plunder(foe);
                tries.Add((p.Exp, p.Silver, p.Debris));
                if (p.Debris != 0) break;
            }
            var o = new Out().Short(tries.Count);
            foreach (var t in tries) o.Int(RewardCurrency).Int(CurrencySilver).Int(t.Silver).Int(t.Debris).Str("");
            Send(GC_PLUNDER_MORE_RESULT, o.Int(tries[0].Exp).Int(tries[0].Silver).Str(""));
        }

        /// <summary>A truce item used (UsableItemTmpls SubType 6, its RewardId the seconds): the truce runs that much
        /// longer, and the role is told its new end (buff 1).</summary>
        void Truce(int seconds)
        {
            long until = Math.Max(role.TruceUntil, Now) + seconds * 1000L;
            if (role.TruceUntil > Now) EndTruce();
            role.TruceUntil = until;
            Send(GC_BUFF_ADD, new Out().Long(role.Uuid).Int(TruceBuff).Int(0).Long(until).Str("").Str(""));
        }

        /// <summary>Plundering ends the role's own truce (the client warns of it).</summary>
        void EndTruce()
        {
            role.TruceUntil = 0;
            Send(GC_BUFF_REMOVE, new Out().Long(role.Uuid).Int(TruceBuff).Str(""));
        }

        /// <summary>One of each of a treasure's fragments makes the treasure.</summary>
        [On(CG_GENERATE_TREASURE)]
        void GenerateTreasure(In r)
        {
            int id = r.Int();
            var t = state.ItemRow("TreasureItemTmpls", id);
            var debris = t?.GetProperty("Debris").EnumerateArray().Select(d => d.GetInt32()).ToList();
            if (debris == null || debris.Count == 0 || debris.Any(d => Chips(role, d) == 0))
            {
                Refuse("Not enough fragments to compose.");
                return;
            }
            foreach (int d in debris) role.TreasureChips[d]--;
            Give(RewardItem, id, 1);
            Send(GC_GENERATE_RESULT, new Out().Int(id).Str(""));
        }

        /// <summary>Melts an unworn treasure that CanSmelting, for ItemConfig SmeltingCost gold, into the first fragment
        /// of a gold (6-star) treasure.</summary>
        [On(CG_TREASURE_SMELTING)]
        void MeltTreasure(In r)
        {
            var it = ItemAt(3, r.Short());
            var target = state.ItemRow("TreasureItemTmpls", r.Int());
            if (it == null || it.WearIndex != 255 || !state.Treasure(it.TemplateId).GetProperty("CanSmelting").GetBoolean()
                || target?.GetProperty("Star").GetInt32() != 6)
            {
                Refuse("Select a treasure to melt first.");
                return;
            }
            if (!Pay(CurrencyGold, state.ItemCfg.GetProperty("SmeltingCost").GetInt32()))
            {
                Refuse("Not enough gold.");
                return;
            }
            RemoveItem(it);
            AddChips(role, target.Value.GetProperty("Debris")[0].GetInt32(), 1);
            Send(GC_TREASURE_SMELTING_SUCC, new Out().Str(""));
        }
    }
}
