// Stand-in for the game server's bag: item use, boxes, awakening items, and the shared give/take of currency,
// items and heroes that every module's answers use (Pay, Has, Take, Give, SendProps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Scripts.Game.Net;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Awakening items by template id (they live outside the bags).</summary>
        public Dictionary<int, int> AwakeItems = new Dictionary<int, int>();
        /// <summary>Awakening items the player marked as wanted.</summary>
        public List<int> AwakeMarks = new List<int>();
    }

    public partial class Hero
    {
        /// <summary>Awakening items put on the hero for its next awakening.</summary>
        public List<int> WornAwakeItems = new List<int>();
    }

    public partial class State
    {
        readonly Dictionary<string, JsonElement> tables = new Dictionary<string, JsonElement>();

        /// <summary>A template file's root (Resources/Data/Templates/&lt;file&gt;.json), read once.</summary>
        public JsonElement Table(string file)
        {
            if (!tables.TryGetValue(file, out var root))
                tables[file] = root = JsonDocument.Parse(File.ReadAllText(Path.Combine(Program.ResourcesDir, "Data", "Templates", file + ".json"))).RootElement;
            return root;
        }

        /// <summary>A row of a table of a template file, e.g. Row("Item", "UsableItemTmpls", 31001); null when missing.</summary>
        public JsonElement? Row(string file, string table, object id) =>
            Table(file).TryGetProperty(table, out var t) && t.TryGetProperty(id.ToString(), out var row) ? row : (JsonElement?)null;

        /// <summary>Bag (1 items, 2 equipment, 3 treasures) and item type (ItemManager.ItemType) of an item template; bag 0 if unknown.</summary>
        public (byte Bag, byte Type) ItemKind(int templateId)
        {
            foreach (var (table, bag, type) in new[] { ("CommonItemTmpls", 1, 1), ("UsableItemTmpls", 1, 2), ("EquipItemTmpls", 2, 3), ("TreasureItemTmpls", 3, 4) })
                if (Row("Item", table, templateId) != null) return ((byte)bag, (byte)type);
            return (0, 0);
        }

        /// <summary>A new hero of a template, out of the team.</summary>
        public Hero NewHero(int templateId) => NewHero(heroTmpls.GetProperty(templateId.ToString()), 255);
    }

    public partial class Session
    {
        /// <summary>Reward types (RewardConstent.RewardType) the helpers know.</summary>
        public const int RewardItem = 1, RewardHero = 2, RewardHeroFragment = 4, RewardAwakeItem = 6, RewardCurrency = 99;

        /// <summary>The role property holding a currency (RewardConstent.CurrencyRewardType), as the client's
        /// RewardManager.GetCurrencyRoleProperty maps it (0, the guild shop's price, is the guild contribution); gold (1 given, 2 charged) is spent as one purse.</summary>
        static readonly Dictionary<int, int> purses = new Dictionary<int, int>
        {
            [0] = 452, [1] = 409, [2] = 410, [3] = 412, [4] = 404, [5] = 414, [6] = 429, [7] = 432, [8] = 435, [9] = 433, [10] = 440,
            [11] = 439, [12] = 441, [13] = 442, [14] = 406, [15] = 460, [16] = 456, [27] = 476,
        };

        int Prop(int key) => role.Props.TryGetValue(key, out var v) ? v : 0;

        /// <summary>What the role holds of a currency; gold counts given and charged together.</summary>
        public int Purse(int currency) => currency == 1 || currency == 2 ? Prop(409) + Prop(410) : purses.TryGetValue(currency, out var p) ? Prop(p) : 0;

        /// <summary>What the role holds of a reward (currency, item, awakening item, hero, hero fragment).</summary>
        public int Has(int rewardType, int id) => rewardType switch
        {
            RewardCurrency => Purse(id),
            RewardItem => role.Items.Where(i => i.TemplateId == id).Sum(i => i.Count),
            RewardAwakeItem => role.AwakeItems.TryGetValue(id, out var n) ? n : 0,
            RewardHero => role.Heroes.Count(h => h.TemplateId == id),
            RewardHeroFragment => role.Spirits.TryGetValue(id, out var f) ? f : 0,
            _ => 0,
        };

        /// <summary>Takes a price in a currency and sends the changed properties; false (nothing taken) when short.
        /// Gold takes the given gold first, then the charged.</summary>
        public bool Pay(int currency, int amount) => Take(RewardCurrency, currency, amount);

        /// <summary>Takes count of a currency or an item (any stacks of the template) and sends the changes;
        /// false, with nothing taken, when the role has less.</summary>
        public bool Take(int rewardType, int id, int count)
        {
            if (count <= 0) return true;
            if (Has(rewardType, id) < count) return false;
            if (rewardType == RewardCurrency)
            {
                if (id == 1 || id == 2)
                {
                    int fromGift = Math.Min(count, Prop(409));
                    role.Props[409] = Prop(409) - fromGift;
                    role.Props[410] = Prop(410) - (count - fromGift);
                    SendProps(409, 410);
                }
                else
                {
                    role.Props[purses[id]] -= count;
                    SendProps(purses[id]);
                }
            }
            else if (rewardType == RewardItem)
            {
                foreach (var it in role.Items.Where(i => i.TemplateId == id).ToList())
                {
                    int n = Math.Min(count, it.Count);
                    it.Count -= n;
                    count -= n;
                    if (it.Count == 0) RemoveItem(it); else SendItem(it);
                    if (count == 0) break;
                }
            }
            else if (rewardType == RewardAwakeItem)
            {
                role.AwakeItems[id] -= count;
                SendAwakeItems(id);
                if (role.AwakeItems[id] == 0) role.AwakeItems.Remove(id);
            }
            else return false;
            return true;
        }

        /// <summary>Gives count of a reward and sends the changes as the client expects them: currency as changed
        /// properties, items into their bag (stacked for common and usable items, one each for equipment and
        /// treasures) by GC_ITEM_UPDATE, awakening items by GC_AWAKE_ITEM_UPDATE, heroes by GC_HERO_ADD,
        /// hero fragments by GC_HERO_SPIRIT_UPDATE.</summary>
        public void Give(int rewardType, int id, int count)
        {
            if (count <= 0) return;
            switch (rewardType)
            {
                case RewardCurrency:
                    if (!purses.TryGetValue(id, out var key)) return;
                    role.Props[key] = Prop(key) + count;
                    SendProps(key);
                    break;
                case RewardItem:
                    var (bag, type) = state.ItemKind(id);
                    if (bag == 0) return;
                    var stack = bag == 1 ? role.Items.FirstOrDefault(i => i.TemplateId == id) : null;
                    if (stack != null)
                    {
                        stack.Count += count;
                        SendItem(stack);
                        break;
                    }
                    for (int n = 0; n < (bag == 1 ? 1 : count); n++)
                    {
                        var it = new Item { Uuid = state.NewId().ToString(), TemplateId = id, BagId = bag, ItemType = type, Count = bag == 1 ? count : 1 };
                        role.Items.Add(it);
                        SendItem(it);
                    }
                    break;
                case RewardAwakeItem:
                    role.AwakeItems[id] = Has(RewardAwakeItem, id) + count;
                    SendAwakeItems(id);
                    break;
                case RewardHeroFragment:
                    role.Spirits[id] = Has(RewardHeroFragment, id) + count;
                    Send(GC_HERO_SPIRIT_UPDATE, new Out().Int(id).Int(role.Spirits[id]).Str("").Str(""));
                    break;
                case RewardHero:
                    var heroes = new Out().Short(count);
                    for (int n = 0; n < count; n++)
                    {
                        var h = state.NewHero(id);
                        role.Heroes.Add(h);
                        WriteHero(heroes, h);
                    }
                    Send(GC_HERO_ADD, heroes.Str(""));
                    break;
            }
        }

        /// <summary>Gives every reward of a Reward.json row (RewardTmpls); for a choose-one row only the one at index choice.</summary>
        public void GiveReward(int rewardId, int choice = -1)
        {
            var row = state.Row("Reward", "RewardTmpls", rewardId);
            if (row == null) return;
            int i = 0;
            foreach (var r in row.Value.GetProperty("Rewards").EnumerateArray())
            {
                if (choice < 0 || i == choice) Give(r.GetProperty("RewardType").GetInt32(), r.GetProperty("Id").GetInt32(), r.GetProperty("Count").GetInt32());
                i++;
            }
        }

        /// <summary>A 2-byte short as the client writes it (fixed width, big-endian).</summary>
        static short Short(In r) => (short)(r.Byte() << 8 | r.Byte());

        /// <summary>Uses one usable item of the item bag at a slot: its Reward.json row (RewardId) is given, all of it,
        /// one at random for a random pack (SubType 4), or the one chosen (count, from 0) for a choose-one pack (5).</summary>
        [On(CG_USE_ITEM)]
        void UseItem(In r)
        {
            byte bagId = r.Byte();
            short slot = Short(r), count = Short(r);
            var it = role.Items.FirstOrDefault(i => i.BagId == bagId && i.Slot == slot);
            var tmpl = it == null ? null : state.Row("Item", "UsableItemTmpls", it.TemplateId);
            if (tmpl == null || it.Count <= 0)
            {
                Refuse("This item cannot be used.");
                return;
            }
            int subType = tmpl.Value.GetProperty("SubType").GetInt32(), rewardId = tmpl.Value.GetProperty("RewardId").GetInt32();
            int rewards = state.Row("Reward", "RewardTmpls", rewardId)?.GetProperty("Rewards").GetArrayLength() ?? 0;
            if (subType == 5 && (count < 0 || count >= rewards))
            {
                Refuse("Choose one of the pack's rewards.");
                return;
            }
            Take(RewardItem, it.TemplateId, 1);
            if (subType == 6) Truce(rewardId);
            else GiveReward(rewardId, subType == 5 ? count : subType == 4 && rewards > 0 ? new Random().Next(rewards) : -1);
        }

        /// <summary>Breaks count awakening items down into hero souls (Shenghun, currency 9): SalePrice each.</summary>
        [On(CG_AWAKE_ITEM_DECOMPOSE)]
        void DecomposeAwakeItem(In r)
        {
            int id = r.Int(), count = r.Int();
            var tmpl = state.Row("Item", "AwakeItemTmpls", id);
            if (tmpl == null || count <= 0 || !Take(RewardAwakeItem, id, count))
            {
                Refuse("Not enough of this awakening item to break down.");
                return;
            }
            Give(RewardCurrency, 9, tmpl.Value.GetProperty("SalePrice").GetInt32() * count);
        }

        /// <summary>Composes an awakening item by its Awake.json recipe (AwakeComposeTmpls), first composing any
        /// short ingredient that has a recipe itself; each compose costs AwakeCostTempls' silver for its star.
        /// Refused, with nothing taken, when the items or the silver fall short.</summary>
        [On(CG_AWAKE_ITEM_COMPOSE_RECURSION)]
        void ComposeAwakeItem(In r) => ComposeAwakeItem(r.Int(), true);

        /// <summary>Composes an awakening item; only from the ingredients held unless recursive (CG_COMPOSE_ITEM,
        /// answered in Equipment.cs, hands awakening items here).</summary>
        void ComposeAwakeItem(int id, bool recursive)
        {
            var have = new Dictionary<int, int>(role.AwakeItems);
            int silver = 0;
            bool Plan(int item, int depth)
            {
                var recipe = state.Row("Awake", "AwakeComposeTmpls", item);
                if (recipe == null || depth > 5) return false;
                foreach (var c in recipe.Value.GetProperty("CostList").EnumerateArray())
                {
                    int need = c.GetProperty("ItemCount").GetInt32(), part = c.GetProperty("ItemId").GetInt32();
                    while (have.GetValueOrDefault(part) < need) if (!recursive || !Plan(part, depth + 1)) return false;
                    have[part] -= need;
                }
                int star = state.Row("Item", "AwakeItemTmpls", item)?.GetProperty("Star").GetInt32() ?? 0;
                silver += state.Row("Awake", "AwakeCostTempls", star)?.GetProperty("ComposeCostValue").GetInt32() ?? 0;
                have[item] = have.GetValueOrDefault(item) + 1;
                return true;
            }
            if (!Plan(id, 0) || Purse(3) < silver)
            {
                Refuse("Not enough materials or silver to compose this.");
                return;
            }
            Pay(3, silver);
            var changed = have.Keys.Union(role.AwakeItems.Keys).Where(k => have.GetValueOrDefault(k) != role.AwakeItems.GetValueOrDefault(k)).ToArray();
            foreach (int k in changed) role.AwakeItems[k] = have.GetValueOrDefault(k);
            SendAwakeItems(changed);
            foreach (int k in changed.Where(k => role.AwakeItems[k] == 0)) role.AwakeItems.Remove(k);
            Send(GC_COMPOSE_ITEM_SUCC, new Out().Str("{\"id\":" + id + "}"));
        }

        /// <summary>Puts the awakening item at index of the hero's current awakening (HeroAwakeTmpls' CostItemIds)
        /// on the hero, taking one from the role; refused when none is held or it is on already.</summary>
        [On(CG_HERO_ADD_AWAKE_ITEM)]
        void AddHeroAwakeItem(In r)
        {
            long uuid = r.Long();
            int index = r.Int();
            var hero = role.Heroes.FirstOrDefault(h => h.Uuid == uuid);
            var awake = hero == null ? null : state.Table("Awake").GetProperty("HeroAwakeTmpls").EnumerateObject()
                .Where(p => hero.AwakeId > 0 ? p.Name == hero.AwakeId.ToString()
                    : p.Value.GetProperty("HeroTempId").GetInt32() == hero.TemplateId && p.Value.GetProperty("AwakeBaseId").GetInt32() == 0)
                .Select(p => (JsonElement?)p.Value).FirstOrDefault();
            var items = awake?.GetProperty("CostItemIds").EnumerateArray().Select(x => x.GetInt32()).ToList();
            int item = items != null && index >= 0 && index < items.Count ? items[index] : 0;
            if (item == 0 || hero.WornAwakeItems.Contains(item) || !Take(RewardAwakeItem, item, 1))
            {
                Refuse("This awakening item cannot be put on.");
                return;
            }
            hero.WornAwakeItems.Add(item);
            SendAwakeInfo(hero);
        }

        /// <summary>Marks (operType 1) or unmarks (2) an awakening item the player wants; at most MarkLimit marked.</summary>
        [On(CG_HERO_AWAKE_ITEM_MARK)]
        void MarkAwakeItem(In r)
        {
            int id = r.Int(), oper = r.Int();
            if (oper == 1 && (role.AwakeMarks.Count >= MarkLimit || role.AwakeMarks.Contains(id)))
            {
                Refuse("No more awakening items can be marked.");
                return;
            }
            if (oper == 1) role.AwakeMarks.Add(id); else role.AwakeMarks.Remove(id);
            Send(GC_HERO_AWAKE_ITEM_MARK_SUCC, new Out().Int(id).Int(oper).Str(""));
        }

        /// <summary>Marked awakening items a role may keep (the client's ShopModelLocator.MaxSignNum).</summary>
        const int MarkLimit = 20;

        /// <summary>Sends the role's properties named (GC_PROPERTY_CHANGED_NUMBER, one role entry).</summary>
        public void SendProps(params int[] keys)
        {
            var o = new Out().Short(1).Long(role.Uuid).Short(keys.Length);
            foreach (int k in keys) o.Int(k).Int(Prop(k)).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        /// <summary>Gives an item that has none yet the lowest slot of its bag that is free (kept while it lives).</summary>
        void AssignSlot(Item it)
        {
            if (it.Slot >= 0) return;
            var used = role.Items.Where(i => i.BagId == it.BagId && i != it).Select(i => i.Slot).ToHashSet();
            short next = 0;
            while (used.Contains(next)) next++;
            it.Slot = next;
        }

        void SendItem(Item it) => Send(GC_ITEM_UPDATE, ItemRecord(new Out().Byte(it.BagId), it).Str(""));

        /// <summary>An item as GC_BAG_UPDATE and GC_ITEM_UPDATE write it: its slot, levels, refine, wash and wearer;
        /// equipment carries its star and star exp in the extra info.</summary>
        Out ItemRecord(Out o, Item it)
        {
            AssignSlot(it);
            string extra = it.ItemType == 3 ? "{\"STAR\":" + it.Star + ",\"EXP\":" + it.StarExp + "}" : "";
            return o.Str(it.Uuid).Short(it.Slot).Int(it.TemplateId).Byte(it.ItemType).Short(it.Count).Short(it.Level).Int(it.Exp)
                .Short(it.RefineLevel).Int(it.RefineExp).Int(it.EnhanceCost).Short(it.WashLevel).Byte(it.WearIndex).Byte(0)
                .Short(0).Short(0).Short(0).Str(extra);
        }

        /// <summary>Removes an item from its bag and its slot.</summary>
        void RemoveItem(Item it)
        {
            role.Items.Remove(it);
            Send(GC_REMOVE_ITEM, new Out().Byte(it.BagId).Short(it.Slot).Str(""));
        }

        /// <summary>The awakening items named (all when none are) with their counts now; a count of 0 removes one.</summary>
        void SendAwakeItems(params int[] ids)
        {
            var list = ids.Length == 0 ? role.AwakeItems.Keys.ToArray() : ids;
            var o = new Out().Short(list.Length);
            foreach (int id in list) o.Int(id).Int(Has(RewardAwakeItem, id)).Str("");
            Send(ids.Length == 0 ? GC_AWAKE_ITEM_INFO : GC_AWAKE_ITEM_UPDATE, o.Str(""));
        }
    }
}
