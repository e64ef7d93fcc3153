using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Net;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// GC bodies as the server writes them (varint numbers, varint-length strings, raw bytes), dispatched
    /// through the registered GameMessage the way GameConnection does; CG frames caught on a loopback socket.
    /// </summary>
    internal static class BattleWire
    {
        static bool registered;

        public static void Init()
        {
            NotificationManager.Instance.Init();
            NotificationManager.Instance.Reset();
            if (!registered)
            {
                GameMessageMapper.Singleton.InitAllGameMessage();
                registered = true;
            }
        }

        public class Body
        {
            public readonly List<byte> Bytes = new List<byte>();
            public Body V(long v)
            {
                ulong u = (ulong)v;
                do { byte b = (byte)(u & 0x7F); u >>= 7; Bytes.Add(u != 0 ? (byte)(b | 0x80) : b); } while (u != 0);
                return this;
            }
            public Body B(int b) { Bytes.Add((byte)b); return this; }
            public Body S(string s)
            {
                byte[] t = System.Text.Encoding.UTF8.GetBytes(s);
                V(t.Length);
                Bytes.AddRange(t);
                return this;
            }
        }

        public static Body New() { return new Body(); }

        public static void Receive(int msgId, Body body)
        {
            GameMessageMapper.Singleton.GetGameMessage(msgId).InvokeCallback(msgId, new MsgBuffer(body.Bytes.ToArray(), msgId));
        }

        /// <summary>Captures what one action sends: returns (msgId, body) of the first frame written.</summary>
        public static Tuple<int, byte[]> Sent(Action action)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var old = GameConnection.Singleton.socket;
            try
            {
                var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                client.Connect((IPEndPoint)listener.LocalEndpoint);
                using (var peer = listener.AcceptSocket())
                {
                    GameConnection.Singleton.socket = client;
                    action();
                    peer.ReceiveTimeout = 2000;
                    byte[] head = ReadN(peer, 4);
                    int len = (head[0] << 8) | head[1];
                    return Tuple.Create((head[2] << 8) | head[3], ReadN(peer, len - 4));
                }
            }
            finally
            {
                GameConnection.Singleton.socket.Close();
                GameConnection.Singleton.socket = old;
                listener.Stop();
            }
        }

        static byte[] ReadN(Socket s, int n)
        {
            byte[] buf = new byte[n];
            for (int got = 0; got < n; )
            {
                int r = s.Receive(buf, got, n - got, SocketFlags.None);
                if (r == 0) throw new Exception("closed");
                got += r;
            }
            return buf;
        }

        public static MessageObject Catch(string notice, Action action)
        {
            MessageObject got = null;
            NotificationManager.MsgCallback cb = m => got = m;
            NotificationManager.Instance.Subscribe(notice, cb);
            try { action(); } finally { NotificationManager.Instance.UnSubscribe(notice, cb); }
            return got;
        }
    }

    [Collection("Game")]
    public class BattleTests : IDisposable
    {
        readonly Dictionary<int, int> savedProperty = PlayerModelLocator.Singleton.playerProperty;

        public BattleTests()
        {
            BattleWire.Init();
            RaidModelLocator.Instance.Reset();
            PlayerModelLocator.Singleton.playerProperty = new Dictionary<int, int> { { 408, 12 }, { 401, 340 } };
        }

        public void Dispose()
        {
            RaidModelLocator.Instance.Reset();
            ArenaModelLocator.Instance.Reset();
            PanjunModelLocator.Instance.Reset();
            WorldBossLocator.Instance.Reset();
            PlayerModelLocator.Singleton.playerProperty = savedProperty;
            BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.NONE;
        }

        static BattleWire.Body Drop(BattleWire.Body b, int type, int id, int count)
        {
            return b.V(type).V(id).V(count).S("");
        }

        [Fact]
        public void RoleDataThenLastRecordPageStartsTheBattleWithTheRounds()
        {
            Func<BattleWire.Body, string, int, BattleWire.Body> role = (b, name, pos) => b.S(name).V(500).V(500).V(0).V(1001).B(pos).V(1).V(0).S("");
            var data = BattleWire.New().V(101).V(1001).S("Liu Bei").V(1200).V(2002).S("Zhang Jiao").V(900).V(1).V(1);
            role(data, "Liu Bei", 2).V(1);
            role(data, "Zhang Jiao", 5).S("").B(1).B(0).S("");
            BattleWire.Receive(MessageType.GC_BATTLE_ROLE_DATA, data);

            Func<int, int, bool, BattleWire.Body> page = (round, hp, more) =>
                BattleWire.New().V(1).V(1).B(2).B(0).B(1).V(5).S("").S("").V(hp).V(0).V(0).V(0).V(1).B(0).B(0).S("")
                    .V(0).S("").V(round).B(more ? 1 : 0).S("");
            Assert.Null(BattleWire.Catch("GC_BATTLE_START", () => BattleWire.Receive(MessageType.GC_BATTLE_RECORD, page(0, 40, true))));
            // a page past the known rounds is dropped and does not start the battle
            Assert.Null(BattleWire.Catch("GC_BATTLE_START", () => BattleWire.Receive(MessageType.GC_BATTLE_RECORD, page(1, 70, false))));
            var start = BattleWire.Catch("GC_BATTLE_START", () => BattleWire.Receive(MessageType.GC_BATTLE_RECORD, page(0, 60, false)));

            object[] v = (object[])start.MsgValue;
            Assert.Equal(new object[] { 101, 1001, "Liu Bei", 1200, 2002, "Zhang Jiao", 900 }, v[..7]);
            var rounds = (List<BattleRecordData>)v[7];
            Assert.Equal(5, rounds[0].defanceBattleRoles[0].position);
            Assert.Equal(new[] { 40, 60 }, rounds[0].battleActionRecords.ConvertAll(r => r.attackHeros[0].changedHp));
            Assert.Equal((byte)1, v[8]);
            Assert.Equal(BattleResult.BATTLESTATUS.REPONSE, BattleResult.CurBattleStatus);
        }

        [Fact]
        public void PvpRequestWritesUuidThenType()
        {
            var sent = BattleWire.Sent(() => BattleCGMessage.CG_START_PVP_BATTLE(0x0102030405L, 3));
            Assert.Equal(5212, sent.Item1);
            Assert.Equal(new byte[] { 0, 0, 0, 1, 2, 3, 4, 5, 0, 0, 0, 3 }, sent.Item2);
        }

        [Fact]
        public void DropInfoFillsTheResultScreenWithTheLevelBeforeTheBattle()
        {
            BattleWire.Receive(MessageType.GC_RAID_DROP_INFO, Drop(BattleWire.New().V(1), 1, 30003, 2).V(150).S(""));
            var need = RaidModelLocator.Instance.BattleResultNeed;
            Assert.Equal(150, need.ExpToAdd);
            Assert.Equal(12, need.OldLevel);
            Assert.Equal(340, need.OldExp);
            Assert.Equal(30003, Assert.Single(need.DropInfoDatas).dropTemplateId);
        }

        public static IEnumerable<object[]> SkipCases()
        {
            yield return new object[] { 10101, 3, true };   // cleared with 3 stars
            yield return new object[] { 10101, 2, false };  // fewer stars
            yield return new object[] { 10102, 3, false };  // another stage of the raid is full
        }

        [Theory]
        [MemberData(nameof(SkipCases))]
        public void NormalStageMaySkipOnlyAfterThreeStars(int stageId, int star, bool skip)
        {
            RaidModelLocator.Instance.NormalRaidInfos = new List<RaidInfoData>
            {
                new RaidInfoData { raidTemplateId = 101, stageInfo = new List<RaidStageInfoData> { new RaidStageInfoData { stageTempId = 10101, star = (byte)star } } }
            };
            BattleResult.SetBattleTypeViaRaidId(101, stageId);
            Assert.Equal(RaidConstent.PveBattleType.Normal, BattleResult.CurPveBattleType);
            Assert.Equal(skip, BattleResult.SkipStatus);
        }

        [Theory]
        [InlineData(RaidConstent.PveBattleType.Daily, RaidConstent.PvpBattleType.Arena, false)]
        [InlineData(RaidConstent.PveBattleType.PanJun, RaidConstent.PvpBattleType.Arena, true)]
        [InlineData(RaidConstent.PveBattleType.Lingdi, RaidConstent.PvpBattleType.Arena, false)]
        [InlineData(null, RaidConstent.PvpBattleType.Arena, true)]
        [InlineData(null, RaidConstent.PvpBattleType.Guide, false)]
        public void SkipFollowsTheBattleKind(RaidConstent.PveBattleType? pve, RaidConstent.PvpBattleType pvp, bool skip)
        {
            if (pve.HasValue)
            {
                BattleResult.SetBattleTypeViaPveType(pve.Value);
            }
            else
            {
                BattleResult.SetBattleTypeViaPvPType((int)pvp);
            }
            Assert.Equal(skip, BattleResult.SkipStatus);
        }

        [Fact]
        public void ArenaInfoSetsTheRankAndListsTheOpponents()
        {
            Func<BattleWire.Body, long, int, string, BattleWire.Body> fighter = (b, uuid, rank, name) => b.V(uuid).V(rank).S(name).V(1001).V(5000).S("");
            var body = fighter(fighter(BattleWire.New().V(57).V(3).V(2), 9000000001L, 40, "Cao Cao"), 9000000002L, 41, "Sun Quan").V(1);
            fighter(body, 7L, 1, "Lu Bu").S("");
            var msg = BattleWire.Catch(NotificationType.GC_ARENA, () => BattleWire.Receive(MessageType.GC_ARENA, body));
            Assert.Equal(57, ArenaModelLocator.Instance.Rank);
            object[] v = (object[])msg.MsgValue;
            Assert.Equal(3, v[1]);
            var opponents = (List<ArenaFighterData>)v[2];
            Assert.Equal(new[] { 9000000001L, 9000000002L }, opponents.ConvertAll(f => f.uuid));
            Assert.Equal("Sun Quan", opponents[1].name);
            Assert.Equal("Lu Bu", Assert.Single((List<ArenaFighterData>)v[3]).name);
        }

        [Fact]
        public void ScoreWarResultReachesTheResultScreen()
        {
            var msg = BattleWire.Catch("GC_CROSS_SCORE_BATTLE_RESULT", () => BattleWire.Receive(MessageType.GC_CROSS_SCORE_BATTLE_RESULT, BattleWire.New().B(1).V(2).V(30).V(1230).V(15).V(4).S("")));
            Assert.Equal(new object[] { true, 2, 30, 1230, 15, 4 }, (object[])msg.MsgValue);
        }

        [Fact]
        public void WorldBossResultIsKeptWithBothBonusLists()
        {
            var body = Drop(Drop(BattleWire.New().B(1).B(0).V(88000).V(120).V(35).V(1), 1, 30003, 1).V(1), 99, 2, 500).S("");
            BattleWire.Receive(MessageType.GC_WORLD_BOSS_BATTLE_RESULT, body);
            var b = WorldBossLocator.Instance;
            Assert.True(b.lucky);
            Assert.False(b.kill);
            Assert.Equal(new[] { 88000, 120, 35 }, new[] { b.damage, b.gongxun, b.feat });
            Assert.Equal(30003, Assert.Single(b.luckyBonus).dropTemplateId);
            Assert.Equal(500, Assert.Single(b.killBonus).dropCount);
        }

        [Fact]
        public void PanjunResultAndClaimedRewards()
        {
            var msg = BattleWire.Catch(NotificationType.GC_PANJUN_BATTLE_RESULT, () => BattleWire.Receive(MessageType.GC_PANJUN_BATTLE_RESULT, BattleWire.New().V(4200).V(12).V(3).S("")));
            var p = PanjunModelLocator.Instance;
            Assert.Equal(new[] { 4200, 12, 3 }, new[] { p.PanJunResultNeedData.Damage, p.PanJunResultNeedData.GongXun, p.PanJunResultNeedData.Feat });
            Assert.Equal(new object[] { 4200, 12, 3 }, (object[])msg.MsgValue);

            BattleWire.Receive(MessageType.GC_PANJUN_RECIEVE_LIST, BattleWire.New().V(2).V(1).V(1).S(""));
            BattleWire.Receive(MessageType.GC_PANJUN_RECIEVE_REWARD_SUCC, BattleWire.New().V(2).S(""));
            BattleWire.Receive(MessageType.GC_PANJUN_RECIEVE_REWARD_SUCC, BattleWire.New().V(2).S(""));
            Assert.Equal(new[] { 1, 2 }, p.ReceiveRewardTempIds);
        }
    }
}
