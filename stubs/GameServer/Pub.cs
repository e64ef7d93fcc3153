// Stand-in for the game server's recruiting (pub): draws of the Lottery.json lotteries, free, by item or by gold,
// once or ten times, heroes (a camp draw: hero fragments) drawn at random from the lottery's display cards; and the
// lucky buy of a camp's hero.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Free draws used per lottery id, and the day they were used on.</summary>
        public Dictionary<int, (int Used, DateTime Day)> FreeDraws = new Dictionary<int, (int, DateTime)>();
        /// <summary>Camp draws made, and the day they were made on.</summary>
        public (int Used, DateTime Day) CampDraws;
    }

    public partial class Session
    {
        // Draw kinds the client sends (HeroAction): free, paid once, ten times.
        const int DrawFree = 0, DrawOnce = 1, DrawTen = 2;
        // Lottery types (PubManager.CallType) the pub window shows.
        const int LotteryNormal = 1, LotteryPremium = 3;
        // What no table holds: camp draws a day and the luck (role property 465) each camp draw gives.
        const int CampDailyDraws = 10, LuckPerCampDraw = 10, PropLuck = 465;

        int CampLeft => CampDailyDraws - (role.CampDraws.Day == DateTime.UtcNow.Date ? role.CampDraws.Used : 0);

        JsonElement Lottery(string table) => state.Table("Lottery").GetProperty(table);

        JsonElement? LotteryRow(int id) => state.Row("Lottery", "LotteryTmpls", id);

        int FreeLeft(JsonElement lottery)
        {
            int id = lottery.GetProperty("Id").GetInt32();
            role.FreeDraws.TryGetValue(id, out var f);
            return lottery.GetProperty("DailyMaxFreeTimes").GetInt32() - (f.Day == DateTime.UtcNow.Date ? f.Used : 0);
        }

        /// <summary>The camp whose heroes the camp lottery gives today: CountryTmpls by Order, one a day in turn.</summary>
        JsonProperty CampOfDay
        {
            get
            {
                var camps = Lottery("CountryTmpls").EnumerateObject().OrderBy(p => p.Value.GetProperty("Order").GetInt32()).ToList();
                return camps[(int)(Now / 86400000 % camps.Count)];
            }
        }

        /// <summary>The pub's state: the normal lottery's free draws left today, the premium one's time to its next
        /// free draw (0 when free now), the camp of the day, the time to the next camp, and the camp lottery's free draws.</summary>
        [On(CG_LOTTERY)]
        void LotteryState(In r)
        {
            var rows = Lottery("LotteryTmpls").EnumerateObject().Select(p => p.Value).ToList();
            var normal = rows.FirstOrDefault(x => x.GetProperty("LotteryType").GetInt32() == LotteryNormal);
            var premium = rows.FirstOrDefault(x => x.GetProperty("LotteryType").GetInt32() == LotteryPremium);
            var camp = CampOfDay;
            var campLottery = LotteryRow(camp.Value.GetProperty("LotteryId").GetInt32()).Value;
            long untilFree = FreeLeft(premium) > 0 ? 0 : NextMidnight - Now;
            Send(GC_LOTTERY, new Out().Long(0).Int(FreeLeft(normal)).Long(0).Long(untilFree).Long(NextMidnight - Now).Int(CampLeft)
                .Int(int.Parse(camp.Name)).Int(10).Int(FreeLeft(campLottery)).Str(""));
        }

        /// <summary>A draw: free (today's free draws counted), once or ten times paid with the lottery's cost item
        /// when held, else its gold (CostGold, TenCostGold); refused when neither is enough. Each draw gives a hero
        /// of the lottery's display cards at random (a camp draw: a fragment of it, the draws counted and luck given)
        /// and the lottery's silver.</summary>
        [On(CG_LOTTERY_CHOOSE)]
        void LotteryDraw(In r)
        {
            int id = r.Int(), kind = r.Byte();
            var row = LotteryRow(id);
            if (row == null)
            {
                Refuse("No such recruiting.");
                return;
            }
            var lottery = row.Value;
            int times = kind == DrawTen ? 10 : 1;
            bool camp = id == CampOfDay.Value.GetProperty("LotteryId").GetInt32();
            if (camp && CampLeft < times)
            {
                Refuse("Not enough camp draws are left today.");
                return;
            }
            int item = lottery.GetProperty("CostItemId").GetInt32();
            int gold = lottery.GetProperty(kind == DrawTen ? "TenCostGold" : "CostGold").GetInt32();
            if (kind == DrawFree)
            {
                if (FreeLeft(lottery) <= 0)
                {
                    Refuse("No free recruiting is left today.");
                    return;
                }
                role.FreeDraws.TryGetValue(id, out var f);
                role.FreeDraws[id] = (f.Day == DateTime.UtcNow.Date ? f.Used + 1 : 1, DateTime.UtcNow.Date);
            }
            else if (item > 0 && Has(RewardItem, item) >= times) Take(RewardItem, item, times);
            else if (gold <= 0 || !Pay(1, gold))
            {
                Refuse(gold <= 0 ? "Not enough recruiting tokens." : "Not enough gold to recruit.");
                return;
            }
            var cards = Lottery("DisTmpls").GetProperty(lottery.GetProperty("DisplayDropId").GetInt32().ToString())
                .GetProperty("DisplayCards").EnumerateArray().Select(c => c.GetInt32()).ToList();
            var rnd = new Random();
            var drawn = Enumerable.Range(0, times).Select(_ => cards[rnd.Next(cards.Count)]).ToList();
            // A camp draw gives a fragment of the hero (the camp window shows fragments), the others the hero.
            foreach (int hero in drawn) Give(camp ? RewardHeroFragment : RewardHero, hero, 1);
            Give(RewardCurrency, 3, lottery.GetProperty("GiveSilver").GetInt32() * times);
            var o = new Out().Short(drawn.Count);
            foreach (int hero in drawn) o.Int(hero);
            o.Short(drawn.Count);
            foreach (int hero in drawn) o.Int(1);
            Send(GC_LOTTERY_CHOOSE_RESULT, o.Int(id).Str(""));
            // The free draws used today (the camp window reads it so).
            Send(GC_LOTTERY_FREE_TIMES, new Out().Int(id).Int(lottery.GetProperty("DailyMaxFreeTimes").GetInt32() - FreeLeft(lottery)).Str(""));
            if (!camp) return;
            role.CampDraws = (times + (CampLeft == CampDailyDraws ? 0 : role.CampDraws.Used), DateTime.UtcNow.Date);
            role.Props[PropLuck] = Prop(PropLuck) + LuckPerCampDraw * times;
            SendProps(PropLuck);
            Send(GC_LOTTERY_COUNTRY_TIMES, new Out().Int(CampLeft).Str(""));
        }

        /// <summary>The lucky buy: a hero of today's camp's LuckyBuyHeroIds at index, for BaseTmpls'
        /// CostLuckyBuyHero luck (camp draws give it); refused when short.</summary>
        [On(CG_LOTTERY_LUCKY_BUY)]
        void LuckyBuy(In r)
        {
            int id = r.Int(), index = r.Int();
            var camp = CampOfDay.Value;
            var heroes = camp.GetProperty("LotteryId").GetInt32() != id ? new List<int>() : camp.GetProperty("LuckyBuyHeroIds").EnumerateArray().Select(h => h.GetInt32()).ToList();
            int cost = Lottery("BaseTmpls").EnumerateObject().First().Value.GetProperty("CostLuckyBuyHero").GetInt32();
            if (index < 0 || index >= heroes.Count)
            {
                Refuse("No such hero to buy.");
                return;
            }
            if (Prop(PropLuck) < cost)
            {
                Refuse("Not enough luck for the lucky buy.");
                return;
            }
            role.Props[PropLuck] = Prop(PropLuck) - cost;
            SendProps(PropLuck);
            Give(RewardHero, heroes[index], 1);
            Send(GC_LOTTERY_LUCKY_BUY_SUCC, new Out().Int(id).Int(index).Str(""));
        }
    }
}
