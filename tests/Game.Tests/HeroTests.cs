using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A server body as the game server writes it (varint numbers, varint-length strings), handed to the
    /// GameMessage that MessageController.InitAll() registered for its id, as GameConnection does.
    /// </summary>
    internal class HeroBagGc
    {
        private readonly List<byte> bytes = new List<byte>();

        private HeroBagGc Var(ulong v)
        {
            do { bytes.Add((byte)(v & 0x7F | (v > 0x7F ? 0x80UL : 0))); v >>= 7; } while (v != 0);
            return this;
        }

        public HeroBagGc Byte(int v) { bytes.Add((byte)v); return this; }
        public HeroBagGc Bool(bool v) { return Byte(v ? 1 : 0); }
        public HeroBagGc Int(int v) { return Var((uint)v); }
        public HeroBagGc Long(long v) { return Var((ulong)v); }
        public HeroBagGc Str(string s) { byte[] x = Encoding.UTF8.GetBytes(s); Var((uint)x.Length); bytes.AddRange(x); return this; }

        public void Dispatch(int msgId)
        {
            new MessageController().InitAll();
            GameMessageMapper.Singleton.GetGameMessage(msgId).InvokeCallback(msgId, new MsgBuffer(bytes.ToArray(), msgId));
        }

        /// <summary>Runs a CG send over GameConnection's socket on a loopback link; returns the bytes sent, as hex.</summary>
        public static string Sent(Action send)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            Socket old = GameConnection.Singleton.socket;
            using (Socket server = listener.AcceptSocket())
            {
                try
                {
                    GameConnection.Singleton.socket = client;
                    send();
                }
                finally
                {
                    GameConnection.Singleton.socket = old;
                    client.Close();
                    listener.Stop();
                }
                MemoryStream got = new MemoryStream();
                new NetworkStream(server).CopyTo(got);
                return Convert.ToHexString(got.ToArray());
            }
        }
    }

    /// <summary>Collects the notices raised under the given names (on this thread, so delivered at once).</summary>
    internal sealed class HeroBagNotices : IDisposable
    {
        private readonly Dictionary<string, NotificationManager.MsgCallback> callbacks = new Dictionary<string, NotificationManager.MsgCallback>();
        public readonly Dictionary<string, List<object>> Got = new Dictionary<string, List<object>>();

        public HeroBagNotices(params string[] names)
        {
            NotificationManager.Instance.Init();
            foreach (string name in names)
            {
                List<object> list = Got[name] = new List<object>();
                callbacks[name] = eb => list.Add(eb.MsgValue);
                NotificationManager.Instance.Subscribe(name, callbacks[name]);
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, NotificationManager.MsgCallback> kv in callbacks)
            {
                NotificationManager.Instance.UnSubscribe(kv.Key, kv.Value);
            }
        }
    }

    [Collection("Game")]
    public class HeroTests : IDisposable
    {
        public void Dispose()
        {
            PlayerModelLocator.Singleton.Reset();
            ItemModelLocator.Singleton.Reset();
        }

        private static HeroBagGc Hero(HeroBagGc b, long uuid, int tid, byte teamPosition, string extra)
        {
            // uuid, template, improve, level, exp, fate, locked, position, awake flags, int properties, extraInfo
            return b.Long(uuid).Int(tid).Int(1).Int(30).Int(5).Int(0).Bool(false).Byte(teamPosition)
                .Int(1).Bool(true).Int(1).Int(601).Int(30).Str("").Str(extra);
        }

        [Fact]
        public void RosterFromServerFillsHeroesAndSpirits()
        {
            HeroBagGc body = new HeroBagGc().Int(2);
            Hero(body, 1, 10001, 0, "lord");
            Hero(body, 300, 11002, 255, "h2");
            body.Int(1).Int(11005).Int(12).Str("").Str("").Dispatch(1977);

            List<HeroData> heros = PlayerModelLocator.Singleton.heros;
            Assert.Equal(new long[] { 1, 300 }, heros.Select(h => h.uuid));
            Assert.Equal(11002, heros[1].templateId);
            Assert.Equal(255, heros[1].teamPosition);
            Assert.True(heros[1].awakeAbility.Single());
            Assert.Equal(30, HeroManager.Singleton.GetHeroProperty(300, 601));
            Assert.Equal("h2", heros[1].extraInfo);
            Assert.Equal(12, PlayerModelLocator.Singleton.heroSpirits.Single(s => s.templateId == 11005).count);
        }

        [Fact]
        public void AddedHeroesKeepAtlasIdsUniqueAndDeleteRemovesByUuid()
        {
            PlayerModelLocator.Singleton.templateIds = new List<int> { 11002 };
            using (HeroBagNotices notices = new HeroBagNotices("GC_HERO_BREAK_FLAG_CHANGE"))
            {
                HeroBagGc add = new HeroBagGc().Int(3);
                Hero(add, 7, 11002, 255, "");
                Hero(add, 8, 11003, 255, "");
                Hero(add, 9, 11003, 255, "");
                add.Str("").Dispatch(1984);
                new HeroBagGc().Int(2).Long(8).Long(99).Str("").Dispatch(1985);

                Assert.Equal(new[] { 11002, 11003 }, PlayerModelLocator.Singleton.templateIds);
                Assert.Equal(new long[] { 7, 9 }, PlayerModelLocator.Singleton.heros.Select(h => h.uuid));
                Assert.Equal(2, notices.Got["GC_HERO_BREAK_FLAG_CHANGE"].Count);
            }
        }

        [Fact]
        public void ComposeSetsTheRestCountAndDropsTheFragmentAtZero()
        {
            PlayerModelLocator.Singleton.heroSpirits = new List<HeroSpiritInfoData>
            {
                new HeroSpiritInfoData { templateId = 11005, count = 60 }, new HeroSpiritInfoData { templateId = 11006, count = 50 }
            };
            using (HeroBagNotices notices = new HeroBagNotices("GC_HERO_COMPOSE_SUCC"))
            {
                new HeroBagGc().Long(20).Int(11005).Int(10).Str("").Dispatch(1987);
                new HeroBagGc().Long(21).Int(11006).Int(0).Str("").Dispatch(1987);
                Assert.Equal(10, PlayerModelLocator.Singleton.heroSpirits.Single().count);
                Assert.Equal(2, notices.Got["GC_HERO_COMPOSE_SUCC"].Count);
            }
            Assert.Equal("000807C2" + "00002AFD", HeroBagGc.Sent(() => HeroCGMessage.CG_HERO_COMPOSE(11005)));
        }

        [Fact]
        public void StrengthenRequestWritesHeroTypeCardsAndTimes()
        {
            string sent = HeroBagGc.Sent(() => HeroCGMessage.CG_HERO_STRENGTH(5, 1, new List<long> { 7, 8 }, 2));
            // length 32, id 1978, uuid, type, count 2, the two card uuids, times
            Assert.Equal("002007BA" + "0000000000000005" + "01" + "0002" + "0000000000000007" + "0000000000000008" + "02", sent);
        }

        [Theory]
        [InlineData(0, 11005, 30, 255, 10002, 30, -1)]   // a hero in the team comes before a higher star outside it
        [InlineData(255, 11002, 30, 255, 11001, 30, 1)]  // then the higher star first
        [InlineData(255, 11003, 40, 255, 11002, 20, -1)] // same star and quality: the higher level first
        public void HeroSortOrder(int leftPos, int leftTid, int leftLevel, int rightPos, int rightTid, int rightLevel, int expected)
        {
            Func<int, int, int, long, HeroData> hero = (pos, tid, level, uuid) => new HeroData
            {
                uuid = uuid, templateId = tid, teamPosition = (byte)pos,
                intProperties = new List<KeyValuePairIntData> { new KeyValuePairIntData { key = (int)HeroProperty.LEVEL, value = level } }
            };
            Assert.Equal(expected, Math.Sign(HeroManager.HeroCompare(hero(leftPos, leftTid, leftLevel, 1), hero(rightPos, rightTid, rightLevel, 2))));
        }

        [Fact]
        public void FormationSnapshotThenHeroChangeMovesTeamPositions()
        {
            PlayerModelLocator.Singleton.heros = new List<HeroData>
            {
                new HeroData { uuid = 1, teamPosition = 0 }, new HeroData { uuid = 2, teamPosition = 1 }, new HeroData { uuid = 3, teamPosition = 255 }
            };
            // hero uuids, one member gear block (2 equip uuids, 1 zhanhun), view order, result
            new HeroBagGc().Int(2).Long(1).Long(2).Int(1).Int(2).Str("e1").Str("").Int(1).Long(0).Str("").Int(2).Byte(1).Byte(0).Str("")
                .Dispatch(10068);
            Assert.Equal(new long[] { 1, 2 }, PlayerModelLocator.Singleton.teamHeroUuids);
            Assert.Equal(new[] { "e1", "" }, PlayerModelLocator.Singleton.equips.Single().equipUuid);
            Assert.Equal(new byte[] { 1, 0 }, PlayerModelLocator.Singleton.teamView);

            using (HeroBagNotices notices = new HeroBagNotices("GC_TEAM_CHANGE_HERO_SUCC"))
            {
                new HeroBagGc().Byte(1).Long(3).Str("").Dispatch(10072);
                Assert.Equal(new long[] { 1, 3 }, PlayerModelLocator.Singleton.teamHeroUuids);
                Assert.Equal(new byte[] { 0, 255, 1 }, PlayerModelLocator.Singleton.heros.Select(h => h.teamPosition));
                Assert.Equal(new object[] { (byte)1, 3L }, (object[])notices.Got["GC_TEAM_CHANGE_HERO_SUCC"].Single());
            }
            Assert.Equal("000D2757" + "01" + "0000000000000003", HeroBagGc.Sent(() => TeamCGMessage.CG_TEAM_CHANGE_HERO(1, 3)));
        }

        [Fact]
        public void FashionEnhanceSetsTheLevelOfTheFashionWithThatUuid()
        {
            ItemModelLocator.Singleton.UpdateBag((byte)ItemManager.BagType.Fashion, new List<CommonItemData>
            {
                new CommonItemData { uuid = "a1", level = 1 }, new CommonItemData { uuid = "a2", level = 1 }
            });
            using (HeroBagNotices notices = new HeroBagNotices("GC_ENHANCE_AVATAR"))
            {
                new HeroBagGc().Str("a2").Int(3).Str("").Dispatch(3030);
                Assert.Equal(new short[] { 1, 3 }, ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion).Select(i => i.level));
                Assert.Equal(new object[] { "a2", (short)3 }, (object[])notices.Got["GC_ENHANCE_AVATAR"].Single());
            }
            // length 8, id 3029, the uuid as a 2-byte length and its UTF-8 bytes
            Assert.Equal("00080BD5" + "0002" + "6132", HeroBagGc.Sent(() => ItemCGMessage.CG_ENHANCE_AVATAR("a2")));
        }
    }
}
