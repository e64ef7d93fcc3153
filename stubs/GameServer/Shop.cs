// Stand-in for the game server's shops: the goods list, buying and refreshing of every shop type
// (Assets.Scripts.Game.Manager.ShopType), with the goods of Shop.json GoodsTmpls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Purchases per (shop type, goods id): how many, and when last (ms).</summary>
        public Dictionary<(int Shop, int Goods), (int Count, long Time)> ShopBuys = new Dictionary<(int, int), (int, long)>();
        /// <summary>The goods a refreshing shop shows now, per shop type.</summary>
        public Dictionary<int, List<int>> ShopShelves = new Dictionary<int, List<int>>();
        /// <summary>Paid refreshes per shop type: how many, and when last (ms).</summary>
        public Dictionary<int, (int Count, long Time)> ShopRefreshes = new Dictionary<int, (int, long)>();
    }

    public partial class Session
    {
        // Buy limit types (BuyLimitType): none, daily, weekly, forever, daily by VIP level.
        const int LimitNone = 1, LimitDaily = 2, LimitWeekly = 3, LimitVipDaily = 5;
        // What no table holds: refreshes a day, and how many goods a refreshing shop shows.
        const int ShopDailyRefreshes = 10, ShelfSize = 6;
        const int ShopCommon = 1, ShopSpecial = 3, ShopHalfPrice = 7, ShopPoints = 10, ShopGranary = 11, ShopAwake = 12, ShopTreasureHole = 15;

        /// <summary>A goods row of Shop.json. ShopParams holds, by position (a missing one takes the default):
        /// [0] shop type (0: the common shop), or, in a row that names its shop in a Shop field, the number that shop's
        /// client row reads there (the treasure hole's goods: the points a purchase gives), [1] items a purchase (1),
        /// [2] buy limit type (daily by VIP level when BuyVipLimitCounts is given, else none), [3] buy limit count (0),
        /// [4] least level, [5] least VIP level, [6] cost item id, [7] cost item count, [8] discounted price in tenths of
        /// the price (0: none), [9] stars of the role's best trial run needed (the unique shop's gifts; 0: none), [10] the
        /// carnival day of a half-price goods (shop 7), [11] how many of it the whole server may buy.</summary>
        sealed class Goods
        {
            public int Id, Shop, Points, ItemType, ItemId, Currency, PerBuy, LimitType, Limit, MinLevel, MinVip, CostItem, CostItemCount, Tenths, NeedStars, Day, ServerMost;
            public List<int> Prices, VipLimits;

            public Goods(int id, JsonElement row)
            {
                Id = id;
                ItemType = row.GetProperty("ItemType").GetInt32();
                ItemId = row.GetProperty("ItemId").GetInt32();
                Currency = row.GetProperty("CurrencyType").GetInt32();
                Prices = row.GetProperty("Prices").EnumerateArray().Select(x => x.GetInt32()).ToList();
                VipLimits = row.GetProperty("BuyVipLimitCounts").EnumerateArray().Select(x => x.GetInt32()).ToList();
                var p = row.GetProperty("ShopParams").EnumerateArray().Select(x => x.GetInt32()).ToList();
                int At(int i, int d) => i < p.Count ? p[i] : d;
                bool named = row.TryGetProperty("Shop", out var shop);
                Shop = named ? shop.GetInt32() : At(0, 0) == 0 ? ShopCommon : At(0, 0);
                Points = named ? At(0, 0) : 0;
                PerBuy = Math.Max(1, At(1, 1));
                LimitType = At(2, VipLimits.Count > 0 ? LimitVipDaily : LimitNone);
                Limit = At(3, 0);
                MinLevel = At(4, 0);
                MinVip = At(5, 0);
                CostItem = At(6, 0);
                CostItemCount = At(7, 0);
                Tenths = At(8, 0);
                NeedStars = At(9, 0);
                Day = At(10, 0);
                ServerMost = At(11, 0);
            }

            bool Escalates => (LimitType == LimitDaily || LimitType == LimitVipDaily) && Prices.Count > 0;

            /// <summary>The price of the purchase after bought ones: a daily-limited goods climbs its Prices.</summary>
            public int Price(int bought) => Prices.Count == 0 ? 0 : Escalates ? Prices[Math.Min(bought, Prices.Count - 1)] : Prices[0];

            public int CurPrice(int bought) => Tenths > 0 && !Escalates ? Price(bought) * Tenths / 10 : 0;

            /// <summary>What count purchases cost after bought ones, as the client's buy window adds it up.</summary>
            public int Cost(int bought, int count) => Escalates ? Enumerable.Range(bought, count).Sum(Price)
                : (CurPrice(bought) != 0 ? CurPrice(bought) : Price(bought)) * count;

            public int MaxBuys(int vip) => LimitType == LimitNone ? int.MaxValue
                : LimitType == LimitVipDaily ? (VipLimits.Count == 0 ? 0 : VipLimits[Math.Min(vip, VipLimits.Count - 1)]) : Limit;
        }

        /// <summary>What the role holds of a shop's price: the granary shop prices in the member's own provisions (16)
        /// or honour (any other), which the granary keeps (ItemGranaryShop); the points shop in the spread points.</summary>
        int Held(int shop, int currency) => shop == ShopPoints ? Prop(PropExpandPoints) : shop != ShopGranary ? Purse(currency)
            : currency == 16 ? role.Provisions : role.Honor;

        IEnumerable<Goods> AllGoods => state.Table("Shop").GetProperty("GoodsTmpls").EnumerateObject().Select(p => new Goods(int.Parse(p.Name), p.Value));

        /// <summary>The goods a shop type shows the role: a refreshing shop its shelf, any other all its goods.</summary>
        List<Goods> ShopGoods(int shop)
        {
            var all = AllGoods.Where(g => g.Shop == shop).ToList();
            if (!role.ShopShelves.TryGetValue(shop, out var shelf)) return all;
            return shelf.Select(id => all.FirstOrDefault(g => g.Id == id)).Where(g => g != null).ToList();
        }

        static long NextMidnight => new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeMilliseconds();
        static DateTime Day(long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime.Date;
        static DateTime WeekStart(long ms) => Day(ms).AddDays(-(((int)Day(ms).DayOfWeek + 6) % 7));

        /// <summary>Purchases counted now: a daily limit starts again each day, a weekly one each Monday.</summary>
        int Bought(int shop, Goods g)
        {
            if (!role.ShopBuys.TryGetValue((shop, g.Id), out var b)) return 0;
            bool daily = g.LimitType == LimitDaily || g.LimitType == LimitVipDaily;
            if (daily && Day(b.Time) != Day(Now) || g.LimitType == LimitWeekly && WeekStart(b.Time) != WeekStart(Now)) return 0;
            return b.Count;
        }

        /// <summary>A module's extraInfo for one goods of a shop (JSON the client reads, e.g. the half-price day); empty when none.</summary>
        partial void GoodsExtra(int shop, int goodsId, ref string extra);

        /// <summary>A shop a module prices in its own counts (the wishing tree's bags): sets paid to whether count purchases
        /// costing cost can be paid (take false), then takes them (take true); left null, the goods' currency and cost item pay.</summary>
        partial void OwnPrice(int shop, Goods g, int count, int cost, bool take, ref bool? paid);

        Out GoodsRecords(Out o, int shop, List<Goods> goods)
        {
            o.Short(goods.Count);
            foreach (var g in goods)
            {
                int bought = Bought(shop, g);
                string extra = "";
                GoodsExtra(shop, g.Id, ref extra);
                if (shop == ShopHalfPrice) extra = HalfPriceExtra(g);
                role.ShopBuys.TryGetValue((shop, g.Id), out var b);
                o.Int(g.Id).Int(bought).Long(b.Time).Int(g.PerBuy).Int(g.Price(bought)).Int(g.CurPrice(bought)).Int(g.MinLevel).Int(g.MinVip)
                    .Int(g.Id).Int(g.LimitType).Int(g.LimitType == LimitNone ? 0 : g.MaxBuys(Prop(418))).Int(0).Long(0).Long(0).Long(0).Long(0)
                    .Int(g.NeedStars).Int(0).Int(g.CostItem).Int(g.CostItemCount);
                var f = BitConverter.GetBytes(g.Tenths > 0 ? g.Tenths : 0f);
                Array.Reverse(f);
                o.B.WriteBytes(f);
                o.Str(extra);
            }
            return o;
        }

        [On(CG_GOODS_LIST)]
        void GoodsList(In r)
        {
            int shop = r.Int();
            Send(GC_GOODS_LIST_RESULT, GoodsRecords(new Out().Int(shop), shop, ShopGoods(shop)).Str(""));
        }

        /// <summary>Buys count of a goods: level, VIP level, buy limit and a half-price goods' server stock checked, the price
        /// taken in the goods' currency (and its cost item), the items given; refused as the game's failure message.</summary>
        [On(CG_BUY_GOODS)]
        void BuyGoods(In r)
        {
            int shop = r.Int(), goodsId = r.Int(), count = r.Int();
            var g = ShopGoods(shop).FirstOrDefault(x => x.Id == goodsId);
            int bought = g == null ? 0 : Bought(shop, g);
            int cost = g == null ? 0 : g.Cost(bought, count);
            bool? own = null;
            if (g != null) OwnPrice(shop, g, count, cost, false, ref own);
            string error = g == null || count <= 0 ? "This shop does not sell that."
                : role.Level < g.MinLevel ? "Your level is too low for this."
                : Prop(418) < g.MinVip ? "Your VIP level is too low for this."
                : (role.Unique?.Top ?? 0) < g.NeedStars ? "Your best trial run has too few stars for this."
                : (long)bought + count > g.MaxBuys(Prop(418)) ? "The buy limit of this item is reached."
                : shop == ShopHalfPrice && HalfPriceLeft(g) < count ? "None of these are left on the server."
                : own == false || own == null && (Held(shop, g.Currency) < cost || g.CostItem > 0 && Has(RewardItem, g.CostItem) < g.CostItemCount * count) ? "Not enough to pay for this."
                : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            if (own != null) OwnPrice(shop, g, count, cost, true, ref own);
            else
            {
                if (shop == ShopPoints)
                {
                    role.Props[PropExpandPoints] -= cost;
                    SendProps(PropExpandPoints);
                }
                else if (shop != ShopGranary) Pay(g.Currency, cost);
                else
                {
                    if (g.Currency == 16) role.Provisions -= cost; else role.Honor -= cost;
                    Send(GC_UPDATE_GUILD_PERSONAL_PROVISIONS, new Out().Int(role.Provisions).Int(role.Honor).Int(MyGuild?.Provisions ?? 0).Str(""));
                }
                if (g.CostItem > 0) Take(RewardItem, g.CostItem, g.CostItemCount * count);
            }
            role.ShopBuys[(shop, goodsId)] = (bought + count, Now);
            Give(g.ItemType, g.ItemId, g.PerBuy * count);
            if (shop == ShopTreasureHole) AddRichPoints(g.Points * count);
            if (shop == ShopHalfPrice) state.HalfPriceSold[g.Id] = state.HalfPriceSold.GetValueOrDefault(g.Id) + count;
            Send(GC_BUY_GOODS_RESULT, new Out().Int(shop).Int(g.ItemId).Int(g.PerBuy * count).Int(g.Currency).Int(cost).Int(goodsId)
                .Str(shop == ShopHalfPrice ? HalfPriceExtra(g) : ""));
            if (g.Currency == 0) GuildPropTo(role);
        }

        /// <summary>The special shop's shelf: operType 1 shows it, 2 pays a refresh for a new one.</summary>
        [On(CG_REFRESH_X_SHOP)]
        void RefreshXShop(In r) => RefreshShop(ShopSpecial, r.Int());

        [On(CG_REFRESH_SHOP)]
        void RefreshShop(In r) => RefreshShop(r.Int(), r.Int());

        /// <summary>A refreshing shop shows up to ShelfSize of its goods at random, in goods order. A refresh (operType 2) takes the
        /// shop config's refresh item if held, else its gold price, counts against the refreshes of the day and
        /// starts the new shelf's purchases at 0.</summary>
        void RefreshShop(int shop, int operType)
        {
            role.ShopRefreshes.TryGetValue(shop, out var used);
            if (Day(used.Time) != Day(Now)) used = (0, Now);
            if (operType == 2)
            {
                var cfg = state.Table("Shop").GetProperty("ShopCfgTmpls").EnumerateObject().First().Value;
                int item = cfg.GetProperty(shop == ShopAwake ? "AwakeRefreshItemId" : "MRefreshItemId").GetInt32();
                int gold = cfg.GetProperty(shop == ShopAwake ? "AwakeRefreshCostMoneyCount" : "MRefreshCostMoneyCount").GetInt32();
                string error = used.Count >= ShopDailyRefreshes ? "No refreshes are left today."
                    : Has(RewardItem, item) == 0 && Purse(1) < gold ? "Not enough gold to refresh." : null;
                if (error != null)
                {
                    Refuse(error);
                    return;
                }
                if (Has(RewardItem, item) > 0) Take(RewardItem, item, 1); else Pay(1, gold);
                role.ShopRefreshes[shop] = used = (used.Count + 1, Now);
                role.ShopShelves.Remove(shop);
                foreach (var k in role.ShopBuys.Keys.Where(k => k.Shop == shop).ToList()) role.ShopBuys.Remove(k);
            }
            if (!role.ShopShelves.ContainsKey(shop))
            {
                var rnd = new Random();
                role.ShopShelves[shop] = AllGoods.Where(g => g.Shop == shop).OrderBy(_ => rnd.Next()).Take(ShelfSize).OrderBy(g => g.Id).Select(g => g.Id).ToList();
            }
            var o = GoodsRecords(new Out(), shop, ShopGoods(shop));
            Send(GC_REFRESH_X_SHOP_RESULT, o.Int(ShopDailyRefreshes - used.Count).Long(NextMidnight).Long(NextMidnight).Str("{\"ST\":" + shop + "}"));
        }
    }
}
