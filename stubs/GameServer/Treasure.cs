// Stand-in for the game server's treasure answers: level up by feeding other treasures, refine (wash), cast
// into the CastingOutPut treasure and sale, computed from the role's treasure bag and the Item/ItemConfig tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        /// <summary>Treasures to act on: two to keep, two exp scrolls to feed, a 5-star tally to cast and the other
        /// tally (SubType 6, the line-up's last slot; a second to melt).</summary>
        void SeedTreasures(Role role)
        {
            foreach (int id in new[] { 50001, 50002, 50004, 50004, 50005, 50006 })
            {
                role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = id, BagId = 3, ItemType = 4 });
            }
            SeedTreasureChips(role);
        }

        public JsonElement Treasure(int id) => ItemRow("TreasureItemTmpls", id).Value;

        /// <summary>The exp a treasure gives when fed: its InitExp plus ExpParam% of the exp spent on it.</summary>
        public int FeedExp(Item it)
        {
            var t = Treasure(it.TemplateId);
            var ups = t.GetProperty("UpLvlExps");
            int spent = it.Exp;
            for (int l = 1; l < it.Level; l++) spent += ups.GetProperty(l.ToString()).GetInt32();
            return t.GetProperty("InitExp").GetInt32() + spent * LvlUpCost(t, "ExpParam") / 100;
        }

        public int LvlUpCost(JsonElement t, string param) =>
            ItemTable("TreasureLvlUpCosts").GetProperty(t.GetProperty("Star").GetInt32().ToString()).GetProperty(param).GetInt32();
    }

    public partial class Session
    {
        /// <summary>Feeds the picked treasures into one: their exp raises its level (UpLvlExps, up to MaxLvl) for
        /// NeedMoneyParam% of the exp in silver.</summary>
        [On(CG_ENHANCE_TREASURE)]
        void EnhanceTreasure(In r)
        {
            var it = ItemAt(3, r.Short());
            int n = r.Short();
            var fed = Enumerable.Range(0, n).Select(_ => ItemAt(3, r.Short())).ToList();
            if (it == null || n == 0 || fed.Any(f => f == null || f == it || f.WearIndex != 255))
            {
                Refuse("Select the treasures to feed first.");
                return;
            }
            var t = state.Treasure(it.TemplateId);
            var ups = t.GetProperty("UpLvlExps");
            int exp = fed.Sum(state.FeedExp), max = t.GetProperty("MaxLvl").GetInt32();
            int silver = exp * state.LvlUpCost(t, "NeedMoneyParam") / 100;
            if (role.Props[412] < silver)
            {
                Refuse("Not enough silver.");
                return;
            }
            role.Props[412] -= silver;
            SendProps(412);
            foreach (var f in fed) RemoveItem(f);
            int before = it.Level;
            it.Exp += exp;
            while (it.Level < max && it.Exp >= ups.GetProperty(it.Level.ToString()).GetInt32())
            {
                it.Exp -= ups.GetProperty(it.Level.ToString()).GetInt32();
                it.Level++;
            }
            // The client adds the level gain to the item it holds.
            Send(GC_ENHANCE_TREASURE_SUCC, new Out().Short(it.Slot).Short(it.Level - before).Int(it.Exp).Str(""));
            SendMemberProps(it.WearIndex);
        }

        /// <summary>Refines a treasure one level: TreasureJLConfs of the next level names the items and money.</summary>
        [On(CG_START_WASH_TREASURE)]
        void WashTreasure(In r)
        {
            var it = ItemAt(3, r.Short());
            if (it == null)
            {
                Refuse("Select a treasure first.");
                return;
            }
            var t = state.Treasure(it.TemplateId);
            if (it.WashLevel >= t.GetProperty("MaxJlLvl").GetInt32() || !t.GetProperty("TreasureJLConfs").TryGetProperty((it.WashLevel + 1).ToString(), out var conf))
            {
                Refuse("The treasure is fully refined.");
                return;
            }
            int need = conf.GetProperty("NeedItemCount").GetInt32(), money = conf.GetProperty("NeedMoney").GetInt32();
            int moneyKey = conf.GetProperty("NeedMoneyType").GetInt32() == 3 ? 412 : 409;
            var stack = role.Items.FirstOrDefault(i => i.BagId == 1 && i.TemplateId == conf.GetProperty("NeedItemId").GetInt32());
            if (need > 0 && (stack?.Count ?? 0) < need)
            {
                Refuse("Not enough refine stones.");
                return;
            }
            if (role.Props[moneyKey] < money)
            {
                Refuse(moneyKey == 412 ? "Not enough silver." : "Not enough gold.");
                return;
            }
            role.Props[moneyKey] -= money;
            SendProps(moneyKey);
            if (need > 0) TakeItem(stack, need);
            // The client raises the wash level of the item it holds.
            it.WashLevel++;
            Send(GC_WASH_TREASURE_SUCC, new Out().Short(it.Slot).Str(""));
        }

        /// <summary>Casts a 5-star treasure into its CastingOutPut for gold (ItemConfig CastingCostList by refine
        /// level); the exp spent on it carries over to the new one's levels.</summary>
        [On(CG_TREASURE_CASTING)]
        void CastTreasure(In r)
        {
            var it = ItemAt(3, r.Short());
            var t = it == null ? (JsonElement?)null : state.Treasure(it.TemplateId);
            if (t == null || t.Value.GetProperty("Star").GetInt32() != 5 || state.ItemRow("TreasureItemTmpls", t.Value.GetProperty("CastingOutPut").GetInt32()) == null)
            {
                Refuse("This treasure cannot be cast.");
                return;
            }
            var costs = state.ItemCfg.GetProperty("CastingCostList");
            int gold = costs[Math.Min(it.WashLevel, costs.GetArrayLength() - 1)].GetInt32();
            if (role.Props[409] + role.Props[410] < gold)
            {
                Refuse("Not enough gold.");
                return;
            }
            int fromBound = Math.Min(gold, role.Props[410]);
            role.Props[410] -= fromBound;
            role.Props[409] -= gold - fromBound;
            SendProps(409, 410);
            var ups = t.Value.GetProperty("UpLvlExps");
            int spent = it.Exp;
            for (int l = 1; l < it.Level; l++) spent += ups.GetProperty(l.ToString()).GetInt32();
            it.TemplateId = t.Value.GetProperty("CastingOutPut").GetInt32();
            var target = state.Treasure(it.TemplateId);
            var newUps = target.GetProperty("UpLvlExps");
            it.Level = 1;
            while (it.Level < newUps.GetPropertyCount() && spent >= newUps.GetProperty(it.Level.ToString()).GetInt32())
            {
                spent -= newUps.GetProperty(it.Level.ToString()).GetInt32();
                it.Level++;
            }
            it.Exp = spent;
            SendItem(it);
            Send(GC_TREASURE_CASTING_SUCC, new Out().Short(it.Slot).Str(""));
        }

        /// <summary>Sells unworn treasures for their SalePrice in silver.</summary>
        [On(CG_SELL_TREASURE)]
        void SellTreasure(In r)
        {
            if (Sell(r, 3, it => state.Treasure(it.TemplateId).GetProperty("SalePrice").GetInt32()))
                Send(GC_SELL_TREASURE_RESULT, new Out().Str(""));
        }
    }
}
