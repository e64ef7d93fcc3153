// Stand-in for the game server's refinery answers: breaking equipment and treasures down and rebirthing one,
// each previewed first (what comes back) and then done, computed from the items and the Item/ItemConfig tables.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Session
    {
        /// <summary>What an item's upgrades give back: the silver spent strengthening it, refine stones for its
        /// refine exp (RefineItemTmpls AddExp each) or a treasure's refine levels (TreasureJLConfs), and exp
        /// scrolls for a treasure's spent exp.</summary>
        (int silver, Dictionary<int, int> items, Dictionary<int, int> treasures) Giveback(Item it)
        {
            var items = new Dictionary<int, int>();
            var treasures = new Dictionary<int, int>();
            var stone = state.ItemTable("RefineItemTmpls").EnumerateObject().First();
            if (it.ItemType == 3)
            {
                int star = state.ItemRow("EquipItemTmpls", it.TemplateId).Value.GetProperty("Star").GetInt32(), exp = it.RefineExp;
                for (int l = 1; l <= it.RefineLevel; l++) exp += state.ItemRow("RefineTmpls", l)?.GetProperty("NeedExps")[star - 1].GetInt32() ?? 0;
                int stones = exp / stone.Value.GetProperty("AddExp").GetInt32();
                if (stones > 0) items[int.Parse(stone.Name)] = stones;
                return (it.EnhanceCost, items, treasures);
            }
            var t = state.Treasure(it.TemplateId);
            var confs = t.GetProperty("TreasureJLConfs");
            int silver = 0;
            for (int l = 1; l <= it.WashLevel; l++)
            {
                var c = confs.GetProperty(l.ToString());
                int id = c.GetProperty("NeedItemId").GetInt32();
                items[id] = items.GetValueOrDefault(id) + c.GetProperty("NeedItemCount").GetInt32();
                silver += c.GetProperty("NeedMoney").GetInt32();
            }
            var scroll = state.ItemTable("TreasureItemTmpls").EnumerateObject().Select(p => p.Value).FirstOrDefault(x => x.GetProperty("ExpTreasure").GetBoolean());
            int scrolls = scroll.ValueKind == System.Text.Json.JsonValueKind.Undefined ? 0 : (state.FeedExp(it) - t.GetProperty("InitExp").GetInt32()) / scroll.GetProperty("InitExp").GetInt32();
            if (scrolls > 0) treasures[scroll.GetProperty("Id").GetInt32()] = scrolls;
            return (silver, items, treasures);
        }

        static Out Counts(Out o, Dictionary<int, int> counts)
        {
            o.Short(counts.Count);
            foreach (var c in counts) o.Int(c.Key).Int(c.Value).Str("");
            return o;
        }

        /// <summary>The unworn items of the bag a refinery type names (1 equipment, 2 treasures), or null.</summary>
        List<Item> RefineItems(byte type, IEnumerable<short> slots)
        {
            var items = slots.Select(s => ItemAt((byte)(type + 1), s)).ToList();
            return items.Count == 0 || (type != 1 && type != 2) || items.Any(i => i == null || i.WearIndex != 255) ? null : items;
        }

        /// <summary>Breaking down: the giveback, plus the item's sale price in silver and, for equipment, a fifth
        /// of its ComposeNeedCount in its own fragments.</summary>
        (int silver, Dictionary<int, int> items, Dictionary<int, int> chips) Breakdown(List<Item> items)
        {
            int silver = 0;
            var got = new Dictionary<int, int>();
            var chips = new Dictionary<int, int>();
            foreach (var it in items)
            {
                var g = Giveback(it);
                var t = it.ItemType == 3 ? state.ItemRow("EquipItemTmpls", it.TemplateId).Value : state.Treasure(it.TemplateId);
                silver += g.silver + t.GetProperty("SalePrice").GetInt32();
                foreach (var c in g.items) got[c.Key] = got.GetValueOrDefault(c.Key) + c.Value;
                if (it.ItemType == 3) chips[it.TemplateId] = chips.GetValueOrDefault(it.TemplateId) + t.GetProperty("ComposeNeedCount").GetInt32() / 5;
            }
            return (silver, got, chips);
        }

        void SendBreakdown(List<Item> items)
        {
            var b = Breakdown(items);
            string chips = string.Join(",", b.chips.Select(c => c.Key + ":" + c.Value));
            Send(GC_RESOVLE_EQUIP_GETS, Counts(new Out().Int(b.silver).Int(0), b.items).Str(chips == "" ? "" : "{\"CHIPS\":\"" + chips + "\"}"));
        }

        [On(CG_REQ_RESOVLE_ITEMS)]
        void ReqResolveItems(In r)
        {
            byte type = r.Byte();
            var items = RefineItems(type, Enumerable.Range(0, r.Short()).Select(_ => r.Short()).ToList());
            if (items == null) Refuse("Nothing selected to break down.");
            else SendBreakdown(items);
        }

        /// <summary>Adds to the role's stacks of bag-1 items (a new stack when it has none).</summary>
        void GiveStack(int templateId, int count)
        {
            var stack = role.Items.FirstOrDefault(i => i.BagId == 1 && i.TemplateId == templateId);
            if (stack == null) GiveItem(templateId, 1, 1, count);
            else
            {
                stack.Count += count;
                SendItem(stack);
            }
        }

        [On(CG_RESOVLE_ITEMS)]
        void ResolveItems(In r)
        {
            byte type = r.Byte();
            var items = RefineItems(type, Enumerable.Range(0, r.Short()).Select(_ => r.Short()).ToList());
            if (items == null)
            {
                Refuse("Nothing selected to break down.");
                return;
            }
            var b = Breakdown(items);
            foreach (var it in items) RemoveItem(it);
            role.Props[412] += b.silver;
            SendProps(412);
            foreach (var c in b.items) GiveStack(c.Key, c.Value);
            foreach (var c in b.chips)
            {
                role.EquipChips[c.Key] = role.EquipChips.GetValueOrDefault(c.Key) + c.Value;
                Send(GC_EQUIP_CHIP_UPDATE, new Out().Int(c.Key).Int(role.EquipChips[c.Key]).Str("").Str(""));
            }
            Send(GC_RESOVLE_RESULT, new Out().Byte(type).Byte(1).Str(""));
        }

        /// <summary>The rebirth preview: silver, treasures and items given back. The client decodes no equipment
        /// rebirth reply (GC_REBORN_EQUIP_GETS), so both kinds answer with the treasure one, whose layout holds both.</summary>
        void SendRebirth(Item it)
        {
            var g = Giveback(it);
            Send(GC_REBORN_TREASURE_GETS, Counts(Counts(new Out().Int(g.silver), g.treasures), g.items).Int(0).Str(""));
        }

        [On(CG_REQ_REBORN_ITEM)]
        void ReqRebornItem(In r)
        {
            byte type = r.Byte();
            var items = RefineItems(type, new[] { r.Short() });
            if (items == null) Refuse("Select what to rebirth first.");
            else SendRebirth(items[0]);
        }

        /// <summary>Rebirth returns an item to level 1 with no refine and gives back what its upgrades cost.</summary>
        [On(CG_REBORN_ITEM)]
        void RebornItem(In r)
        {
            byte type = r.Byte();
            var items = RefineItems(type, new[] { r.Short() });
            if (items == null)
            {
                Refuse("Select what to rebirth first.");
                return;
            }
            var it = items[0];
            var g = Giveback(it);
            if (it.Level == 1 && it.RefineLevel == 0 && it.RefineExp == 0 && it.WashLevel == 0 && it.Exp == 0)
            {
                Refuse("This item has nothing to give back.");
                return;
            }
            it.Level = 1;
            it.Exp = it.RefineLevel = it.RefineExp = it.WashLevel = it.EnhanceCost = 0;
            SendItem(it);
            role.Props[412] += g.silver;
            SendProps(412);
            foreach (var c in g.items) GiveStack(c.Key, c.Value);
            foreach (var c in g.treasures)
            {
                for (int i = 0; i < c.Value; i++) GiveItem(c.Key, 3, 4);
            }
            Send(GC_REBORN_RESULT, new Out().Byte(type).Byte(1).Str(""));
        }

        /// <summary>Bench heroes (off the team, two stars or more: HeroDefine.REFINE_MIN_STAR) by uuid, or null when one is not.</summary>
        List<Hero> RefineHeroes(IEnumerable<long> uuids)
        {
            var heroes = uuids.Select(FindHero).ToList();
            return heroes.Count == 0 || heroes.Any(h => h == null || h == role.Heroes[0] || h.TeamPosition != 255 || h.Star < 2) ? null : heroes;
        }

        /// <summary>Reads the heroes to break down; null, refused, when one may not be.</summary>
        List<Hero> ReadResolveHeroes(In r)
        {
            var heroes = RefineHeroes(Enumerable.Range(0, r.Short()).Select(_ => r.Long()).ToList());
            if (heroes == null) Refuse("Nothing selected to break down.");
            return heroes;
        }

        /// <summary>What a hero's growth cost: the exp of its levels (levelling takes as much silver as exp), and the
        /// silver and items of its break-throughs (the ImproveTmpls rows of its star up to its break level).</summary>
        (int exp, int silver, Dictionary<int, int> items) HeroGrowth(Hero h)
        {
            int exp = state.BeEatExp(h) - state.HeroTmpl(h.TemplateId).GetProperty("BeEatBaseExp").GetInt32(), silver = exp;
            var items = new Dictionary<int, int>();
            foreach (var t in state.HeroRows("ImproveTmpls").Where(t => t.GetProperty("Star").GetInt32() == h.Star && t.GetProperty("ImproveLevel").GetInt32() <= h.Improve
                && t.GetProperty("ImproveLevel").GetInt32() > 0))
            {
                silver += t.GetProperty("CostSilver").GetInt32();
                foreach (var c in t.GetProperty("CostTemp").EnumerateArray())
                    items[c.GetProperty("CostItemId").GetInt32()] = items.GetValueOrDefault(c.GetProperty("CostItemId").GetInt32()) + c.GetProperty("CostCount").GetInt32();
            }
            return (exp, silver, items);
        }

        /// <summary>Breaking heroes down: each gives its sale price (InitSellPrice) and its growth's silver and items,
        /// and as much hero spirit as its fragments that make it (ComposeCount).</summary>
        (int silver, int spirit, Dictionary<int, int> items) HeroBreakdown(List<Hero> heroes)
        {
            int silver = 0, spirit = 0;
            var items = new Dictionary<int, int>();
            foreach (var h in heroes)
            {
                var t = state.HeroTmpl(h.TemplateId);
                var g = HeroGrowth(h);
                silver += t.GetProperty("InitSellPrice").GetInt32() + g.silver;
                spirit += t.GetProperty("ComposeCount").GetInt32();
                foreach (var c in g.items) items[c.Key] = items.GetValueOrDefault(c.Key) + c.Value;
            }
            return (silver, spirit, items);
        }

        const int CurrencyHeroSpirit = 7;

        [On(CG_REQ_RESOVLE_HEROS)]
        void ReqResolveHeroes(In r)
        {
            var heroes = ReadResolveHeroes(r);
            if (heroes == null) return;
            var b = HeroBreakdown(heroes);
            Send(GC_RESOVLE_HERO_GETS, Counts(new Out().Int(b.silver).Int(b.spirit).Int(0), b.items).Short(0).Str(""));
        }

        /// <summary>Removes heroes from the role and tells the client.</summary>
        void RemoveHeroes(List<Hero> heroes)
        {
            role.Heroes.RemoveAll(heroes.Contains);
            var del = new Out().Short(heroes.Count);
            foreach (var h in heroes) del.Long(h.Uuid);
            Send(GC_HERO_DEL, del.Str(""));
        }

        [On(CG_RESOVLE_HEROS)]
        void ResolveHeroes(In r)
        {
            var heroes = ReadResolveHeroes(r);
            if (heroes == null) return;
            var b = HeroBreakdown(heroes);
            RemoveHeroes(heroes);
            Give(RewardCurrency, CurrencySilver, b.silver);
            Give(RewardCurrency, CurrencyHeroSpirit, b.spirit);
            foreach (var c in b.items) Give(RewardItem, c.Key, c.Value);
            Send(GC_RESOVLE_RESULT, new Out().Byte(0).Byte(1).Str(""));
        }

        /// <summary>A hero's rebirth gives back its growth: the silver, the break-through items, and its levels' exp as
        /// exp heroes (BeEatBaseExp each; what is short of one is lost). No gold is charged.</summary>
        (int silver, Dictionary<int, int> items, Dictionary<int, int> heroes) HeroRebirth(Hero h)
        {
            var g = HeroGrowth(h);
            var expHero = state.HeroRows("HeroTmpls").First(x => x.GetProperty("ExpHero").GetBoolean());
            var heroes = new Dictionary<int, int>();
            int n = g.exp / expHero.GetProperty("BeEatBaseExp").GetInt32();
            if (n > 0) heroes[expHero.GetProperty("Id").GetInt32()] = n;
            return (g.silver, g.items, heroes);
        }

        /// <summary>Reads the hero to rebirth: a bench hero that has grown (a level or a break-through); null, refused,
        /// when it is not.</summary>
        Hero ReadRebornHero(In r)
        {
            var h = RefineHeroes(new[] { r.Long() })?[0];
            if (h != null && (h.Level > 1 || h.Improve > 0)) return h;
            Refuse("Select what to rebirth first.");
            return null;
        }

        [On(CG_REQ_REBORN_HERO)]
        void ReqRebornHero(In r)
        {
            var h = ReadRebornHero(r);
            if (h == null) return;
            var g = HeroRebirth(h);
            Send(GC_REBORN_HERO_GETS, Counts(Counts(new Out().Int(g.silver), g.items), g.heroes).Int(0).Str(""));
        }

        /// <summary>Rebirth returns a hero to level 1 with no break-through and gives back what its growth cost.</summary>
        [On(CG_REBORN_HERO)]
        void RebornHeroAnswer(In r)
        {
            var h = ReadRebornHero(r);
            if (h == null) return;
            var g = HeroRebirth(h);
            h.Level = 1;
            h.Exp = h.Improve = 0;
            SendHeroProps(h);
            Give(RewardCurrency, CurrencySilver, g.silver);
            foreach (var c in g.items) Give(RewardItem, c.Key, c.Value);
            foreach (var c in g.heroes) Give(RewardHero, c.Key, c.Value);
            Send(GC_REBORN_RESULT, new Out().Byte(0).Byte(1).Str(""));
        }
    }
}
