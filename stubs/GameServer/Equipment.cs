// Stand-in for the game server's equipment answers: the team's worn equipment, strengthen, refine, star-up,
// compose from fragments and sale, computed from the role's items and the Item/ItemConfig tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Item
    {
        /// <summary>The item's slot index in its bag, kept while it lives (-1 until the bag is first sent).</summary>
        public short Slot = -1;
        public int Level = 1, Exp, RefineLevel, RefineExp, EnhanceCost, Star, StarExp, WashLevel;
        /// <summary>The team member wearing it (255: nobody) and the member's equipment slot.</summary>
        public byte WearIndex = 255, WearSlot;
    }

    public partial class Role
    {
        /// <summary>Equipment fragments by the equipment template they make.</summary>
        public Dictionary<int, int> EquipChips = new Dictionary<int, int>();
    }

    public partial class State
    {
        /// <summary>The team's equipment slots (Formation IndexSubTypePairs: slot → SubType; 4 and 5 hold treasures).</summary>
        public static readonly int[] SlotSubTypes = { 2, 1, 4, 3, 5, 6 };
        public const int TeamSize = 6;

        JsonElement itemRoot, itemConfRoot;
        public JsonElement ItemTable(string table)
        {
            if (itemRoot.ValueKind == JsonValueKind.Undefined)
            {
                string dir = Path.Combine(Program.ResourcesDir, "Data", "Templates");
                itemRoot = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "Item.json"))).RootElement;
                itemConfRoot = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "ItemConfig.json"))).RootElement;
            }
            return itemRoot.TryGetProperty(table, out var t) ? t : itemConfRoot.GetProperty(table);
        }

        public JsonElement? ItemRow(string table, int id) => ItemTable(table).TryGetProperty(id.ToString(), out var row) ? row : (JsonElement?)null;

        public JsonElement ItemCfg => ItemTable("CfgTmpls").EnumerateObject().First().Value;

        /// <summary>The role's starting kit: more pieces than the defaults (ItemConfig), refine and star stones and
        /// fragments to act on (two full sets: a cap, and a second spear with chips left for two star-ups); the lord
        /// wears the best weapon, hat, clothes and necklace.</summary>
        public void SeedEquipment(Role role)
        {
            foreach (int id in new[] { 40103, 40001, 40101, 40102 })
            {
                role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = id, BagId = 2, ItemType = 3 });
            }
            foreach (int subType in new[] { 1, 2, 3, 4 })
            {
                var it = role.Items.Where(i => i.BagId == 2 && ItemRow("EquipItemTmpls", i.TemplateId)?.GetProperty("SubType").GetInt32() == subType).OrderByDescending(i => i.TemplateId).First();
                it.WearIndex = 0;
                it.WearSlot = (byte)Array.IndexOf(SlotSubTypes, subType);
            }
            int stone = ItemTable("EquipStarBaseTmpls").EnumerateObject().First().Value.GetProperty("ItemId").GetInt32();
            role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = stone, BagId = 1, ItemType = 1, Count = 25 });
            role.EquipChips[40103] = 42;
            role.EquipChips[40002] = 10;
            SeedTreasures(role);
        }
    }

    public partial class Session
    {
        /// <summary>Adds an item to a bag at the lowest free slot and tells the client.</summary>
        Item GiveItem(int templateId, byte bag, byte type, int count = 1)
        {
            var it = new Item { Uuid = state.NewId().ToString(), TemplateId = templateId, BagId = bag, ItemType = type, Count = count };
            var used = role.Items.Where(i => i.BagId == bag).Select(i => i.Slot).ToHashSet();
            while (used.Contains(++it.Slot)) { }
            role.Items.Add(it);
            SendItem(it);
            return it;
        }

        /// <summary>Takes count of an item stack; an emptied stack leaves the bag.</summary>
        void TakeItem(Item it, int count)
        {
            it.Count -= count;
            if (it.Count > 0) SendItem(it);
            else RemoveItem(it);
        }

        Item ItemAt(byte bag, int slot) => role.Items.FirstOrDefault(i => i.BagId == bag && i.Slot == slot);

        /// <summary>Sent after the role's data on entering: the equipment fragments and the team (members and their
        /// worn equipment).</summary>
        void SendEquipment()
        {
            var chips = new Out().Short(role.EquipChips.Count);
            foreach (var c in role.EquipChips) chips.Int(c.Key).Int(c.Value).Str("");
            Send(GC_EQUIP_CHIPS, chips.Str(""));
            SendTeam();
        }

        void SendTeam()
        {
            // The team positions, then the cheer positions (the line-up reads both, -1 for an empty one).
            var team = new Out().Short(2 * State.TeamSize);
            for (int p = 0; p < 2 * State.TeamSize; p++) team.Long(role.Heroes.FirstOrDefault(h => h.TeamPosition == p)?.Uuid ?? -1);
            team.Short(State.TeamSize);
            for (int p = 0; p < State.TeamSize; p++)
            {
                team.Short(State.SlotSubTypes.Length);
                for (int s = 0; s < State.SlotSubTypes.Length; s++)
                {
                    team.Str(role.Items.FirstOrDefault(i => i.WearIndex == p && i.WearSlot == s)?.Uuid ?? "");
                }
                team.Short(0).Str("");
            }
            role.TeamView ??= Enumerable.Range(0, State.TeamSize).Select(p => (byte)p).ToList();
            team.Short(role.TeamView.Count);
            foreach (byte v in role.TeamView) team.Byte(v);
            Send(GC_TEAM, team.Str(""));
        }

        /// <summary>Puts an unworn item (or, with an empty uuid, nothing) on a team member's slot; what was there
        /// comes off.</summary>
        [On(CG_TEAM_CHANGE_EQUIP)]
        void TeamChangeEquip(In r)
        {
            byte member = r.Byte(), slot = r.Byte();
            string uuid = r.Str();
            var it = uuid == "" ? null : role.Items.FirstOrDefault(i => i.Uuid == uuid && i.BagId >= 2);
            if (member >= State.TeamSize || slot >= State.SlotSubTypes.Length || uuid != "" && it == null)
            {
                Refuse("Nothing selected to wear.");
                return;
            }
            var old = role.Items.FirstOrDefault(i => i.WearIndex == member && i.WearSlot == slot);
            if (old != null)
            {
                old.WearIndex = 255;
                SendItem(old);
            }
            if (it != null)
            {
                it.WearIndex = member;
                it.WearSlot = slot;
                SendItem(it);
            }
            Send(GC_TEAM_CHANGE_EQUIP_SUCC, new Out().Byte(member).Byte(slot).Str(uuid).Str(""));
            SendMemberProps(member);
        }

        /// <summary>Sends again the properties of the hero in a team position, whose worn pieces' stats changed.</summary>
        void SendMemberProps(int member)
        {
            var h = role.Heroes.FirstOrDefault(x => x.TeamPosition == member && member < State.TeamSize);
            if (h != null) SendHeroProps(h);
        }

        [On(CG_ENHANCE_EQUIP)]
        void EnhanceEquip(In r)
        {
            short slot = r.Short(), times = r.Short();
            var it = ItemAt(2, slot);
            if (it == null)
            {
                Refuse("Nothing selected to strengthen.");
                return;
            }
            int done = Strengthen(it, times, out string stop);
            if (done == 0)
            {
                Refuse(stop);
                return;
            }
            SendProps(412);
            SendItem(it);
            Send(GC_ENHANCE_EQUIP_SUCC, new Out().Short(it.Slot).Short(it.Level).Short(0).Short(done).Str(""));
            SendMemberProps(it.WearIndex);
        }

        /// <summary>Strengthens up to `times` levels, each taking its silver (EquipEnhanceConfs by quality and
        /// SubType); the cap is twice the role's level. Returns the levels done; `stop` says why it stopped.</summary>
        int Strengthen(Item it, int times, out string stop)
        {
            var tmpl = state.ItemRow("EquipItemTmpls", it.TemplateId).Value;
            var costs = state.ItemTable("EquipEnhanceConfs").GetProperty(tmpl.GetProperty("Quality").GetInt32().ToString())
                .GetProperty(tmpl.GetProperty("SubType").GetInt32().ToString()).GetProperty("CostMoneys");
            int done = 0, cap = role.Level * 2;
            stop = null;
            for (; done < times; done++)
            {
                if (it.Level >= cap || it.Level > costs.GetArrayLength()) { stop = "The equipment has reached its level cap."; break; }
                int cost = costs[it.Level - 1].GetInt32();
                if (role.Props[412] < cost) { stop = "Not enough silver."; break; }
                role.Props[412] -= cost;
                it.EnhanceCost += cost;
                it.Level++;
            }
            return done;
        }

        /// <summary>Feeds refine stones (RefineItemTmpls AddExp each) into an item; each RefineTmpls level needs
        /// NeedExps[star - 1], up to the ItemConfig EquipRefineMaxLevel.</summary>
        [On(CG_EQUIP_REFINE)]
        void EquipRefine(In r)
        {
            int stoneSlot = r.Int(), count = r.Int(), slot = r.Int();
            var it = ItemAt(2, slot);
            var stone = ItemAt(1, stoneSlot);
            var add = stone == null ? null : state.ItemRow("RefineItemTmpls", stone.TemplateId);
            int max = state.ItemCfg.GetProperty("EquipRefineMaxLevel").GetInt32();
            if (it == null || add == null || count <= 0 || stone.Count < count)
            {
                Refuse("No refine stone selected.");
                return;
            }
            if (it.RefineLevel >= max)
            {
                Refuse("The equipment is fully refined.");
                return;
            }
            int star = state.ItemRow("EquipItemTmpls", it.TemplateId).Value.GetProperty("Star").GetInt32();
            TakeItem(stone, count);
            it.RefineExp += add.Value.GetProperty("AddExp").GetInt32() * count;
            while (it.RefineLevel < max)
            {
                var row = state.ItemRow("RefineTmpls", it.RefineLevel + 1);
                int need = row?.GetProperty("NeedExps")[star - 1].GetInt32() ?? int.MaxValue;
                if (it.RefineExp < need) break;
                it.RefineExp -= need;
                it.RefineLevel++;
            }
            SendItem(it);
            Send(GC_EQUIP_REFINE_RESULT, new Out().Int(it.Slot).Int(it.RefineLevel).Int(it.RefineExp).Str(""));
        }

        JsonElement? StarRow(Item it, int star) => state.ItemTable("EquipStarTmpls").EnumerateObject().Select(p => p.Value)
            .Where(t => t.GetProperty("EquipId").GetInt32() == it.TemplateId && t.GetProperty("Level").GetInt32() == star)
            .Select(t => (JsonElement?)t).FirstOrDefault();

        /// <summary>Adds star exp for star stones (way 0) or stones and gold (way 1), up to the star's MaxExp.</summary>
        [On(CG_EQUIP_STAR_ADD_EXP)]
        void EquipStarAddExp(In r)
        {
            short slot = r.Short();
            int way = r.Int();
            var it = ItemAt(2, slot);
            var row = it == null ? null : StarRow(it, it.Star);
            if (row == null || it.StarExp >= row.Value.GetProperty("MaxExp").GetInt32())
            {
                Refuse("This equipment cannot take more star exp.");
                return;
            }
            var t = row.Value;
            int stoneId = state.ItemTable("EquipStarBaseTmpls").EnumerateObject().First().Value.GetProperty("ItemId").GetInt32();
            int stones = t.GetProperty(way == 0 ? "CostItemCount" : "GoldUpCostItemCount").GetInt32(), gold = way == 0 ? 0 : t.GetProperty("CostGoldCount").GetInt32();
            var stack = role.Items.FirstOrDefault(i => i.BagId == 1 && i.TemplateId == stoneId);
            if ((stack?.Count ?? 0) < stones)
            {
                Refuse("Not enough star stones.");
                return;
            }
            if (role.Props[409] + role.Props[410] < gold)
            {
                Refuse("Not enough gold.");
                return;
            }
            int fromBound = Math.Min(gold, role.Props[410]);
            role.Props[410] -= fromBound;
            role.Props[409] -= gold - fromBound;
            if (gold > 0) SendProps(409, 410);
            TakeItem(stack, stones);
            int add = Math.Min(t.GetProperty("AddExp").GetInt32(), t.GetProperty("MaxExp").GetInt32() - it.StarExp);
            it.StarExp += add;
            SendItem(it);
            Send(GC_EQUIP_STAR_ADD_EXP_SUCC, new Out().Short(it.Slot).Int(add).Bool(false).Str(""));
        }

        /// <summary>A star full of exp goes up a star for UpCostChipCount of the item's fragments.</summary>
        [On(CG_EQUIP_STAR_UP)]
        void EquipStarUp(In r)
        {
            var it = ItemAt(2, r.Short());
            var row = it == null ? null : StarRow(it, it.Star);
            if (row == null || StarRow(it, it.Star + 1) == null || it.StarExp < row.Value.GetProperty("MaxExp").GetInt32())
            {
                Refuse("The star exp is not full yet.");
                return;
            }
            int need = row.Value.GetProperty("UpCostChipCount").GetInt32();
            role.EquipChips.TryGetValue(it.TemplateId, out int have);
            if (have < need)
            {
                Refuse("Not enough fragments.");
                return;
            }
            role.EquipChips[it.TemplateId] = have - need;
            Send(GC_EQUIP_CHIP_UPDATE, new Out().Int(it.TemplateId).Int(have - need).Str("").Str(""));
            it.Star++;
            it.StarExp = 0;
            SendItem(it);
            Send(GC_EQUIP_STAR_UP_SUCC, new Out().Short(it.Slot).Int(it.Star).Str(""));
        }

        /// <summary>ComposeNeedCount fragments of an equipment make one piece of it.</summary>
        [On(CG_COMPOSE_ITEM)]
        void ComposeItem(In r)
        {
            int id = r.Int();
            if (state.Row("Item", "AwakeItemTmpls", id) != null) { ComposeAwakeItem(id, false); return; }
            var tmpl = state.ItemRow("EquipItemTmpls", id);
            role.EquipChips.TryGetValue(id, out int have);
            int need = tmpl?.GetProperty("ComposeNeedCount").GetInt32() ?? int.MaxValue;
            if (have < need)
            {
                Refuse("Not enough fragments.");
                return;
            }
            role.EquipChips[id] = have - need;
            Send(GC_EQUIP_CHIP_UPDATE, new Out().Int(id).Int(have - need).Str("").Str(""));
            GiveItem(id, 2, 3);
            Send(GC_COMPOSE_ITEM_SUCC, new Out().Str(""));
        }

        /// <summary>Sells the picked unworn items of a bag (slots as the sale windows write them), each for its price
        /// in silver; nothing picked, or a worn piece, is refused.</summary>
        bool Sell(In r, byte bag, Func<Item, int> price)
        {
            int n = r.Short();
            var items = Enumerable.Range(0, n).Select(_ => ItemAt(bag, r.Int())).ToList();
            if (n == 0 || items.Any(i => i == null || i.WearIndex != 255))
            {
                Refuse("Nothing selected to sell.");
                return false;
            }
            foreach (var it in items)
            {
                role.Props[412] += price(it);
                RemoveItem(it);
            }
            SendProps(412);
            return true;
        }

        /// <summary>Sells unworn equipment for its SalePrice plus EquipSellEnhanceFactor of the silver spent on it.</summary>
        [On(CG_SELL_EQUIP)]
        void SellEquip(In r)
        {
            double factor = state.ItemCfg.GetProperty("EquipSellEnhanceFactor").GetDouble();
            if (Sell(r, 2, it => state.ItemRow("EquipItemTmpls", it.TemplateId).Value.GetProperty("SalePrice").GetInt32() + (int)(it.EnhanceCost * factor)))
                Send(GC_SELL_EQUIP_RESULT, new Out().Str(""));
        }
    }
}
