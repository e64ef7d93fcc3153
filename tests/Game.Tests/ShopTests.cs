using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The test's side of the game link: a loopback server that GameConnection connects to. It reads
    /// the client's CG frames and writes GC frames that GameConnection decodes and dispatches.
    /// </summary>
    internal sealed class ShopLink : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Socket server;

        public ShopLink()
        {
            NotificationManager.Instance.Init();
            NotificationManager.Instance.Reset();
            GameMessageMapper.Singleton.InitAllGameMessage();
            listener.Start();
            GameConnection.Singleton.StartConnect((IPEndPoint)listener.LocalEndpoint);
            server = listener.AcceptSocket();
            server.ReceiveTimeout = 5000;
            Assert.Equal(510, Receive().Id);
        }

        /// <summary>One CG frame: 2-byte big-endian length (header included), 2-byte id, body.</summary>
        public (int Id, byte[] Body) Receive()
        {
            byte[] head = Read(4);
            return ((head[2] << 8) | head[3], Read(((head[0] << 8) | head[1]) - 4));
        }

        private byte[] Read(int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n; )
            {
                int r = server.Receive(b, got, n - got, SocketFlags.None);
                Assert.True(r > 0, "link closed");
                got += r;
            }
            return b;
        }

        public void Send(int id, ShopGcBody body)
        {
            byte[] b = body.ToArray();
            byte[] frame = new byte[b.Length + 4];
            frame[0] = (byte)(frame.Length >> 8); frame[1] = (byte)frame.Length;
            frame[2] = (byte)(id >> 8); frame[3] = (byte)id;
            b.CopyTo(frame, 4);
            server.Send(frame);
        }

        /// <summary>Sends a GC frame and pumps the main-thread notices until the named one arrives.</summary>
        public object Answer(int id, ShopGcBody body, string notice)
        {
            MessageObject got = null;
            NotificationManager.MsgCallback cb = m => got = m;
            NotificationManager.Instance.Subscribe(notice, cb);
            try
            {
                Send(id, body);
                for (int i = 0; i < 500 && got == null; i++)
                {
                    Thread.Sleep(5);
                    NotificationManager.Instance.Update();
                }
            }
            finally
            {
                NotificationManager.Instance.UnSubscribe(notice, cb);
            }
            Assert.True(got != null, notice + " not raised");
            return got.MsgValue;
        }

        public void Dispose()
        {
            GameConnection.Singleton.Close(false);
            server.Close();
            listener.Stop();
        }
    }

    /// <summary>A GC body as the server writes it: varint numbers, varint-length strings, raw bytes, big-endian floats.</summary>
    internal sealed class ShopGcBody
    {
        private readonly List<byte> b = new List<byte>();

        public ShopGcBody N(long v)
        {
            ulong u = (ulong)v;
            for (; u >= 0x80; u >>= 7) b.Add((byte)(u | 0x80));
            b.Add((byte)u);
            return this;
        }

        public ShopGcBody B(int v) { b.Add((byte)v); return this; }

        public ShopGcBody S(string s) { byte[] x = Encoding.UTF8.GetBytes(s); N(x.Length); b.AddRange(x); return this; }

        public ShopGcBody F(float f) { byte[] x = BitConverter.GetBytes(f); Array.Reverse(x); b.AddRange(x); return this; }

        public byte[] ToArray() { return b.ToArray(); }
    }

    [Collection("Game")]
    public class ShopTests
    {
        private static byte[] Ints(params int[] v)
        {
            var b = new List<byte>();
            foreach (int i in v) b.AddRange(new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i });
            return b.ToArray();
        }

        private static ShopGcBody Goods(ShopGcBody g, int goodsId, int buyCount, int perBuy, int price, float discount)
        {
            g.N(goodsId).N(buyCount).N(1700000000000L).N(perBuy).N(price * 2).N(price);
            g.N(1).N(0).N(3).N(1).N(5).N(1);
            g.N(0).N(0).N(0).N(0);
            return g.N(0).N(0).N(0).N(0).F(discount).S("{}");
        }

        [Fact]
        public void ShopListThenBuyCountsThePurchasesIntoTheListedGoods()
        {
            using (var link = new ShopLink())
            {
                StoreCGMessage.CG_GOODS_LIST(3);
                var req = link.Receive();
                Assert.Equal(6269, req.Id);
                Assert.Equal(Ints(3), req.Body);

                var body = new ShopGcBody().N(3).N(2);
                Goods(body, 11, 1, 10, 50, 0.5f);
                Goods(body, 12, 0, 1, 20, 1f);
                var list = (object[])link.Answer(6270, body.S(""), "GC_GOODS_LIST_RESULT");
                Assert.Equal(3, list[0]);
                var goods = (List<GoodsItemData>)list[1];
                Assert.Equal(new[] { 11, 12 }, goods.ConvertAll(g => g.goodsId));
                Assert.Equal(50, goods[0].curPrice);
                Assert.Equal(100, goods[0].primPrice);
                Assert.Equal(0.5f, goods[0].discount);
                Assert.Equal("{}", goods[0].extraInfo);

                StoreCGMessage.CG_BUY_GOODS(3, 11, 3);
                req = link.Receive();
                Assert.Equal(6271, req.Id);
                Assert.Equal(Ints(3, 11, 3), req.Body);

                // 30 items at 10 per purchase are 3 purchases on top of the 1 already made.
                var bought = (object[])link.Answer(6272, new ShopGcBody().N(3).N(30001).N(30).N(2).N(150).N(11).S("{\"n\":1}"), "GC_BUY_GOODS_RESULT");
                Assert.Equal(11, bought[5]);
                Assert.Equal(4, goods[0].buyCount);
                Assert.Equal("{\"n\":1}", goods[0].extraInfo);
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
            Assert.Equal(shopType, ShopManager.Singleton.GetShopType(extraInfo));
        }

        [Theory]
        [InlineData(5, 7)]
        [InlineData(2, 3)]
        public void BuyLimitOfVipDailyGoodsIsTheTemplateCountAtThePlayersVipLevel(int limitType, int limit)
        {
            using (var link = new ShopLink())
            {
                link.Answer(1552, new ShopGcBody().N(1).N(0L).N(1).N(418).N(2).S("").S(""), "GC_CHARACTER_PROPERTY_CHANGED418");
                var goods = new GoodsItemData { goodsId = 1, buyLimitType = limitType, buyLimitCount = 3 };
                Assert.Equal(limit, ShopManager.Singleton.GetBuyLimitCount(goods, ShopManager.Singleton.GetItemTemplateById(1)));
                PlayerModelLocator.Singleton.Reset();
            }
        }

        [Fact]
        public void PubDrawAsksForTheStateThenChoosesAndGetsTheHeroes()
        {
            using (var link = new ShopLink())
            {
                LotteryCGMessage.CG_LOTTERY();
                var req = link.Receive();
                Assert.Equal(10226, req.Id);
                Assert.Empty(req.Body);

                var state = (object[])link.Answer((int)MessageID.GC_LOTTERY,
                    new ShopGcBody().N(1000L).N(3).N(2000L).N(3000L).N(4000L).N(2).N(1).N(7).N(1).S(""), "GC_LOTTERY");
                Assert.Equal(new object[] { 1000L, 3, 2000L, 3000L, 4000L, 2, 1, 7, 1 }, state);

                LotteryCGMessage.CG_LOTTERY_CHOOSE(2, 3);
                req = link.Receive();
                Assert.Equal(10228, req.Id);
                Assert.Equal(new byte[] { 0, 0, 0, 2, 3 }, req.Body);

                var result = (object[])link.Answer((int)MessageID.GC_LOTTERY_CHOOSE_RESULT,
                    new ShopGcBody().N(2).N(11001).N(11002).N(1).N(11003).N(2).S(""), "GC_LOTTERY_CHOOSE_RESULT");
                Assert.Equal(new List<int> { 11001, 11002 }, result[0]);
                Assert.Equal(new List<int> { 11003 }, result[1]);
                Assert.Equal(2, result[2]);
            }
        }

        [Fact]
        public void RechargeListsThePackagesAndOrdersOneThatStaysUnpaid()
        {
            using (var link = new ShopLink())
            {
                ChargeCGMessage.CG_NEW_REQUEST_CHARGE_LIST(6);
                var req = link.Receive();
                Assert.Equal(7644, req.Id);
                Assert.Equal(Ints(6), req.Body);

                var list = (object[])link.Answer(7645, new ShopGcBody().N(6).N(1)
                    .S("gold60").N(3).N(6).N(60).B(2).S("60 gold").S("Gold").S("").S(""), "GC_NEW_CHARGE_LIST");
                Assert.Equal(6, list[0]);
                var charge = ((List<ChargeInfoData>)list[1])[0];
                Assert.Equal("gold60", charge.productId);
                Assert.Equal(60, charge.gold);
                Assert.Equal(2, charge.state);
                Assert.Equal("Gold", charge.title);

                ChargeCGMessage.CG_REQUEST_ORDER_ID(20, "7", "gold60", "{}", "gold60");
                req = link.Receive();
                Assert.Equal(7639, req.Id);
                var expect = new List<byte>(Ints(20));
                foreach (string s in new[] { "7", "gold60", "{}", "gold60" })
                {
                    expect.Add(0); expect.Add((byte)s.Length); expect.AddRange(Encoding.UTF8.GetBytes(s));
                }
                Assert.Equal(expect.ToArray(), req.Body);

                var order = (object[])link.Answer(7640, new ShopGcBody().S("ord-1").S("gold60").S(""), "GC_ORDER_ID");
                Assert.Equal(new object[] { "ord-1", "gold60", "" }, order);
            }
        }

        [Fact]
        public void MonthCardInfoThenClaimOfTheBoughtCard()
        {
            using (var link = new ShopLink())
            {
                MonthcardCGMessage.CG_REQ_MONTHCARD_INFO();
                var req = link.Receive();
                Assert.Equal((int)MessageID.CG_REQ_MONTHCARD_INFO, req.Id);
                Assert.Empty(req.Body);

                var info = (object[])link.Answer((int)MessageID.GC_REQ_MONTHCARD_INFO, new ShopGcBody().N(2)
                    .B(1).B(0).B(0).B(0).S("")
                    .B(2).B(29).B(1).B(0).S("")
                    .N(3600).S(""), "GC_REQ_MONTHCARD_INFO");
                var cards = (List<MonthCardInfoData>)info[0];
                Assert.False(cards[0].buyOrNot);
                Assert.True(cards[1].buyOrNot);
                Assert.False(cards[1].pickOrNot);
                Assert.Equal(29, cards[1].leftDays);
                Assert.Equal(3600, info[1]);

                MonthcardCGMessage.CG_PICK_MONTHCARD_REWARD(cards[1].cardType);
                req = link.Receive();
                Assert.Equal((int)MessageID.CG_PICK_MONTHCARD_REWARD, req.Id);
                Assert.Equal(new byte[] { 2 }, req.Body);

                Assert.Equal((byte)2, link.Answer((int)MessageID.GC_PICK_MONTHCARD_REWARD, new ShopGcBody().B(2).S(""), "GC_PICK_MONTHCARD_REWARD"));
            }
        }

        [Fact]
        public void VipDailyGiftInfoThenEachClaimIsRecordedOnce()
        {
            using (var link = new ShopLink())
            {
                VippackageCGMessage.CG_REQ_VIP_DAILY_INFO();
                Assert.Equal(14129, link.Receive().Id);

                DateTime before = DateTime.Now;
                link.Answer(14130, new ShopGcBody().N(1).N(1).N(500).N(90061L).S(""), "GC_VIP_DAILY_INFO");
                var model = VippackageModelLocator.Instance;
                Assert.Equal(new List<int> { 1 }, model.PickedDailyVipLvls);
                Assert.Equal(500, model.VipLevelUpNeedMoney);
                TimeSpan left = model.DailyResetTime - before;
                Assert.InRange(left.TotalSeconds, 90061, 90071);

                VippackageCGMessage.CG_PICK_VIP_REWARD(3);
                var req = link.Receive();
                Assert.Equal(14133, req.Id);
                Assert.Equal(Ints(3), req.Body);

                link.Answer(14135, new ShopGcBody().N(3).S(""), "GC_PICK_VIP_REWARD");
                link.Answer(14135, new ShopGcBody().N(3).S(""), "GC_PICK_VIP_REWARD");
                Assert.Equal(new List<int> { 1, 3 }, model.PickedDailyVipLvls);
                model.Reset();
            }
        }
    }
}
