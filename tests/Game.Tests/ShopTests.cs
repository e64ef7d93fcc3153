/*
 * Drives the client's shop, lottery, recharge, month card and VIP gift messages against a scripted
 * link and checks both what goes out and what the models keep. Each flow test calls a CG message
 * method, reads the request the link captured to check its id and byte layout, then registers a
 * listener, sends a hand-built reply with Body and reads the last value the listener recorded. The
 * tests share state with the rest of the "Game" collection through singletons such as ShopManager
 * and the model locators, so tests that change player or VIP state reset it before they finish.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ShopTests
    {
        /// <summary>
        /// Packs each int as four bytes, high byte first, which is the layout the int fields of the
        /// captured requests are compared against; for example Ints(3) gives 0,0,0,3.
        /// </summary>
        private static byte[] Ints(params int[] v)
        {
            var b = new List<byte>();
            foreach (int i in v) b.AddRange(new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i });
            return b.ToArray();
        }

        /// <summary>
        /// Appends one goods record to g in the order the list reply is parsed: id, purchases made,
        /// a timestamp, items per purchase, then the full price as twice the sale price, so a price
        /// of 50 reads back as curPrice 50 and primPrice 100, and the discount and extra info last.
        /// </summary>
        private static Body Goods(Body g, int goodsId, int buyCount, int perBuy, int price, float discount)
        {
            g.N(goodsId).N(buyCount).N(1700000000000L).N(perBuy).N(price * 2).N(price);
            g.N(1).N(0).N(3).N(1).N(5).N(1);
            g.N(0).N(0).N(0).N(0);
            return g.N(0).N(0).N(0).N(0).F(discount).S("{}");
        }

        [Fact]
        public void ShopListThenBuyCountsThePurchasesIntoTheListedGoods()
        {
            using (var link = new Wire(true))
            {
                StoreCGMessage.CG_GOODS_LIST(3);
                var req = link.Read();
                Assert.Equal(6269, req.Id);
                Assert.Equal(Ints(3), req.Body);

                var body = new Body().N(3).N(2);
                Goods(body, 11, 1, 10, 50, 0.5f);
                Goods(body, 12, 0, 1, 20, 1f);
                var goodsListResult = link.Listen("GC_GOODS_LIST_RESULT");
                link.Send(6270, body.S(""));
                // The listener keeps every value it has received; [^1] takes the newest, here the
                // shop type and the parsed goods list.
                var list = (object[])goodsListResult[^1];
                Assert.Equal(3, list[0]);
                // This list is kept and checked again after the buy reply, which shows that the
                // buy result updates these same GoodsItemData objects instead of replacing them.
                var goods = (List<GoodsItemData>)list[1];
                Assert.Equal(new[] { 11, 12 }, goods.ConvertAll(g => g.goodsId));
                Assert.Equal(50, goods[0].curPrice);
                Assert.Equal(100, goods[0].primPrice);
                Assert.Equal(0.5f, goods[0].discount);
                Assert.Equal("{}", goods[0].extraInfo);

                StoreCGMessage.CG_BUY_GOODS(3, 11, 3);
                req = link.Read();
                Assert.Equal(6271, req.Id);
                Assert.Equal(Ints(3, 11, 3), req.Body);

                // 30 items at 10 per purchase are 3 purchases on top of the 1 already made.
                var buyGoodsResult = link.Listen("GC_BUY_GOODS_RESULT");
                // The fields after the shop type 3 are the item id 30001, 30 items, 2, 150 and the
                // goods id 11, which is what ties the result to goods[0].
                link.Send(6272, new Body().N(3).N(30001).N(30).N(2).N(150).N(11).S("{\"n\":1}"));
                var bought = (object[])buyGoodsResult[^1];
                // Index 5 is the sixth field sent, the goods id 11.
                Assert.Equal(11, bought[5]);
                Assert.Equal(4, goods[0].buyCount);
                Assert.Equal("{\"n\":1}", goods[0].extraInfo);
                // Goods 12 shares the shop but not the id, so its count stays at the 0 it was
                // listed with.
                Assert.Equal(0, goods[1].buyCount);
            }
        }

        [Fact]
        public void ShopSortPutsFewerStarsFirstThenLowerSalePos()
        {
            var goods = new List<GoodsItemData>
            {
                new GoodsItemData { goodsId = 1, needStar = 2, salePos = 1 },
                new GoodsItemData { goodsId = 2, needStar = 0, salePos = 5 },
                new GoodsItemData { goodsId = 3, needStar = 0, salePos = 2 },
                new GoodsItemData { goodsId = 4, needStar = 1, salePos = 9 },
            };
            // ShopSort orders by needStar first and salePos second: ids 2 and 3 both need 0 stars
            // and 3 wins with salePos 2 over 5, then id 4 with 1 star, then id 1 with 2 stars even
            // though its salePos of 1 is the lowest.
            goods.Sort(ShopManager.ShopSort);
            Assert.Equal(new[] { 3, 2, 4, 1 }, goods.ConvertAll(g => g.goodsId));
        }

        [Theory]
        [InlineData(null, 0)]
        [InlineData("", 0)]
        [InlineData("{\"a\":1}", 0)]
        [InlineData("[5]", 0)]
        [InlineData("{\"ST\":7}", 7)]
        [InlineData("{\"ST\":\"12\"}", 12)]
        public void GetShopTypeReadsTheSTKeyOfTheExtraInfo(string extraInfo, int shopType)
        {
            // Null, empty text, JSON without "ST" and a JSON array all give 0; "ST" is read both
            // as a number and as a numeric string.
            Assert.Equal(shopType, ShopManager.Singleton.GetShopType(extraInfo));
        }

        [Theory]
        [InlineData(5, 7)]
        [InlineData(2, 3)]
        public void BuyLimitOfVipDailyGoodsIsTheTemplateCountAtThePlayersVipLevel(int limitType, int limit)
        {
            using (var link = new Wire(true))
            {
                // The property reply sets property 418 to 2, which the test name takes as the
                // player's VIP level; the assertion that the listener fired makes sure it was
                // handled before the limit is read.
                var characterPropertyChanged418 = link.Listen("GC_CHARACTER_PROPERTY_CHANGED418");
                link.Send(1552, new Body().N(1).N(0L).N(1).N(418).N(2).S("").S(""));
                Assert.NotEmpty(characterPropertyChanged418);
                var goods = new GoodsItemData { goodsId = 1, buyLimitType = limitType, buyLimitCount = 3 };
                // Limit type 5 returns the template count for VIP level 2 (7) instead of the
                // goods' own 3, while type 2 keeps the goods' buyLimitCount of 3.
                Assert.Equal(limit, ShopManager.Singleton.GetBuyLimitCount(goods, ShopManager.Singleton.GetItemTemplateById(1)));
                // Clears the player model so the raised level set above does not carry into later
                // tests.
                PlayerModelLocator.Singleton.Reset();
            }
        }

        [Fact]
        public void PubDrawAsksForTheStateThenChoosesAndGetsTheHeroes()
        {
            using (var link = new Wire(true))
            {
                LotteryCGMessage.CG_LOTTERY();
                var req = link.Read();
                Assert.Equal(10226, req.Id);
                Assert.Empty(req.Body);

                var lottery = link.Listen("GC_LOTTERY");
                // Nine values, three of them long, come back in the order they were sent, which
                // shows the state reply is passed through without conversion.
                link.Send((int)MessageID.GC_LOTTERY, new Body().N(1000L).N(3).N(2000L).N(3000L).N(4000L).N(2).N(1).N(7).N(1).S(""));
                var state = (object[])lottery[^1];
                Assert.Equal(new object[] { 1000L, 3, 2000L, 3000L, 4000L, 2, 1, 7, 1 }, state);

                LotteryCGMessage.CG_LOTTERY_CHOOSE(2, 3);
                req = link.Read();
                Assert.Equal(10228, req.Id);
                // The choose request writes the first argument as a four-byte int and the second
                // as a single byte.
                Assert.Equal(new byte[] { 0, 0, 0, 2, 3 }, req.Body);

                var lotteryChooseResult = link.Listen("GC_LOTTERY_CHOOSE_RESULT");
                // Two lists follow, each a count and then its ids: two ids, then one, and a final
                // value of 2.
                link.Send((int)MessageID.GC_LOTTERY_CHOOSE_RESULT, new Body().N(2).N(11001).N(11002).N(1).N(11003).N(2).S(""));
                var result = (object[])lotteryChooseResult[^1];
                Assert.Equal(new List<int> { 11001, 11002 }, result[0]);
                Assert.Equal(new List<int> { 11003 }, result[1]);
                Assert.Equal(2, result[2]);
            }
        }

        [Fact]
        public void RechargeListsThePackagesAndOrdersOneThatStaysUnpaid()
        {
            using (var link = new Wire(true))
            {
                ChargeCGMessage.CG_NEW_REQUEST_CHARGE_LIST(6);
                var req = link.Read();
                Assert.Equal(7644, req.Id);
                Assert.Equal(Ints(6), req.Body);

                var newChargeList = link.Listen("GC_NEW_CHARGE_LIST");
                link.Send(7645, new Body().N(6).N(1)
                    .S("gold60").N(3).N(6).N(60).B(2).S("60 gold").S("Gold").S("").S(""));
                var list = (object[])newChargeList[^1];
                Assert.Equal(6, list[0]);
                var charge = ((List<ChargeInfoData>)list[1])[0];
                Assert.Equal("gold60", charge.productId);
                Assert.Equal(60, charge.gold);
                Assert.Equal(2, charge.state);
                Assert.Equal("Gold", charge.title);

                ChargeCGMessage.CG_REQUEST_ORDER_ID(20, "7", "gold60", "{}", "gold60");
                req = link.Read();
                Assert.Equal(7639, req.Id);
                var expect = new List<byte>(Ints(20));
                foreach (string s in new[] { "7", "gold60", "{}", "gold60" })
                {
                    // Each string goes out as a two-byte length, high byte first, then its UTF-8
                    // bytes; the high byte is written as 0 here, which only matches for strings
                    // shorter than 256 bytes.
                    expect.Add(0); expect.Add((byte)s.Length); expect.AddRange(Encoding.UTF8.GetBytes(s));
                }
                Assert.Equal(expect.ToArray(), req.Body);

                var orderId = link.Listen("GC_ORDER_ID");
                link.Send(7640, new Body().S("ord-1").S("gold60").S(""));
                var order = (object[])orderId[^1];
                // The order reply is handed on as three strings, the last of them empty.
                Assert.Equal(new object[] { "ord-1", "gold60", "" }, order);
            }
        }

        [Fact]
        public void MonthCardInfoThenClaimOfTheBoughtCard()
        {
            using (var link = new Wire(true))
            {
                MonthcardCGMessage.CG_REQ_MONTHCARD_INFO();
                var req = link.Read();
                Assert.Equal((int)MessageID.CG_REQ_MONTHCARD_INFO, req.Id);
                Assert.Empty(req.Body);

                var reqMonthcardInfo = link.Listen("GC_REQ_MONTHCARD_INFO");
                link.Send((int)MessageID.GC_REQ_MONTHCARD_INFO, new Body().N(2)
                    .B(1).B(0).B(0).B(0).S("")
                    .B(2).B(29).B(1).B(0).S("")
                    .N(3600).S(""));
                var info = (object[])reqMonthcardInfo[^1];
                var cards = (List<MonthCardInfoData>)info[0];
                Assert.False(cards[0].buyOrNot);
                Assert.True(cards[1].buyOrNot);
                Assert.False(cards[1].pickOrNot);
                Assert.Equal(29, cards[1].leftDays);
                Assert.Equal(3600, info[1]);

                // The claim is made for the card type read back from the reply, and the request is
                // that single byte, 2.
                MonthcardCGMessage.CG_PICK_MONTHCARD_REWARD(cards[1].cardType);
                req = link.Read();
                Assert.Equal((int)MessageID.CG_PICK_MONTHCARD_REWARD, req.Id);
                Assert.Equal(new byte[] { 2 }, req.Body);

                var pickMonthcardReward = link.Listen("GC_PICK_MONTHCARD_REWARD");
                link.Send((int)MessageID.GC_PICK_MONTHCARD_REWARD, new Body().B(2).S(""));
                // The claim reply gives the listener the card type as a byte.
                Assert.Equal((byte)2, pickMonthcardReward[^1]);
            }
        }

        [Fact]
        public void VipDailyGiftInfoThenEachClaimIsRecordedOnce()
        {
            using (var link = new Wire(true))
            {
                VippackageCGMessage.CG_REQ_VIP_DAILY_INFO();
                Assert.Equal(14129, link.Read().Id);

                DateTime before = DateTime.Now;
                var vipDailyInfo = link.Listen("GC_VIP_DAILY_INFO");
                // One level already claimed (level 1), 500 money to the next VIP level and 90061
                // seconds until the daily reset.
                link.Send(14130, new Body().N(1).N(1).N(500).N(90061L).S(""));
                Assert.NotEmpty(vipDailyInfo);
                var model = VippackageModelLocator.Instance;
                Assert.Equal(new List<int> { 1 }, model.PickedDailyVipLvls);
                Assert.Equal(500, model.VipLevelUpNeedMoney);
                TimeSpan left = model.DailyResetTime - before;
                // The reset time is counted from when the reply is handled, so measured from
                // before it was sent it lies between 90061 and 90071 seconds, a range that leaves
                // ten seconds of slack for a slow run.
                Assert.InRange(left.TotalSeconds, 90061, 90071);

                VippackageCGMessage.CG_PICK_VIP_REWARD(3);
                var req = link.Read();
                Assert.Equal(14133, req.Id);
                Assert.Equal(Ints(3), req.Body);

                var pickVipReward = link.Listen("GC_PICK_VIP_REWARD");
                link.Send(14135, new Body().N(3).S(""));
                Assert.Single(pickVipReward);
                // The same claim sent twice fires the listener twice but adds level 3 to the
                // claimed list only once.
                link.Send(14135, new Body().N(3).S(""));
                Assert.Equal(2, pickVipReward.Count);
                Assert.Equal(new List<int> { 1, 3 }, model.PickedDailyVipLvls);
                // Clears the VIP model so the claimed levels do not carry into later tests.
                model.Reset();
            }
        }
    }
}
