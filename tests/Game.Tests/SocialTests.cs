using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.EMail;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Net;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SocialTests : IDisposable
    {
        public void Dispose()
        {
            ChatManager.Singleton.Reset();
            FriendManager.Singleton.Reset();
            MailModelLocator.Instance.Reset();
            PlayerModelLocator.Singleton.Reset();
            GuideManager.Singleton.Reset();
            SettingManager.Singleton.Reset();
        }

        static void ChatBody(SocialGcBody b, string content, long from, int scope, long to)
        {
            b.Str(content); b.Str("Ann"); b.Long(from); b.Int(3); b.Int(2); b.Int(scope);
            b.Str("Bob"); b.Long(to); b.Long(0); b.Int(0); b.Long(0); b.Int(0); b.Str("");
        }

        static void FriendEntry(SocialGcBody b, long uuid, bool canGet)
        {
            b.Long(uuid); b.Str("F" + uuid); b.Short(20); b.Int(1); b.Bool(canGet); b.Bool(true);
            b.Bool(true); b.Int(900); b.Byte(1); b.Str(""); b.Long(0); b.Int(0); b.Str("");
        }

        [Fact]
        public void ChatLineFromServerIsStoredAndShownAndTheSentLineKeepsItsLayout()
        {
            using var wire = new SocialWire();
            var shown = wire.Listen(NotificationType.GC_CHAT_MSG);
            wire.Send(2254, b => ChatBody(b, "hello all", 7, ChatManager.CHAT_SCOPE_WORLD, 0));
            wire.Flush();
            var line = Assert.IsType<ChatMessageData>(Assert.Single(shown));
            Assert.Equal("hello all", line.Content);
            Assert.Equal(7, line.FromRoleUuid);
            Assert.Same(line, ChatManager.Singleton.worldMsgList[^1]);

            ChatCGMessage.CG_CHAT_MSG(false, "hi Bob", "Bob", 9, "Me", 1, new List<byte>(), 0L, 0, ChatManager.CHAT_SCOPE_PRIVATE);
            var sent = wire.Read();
            Assert.Equal(2253, sent.Id);
            Assert.False(sent.Body.Bool());
            Assert.Equal("hi Bob", sent.Body.Str());
            Assert.Equal("Bob", sent.Body.Str());
            Assert.Equal(9, sent.Body.Long());
            Assert.Equal("Me", sent.Body.Str());
            Assert.Equal(1, sent.Body.Long());
            Assert.Equal(0, sent.Body.Short());
            Assert.Equal(0, sent.Body.Long());
            Assert.Equal(0, sent.Body.Int());
            Assert.Equal(ChatManager.CHAT_SCOPE_PRIVATE, sent.Body.Int());
            Assert.Equal(0, sent.Body.Left);
        }

        [Fact]
        public void ChatKeepsFiftyWorldLinesDropsBlockedSendersAndPutsPrivateContactsFirst()
        {
            PlayerModelLocator.Singleton.character = new CharacterData { roleUUID = 1 };
            var chat = ChatManager.Singleton;
            for (int i = 0; i < 51; i++)
            {
                chat.AddChatMessage("w" + i, "A", 5, 0, 0, ChatManager.CHAT_SCOPE_WORLD, null, 0, 0, 0, 0, 0);
            }
            Assert.Equal(50, chat.worldMsgList.Count);
            Assert.Equal("w1", chat.worldMsgList[0].Content);

            FriendManager.Singleton.UpdateList(0, new List<FriendInfoData>(), new List<FriendInfoData> { new FriendInfoData { roleUUID = 66 } }, 0, 50);
            chat.AddChatMessage("spam", "B", 66, 0, 0, ChatManager.CHAT_SCOPE_WORLD, null, 0, 0, 0, 0, 0);
            Assert.Equal("w50", chat.worldMsgList[^1].Content);

            chat.AddChatMessage("p1", "C", 20, 4, 0, ChatManager.CHAT_SCOPE_PRIVATE, "Me", 1, 0, 0, 0, 0);
            chat.AddChatMessage("p2", "D", 30, 4, 0, ChatManager.CHAT_SCOPE_PRIVATE, "Me", 1, 0, 0, 0, 0);
            chat.AddChatMessage("back", "Me", 1, 0, 0, ChatManager.CHAT_SCOPE_PRIVATE, "C", 20, 0, 0, 0, 0);
            Assert.Equal(new long[] { 20, 30 }, chat.CharacterList.ConvertAll(p => p.roleUUID));
            Assert.Equal(new[] { "p1", "back" }, chat.privateMsgDict[20].ConvertAll(m => m.Content));
            Assert.False(chat.newPrivateMsgDict.ContainsKey(1));
        }

        [Fact]
        public void MailListIsRequestedThenUpdatedInPlaceAndDeleted()
        {
            using var wire = new SocialWire();
            var lists = wire.Listen(NotificationType.GC_MAIL_LIST);
            var deleted = wire.Listen(NotificationType.GC_DEL_MAIL_SUCCESS);
            MailCGMessage.CG_MAIL_LIST();
            var ask = wire.Read();
            Assert.Equal(7279, ask.Id);
            Assert.Equal(0, ask.Body.Left);

            Action<SocialGcBody, string, int, long, int> mail = (b, id, type, time, status) =>
            {
                b.Str(id); b.Str("t" + id); b.Str("sys"); b.Str("c" + id); b.Int(type); b.Int(status);
                b.Long(time); b.Long(time); b.Int(0); b.Str("");
            };
            wire.Send(7283, b => { b.Short(3); mail(b, "a", 3, 100, 0); mail(b, "b", 2, 300, 0); mail(b, "c", 3, 200, 0); b.Str(""); });
            wire.Send(7284, b => { mail(b, "b", 2, 300, 1); b.Str(""); });
            wire.Send(7286, b => { b.Short(1); b.Str("c"); b.Str(""); });
            wire.Flush();

            Assert.Single(lists);
            Assert.Single(deleted);
            var infos = MailModelLocator.Instance.MailInfos;
            Assert.Equal(new[] { "a", "b" }, infos.ConvertAll(m => m.uuid));
            Assert.Equal(1, infos[1].mailStatus);
            Assert.Equal("tb", infos[1].title);
        }

        [Fact]
        public void MailTabsShowNewestFirstAndFilterByType()
        {
            var locator = MailModelLocator.Instance;
            locator.MailInfos = new List<MailInfoData>
            {
                new MailInfoData { uuid = "old", mailType = 3, createTime = 100 },
                new MailInfoData { uuid = "new", mailType = 2, createTime = 300 },
                new MailInfoData { uuid = "mid", mailType = 3, createTime = 200 },
            };
            Assert.Equal(new[] { "old", "mid" }, locator.GetInfosByType(MailType.MAIL_TYPE_SYSTEM).ConvertAll(m => m.uuid));
            locator.MailInfos.Sort(locator.MailInfoCompare);
            Assert.Equal(new[] { "new", "mid", "old" }, locator.MailInfos.ConvertAll(m => m.uuid));
        }

        [Fact]
        public void FriendListRequestFillsFriendClaimAndBlockLists()
        {
            using var wire = new SocialWire();
            var friends = wire.Listen(NotificationType.FRIEND_LIST_UPDATE);
            var claims = wire.Listen(NotificationType.GET_LIST_UPDATE);
            var blocked = wire.Listen(NotificationType.BLACK_LIST_UPDATE);
            FriendManager.Singleton.RequestList(FriendManager.FriendType.MyFriend);
            var ask = wire.Read();
            Assert.Equal(10979, ask.Id);
            Assert.Equal(0, ask.Body.Byte());

            wire.Send(10980, b =>
            {
                b.Byte(0);
                b.Short(2); FriendEntry(b, 11, true); FriendEntry(b, 12, false);
                b.Short(1); FriendEntry(b, 13, false);
                b.Int(4); b.Int(30); b.Str("");
            });
            wire.Flush();

            var f = (object[])Assert.Single(friends);
            Assert.Equal(2, ((List<FriendInfoData>)f[0]).Count);
            Assert.Equal(30, f[1]);
            var c = (object[])Assert.Single(claims);
            Assert.Equal(11, Assert.Single((List<FriendInfoData>)c[0]).roleUUID);
            Assert.Equal(4, c[1]);
            Assert.Single(blocked);
            Assert.True(FriendManager.Singleton.CanGet);
            Assert.True(FriendManager.Singleton.IsBlack(13));
            Assert.Equal(FriendManager.FriendType.Get, FriendManager.Singleton.GetFriendTypeByUUID(11));
        }

        [Fact]
        public void FriendEnergyClaimAndBlockRepliesMoveEntriesBetweenLists()
        {
            var fm = FriendManager.Singleton;
            var a = new FriendInfoData { roleUUID = 1, canGet = true };
            var b = new FriendInfoData { roleUUID = 2, canGet = true };
            var c = new FriendInfoData { roleUUID = 3 };
            fm.UpdateList(0, new List<FriendInfoData> { a, b, c }, new List<FriendInfoData>(), 0, 50);

            fm.GetEnergyResult(new List<long> { 1 }, 1);
            Assert.True(fm.CanGet);
            fm.GetEnergyResult(new List<long> { 2 }, 2);
            Assert.False(fm.CanGet);
            Assert.Equal(2, fm.todayGetCount);

            fm.ListType = FriendManager.FriendType.MyFriend;
            fm.AddBlackResult(3, 1);
            Assert.False(fm.IsBlack(3));
            Assert.Equal(FriendManager.FriendType.Recommend, fm.GetFriendTypeByUUID(3));
            fm.AddBlackResult(2, 0);
            Assert.True(fm.IsBlack(2));
            Assert.Equal(FriendManager.FriendType.Black, fm.GetFriendTypeByUUID(2));
        }

        [Fact]
        public void LevelUpWindowOpensOnlyWhenTheServerRaisedTheLevel()
        {
            using var wire = new SocialWire();
            Action<int> level = lv => wire.Send(1552, b =>
            {
                b.Short(1); b.Long(1); b.Short(1); b.Int(RoleProperties.CHARACTER_LEVEL); b.Int(lv); b.Str(""); b.Str("");
            });
            var changed = wire.Listen("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL);
            level(5);
            wire.Flush();
            Assert.Equal(5, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL));
            Assert.Single(changed);

            bool cachedShown = false, called = false;
            RaidUIManager.Instance.PanjunCancelAction = () => cachedShown = true;
            try
            {
                WindowMainPlayerLevelUp.StartCacheData();
                level(6);
                wire.Flush();
                WindowMainPlayerLevelUp.ShowLevelUp(false, () => called = true);
                Assert.True(called);
                Assert.False(cachedShown);

                WindowMainPlayerLevelUp.StartCacheData();
                WindowMainPlayerLevelUp.ShowLevelUp(false, null);
                Assert.True(cachedShown);
            }
            finally
            {
                RaidUIManager.Instance.PanjunCancelAction = null;
            }
        }

        [Fact]
        public void NoticeSettingIsSavedAnnouncedAndReadBackByTheNextSession()
        {
            var announced = new List<object>();
            NotificationManager.MsgCallback cb = m => announced.Add(m.MsgValue);
            var nm = NotificationManager.Instance;
            nm.Init();
            nm.Subscribe("SETTING_CHANGED" + SettingManager.LunchNoticeKey, cb);
            try
            {
                SettingManager.Singleton.LunchNotice = false;
                Assert.Equal(new object[] { false }, announced);
                SettingManager.Singleton.Reset();
                Assert.False(SettingManager.Singleton.LunchNotice);
            }
            finally
            {
                nm.UnSubscribe("SETTING_CHANGED" + SettingManager.LunchNoticeKey, cb);
                SettingManager.Singleton.LunchNotice = true;
            }
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void NoticeListReachesTheTipWindowOnlyWhileTheNoticeFunctionIsOpen(int state, bool shown)
        {
            using var wire = new SocialWire();
            PlayerModelLocator.Singleton.CharFuncOpenList = new List<ConditionCharFuncInfoData> { new ConditionCharFuncInfoData { funcId = 52, state = state } };
            var notices = wire.Listen(NotificationType.GC_NOTICE_INFO_LIST);
            wire.Send(13080, b =>
            {
                b.Short(1); b.Byte(1); b.Byte(1); b.Str("News"); b.Str("Title"); b.Str("Body"); b.Str(""); b.Str("");
            });
            wire.Flush();
            Assert.Equal(shown, GuideManager.Singleton.isExistNotice);
            Assert.Equal(shown ? 1 : 0, notices.Count);
            if (shown)
            {
                Assert.Equal("Body", Assert.Single((List<NoticeData>)notices[0]).content);
            }
        }
            [Fact]
        public void SystemNoticeScrollsAfterThreeSecondsAndABurstKeepsTheLastFive()
        {
            using var wire = new SocialWire();
            var type = typeof(WindowMail).Assembly.GetType("Assets.Scripts.Game.Moudles.Rolling.FaceRollingSubtitles");
            var face = (UIView)Activator.CreateInstance(type, true);
            var label = face.ViewRoot.transform.Find("Label_Content").GetComponent<UILabel>();
            UnityEngine.Time.captureFramerate = 1;
            try
            {
                for (int i = 1; i <= 7; i++)
                {
                    wire.Send(509, b => { b.Str("n" + i); b.Int(0); b.Short(0); b.Str(""); });
                }
                wire.Flush();
                for (int s = 0; s < 3; s++)
                {
                    Assert.False(label.gameObject.activeSelf && label.text == "n3");
                    UnityEngine.EngineLoop.RunFrame();
                    DelayManager.Instance.Update();
                }
                Assert.True(label.gameObject.activeSelf);
                Assert.Equal("n3", label.text);
            }
            finally
            {
                UnityEngine.Time.captureFramerate = 0;
                face.ViewRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A loopback game server for one test: GameConnection connects to it, GC frames go out the way the
    /// server sends them and the client's CG frames are read back. Notices raised on the socket thread
    /// are delivered on the test thread by Flush.
    /// </summary>
    /// <summary>A server body as the client reads it: shorts, ints, longs and string lengths are varints
    /// (7 bits a byte, low group first); bytes and booleans are one byte.</summary>
    sealed class SocialGcBody
    {
        public readonly ByteArray B = new ByteArray(64);
        void Var(ulong v) { do { B.WriteByte((int)(v & 0x7F | (v > 0x7F ? 0x80UL : 0))); v >>= 7; } while (v != 0); }
        public void Byte(int v) { B.WriteByte(v); }
        public void Bool(bool v) { B.WriteBoolean(v); }
        public void Short(int v) { Var((uint)(short)v); }
        public void Int(int v) { Var((uint)v); }
        public void Long(long v) { Var((ulong)v); }
        public void Str(string s) { var x = System.Text.Encoding.UTF8.GetBytes(s ?? ""); Var((uint)x.Length); B.WriteBytes(x); }
    }

    /// <summary>A client body as ByteArray writes it: fixed big-endian numbers, 2-byte string lengths.</summary>
    sealed class SocialCgBody
    {
        readonly byte[] d; int p;
        public SocialCgBody(byte[] d) { this.d = d; }
        public int Left { get { return d.Length - p; } }
        long Num(int n) { long v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[p++]; return v; }
        public byte Byte() { return d[p++]; }
        public bool Bool() { return d[p++] != 0; }
        public short Short() { return (short)Num(2); }
        public int Int() { return (int)Num(4); }
        public long Long() { return Num(8); }
        public string Str() { int n = (int)Num(2); p += n; return System.Text.Encoding.UTF8.GetString(d, p - n, n); }
    }

    sealed class SocialWire : IDisposable
    {
        const int ProbeId = 32001;
        static readonly AutoResetEvent probed = new AutoResetEvent(false);
        static bool registered;
        readonly TcpListener listener;
        readonly Socket server;
        readonly List<IDisposable> subs = new List<IDisposable>();

        sealed class Probe : GameMessage
        {
            public override void RegisterActions() { Register(ProbeId, _ => probed.Set()); }
        }

        sealed class Sub : IDisposable
        {
            public string Name; public NotificationManager.MsgCallback Cb;
            public void Dispose() { NotificationManager.Instance.UnSubscribe(Name, Cb); }
        }

        public SocialWire()
        {
            NotificationManager.Instance.Init();
            NotificationManager.Instance.Reset();
            if (!registered)
            {
                new MessageController().InitAll();
                new Probe();
                registered = true;
            }
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GameConnection.Singleton.StartConnect(new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port));
            server = listener.AcceptSocket();
            server.ReceiveTimeout = 5000;
            var hello = Read();
            if (hello.Id != 510) throw new InvalidOperationException("no handshake");
        }

        /// <summary>Records every notice of that name delivered while the wire is open.</summary>
        public List<object> Listen(string name)
        {
            var got = new List<object>();
            NotificationManager.MsgCallback cb = m => got.Add(m.MsgValue);
            NotificationManager.Instance.Subscribe(name, cb);
            subs.Add(new Sub { Name = name, Cb = cb });
            return got;
        }

        /// <summary>Sends one GC frame: 2-byte length with header, 2-byte id, body.</summary>
        public void Send(int msgId, Action<SocialGcBody> body)
        {
            var g = new SocialGcBody();
            if (body != null) body(g);
            var b = g.B;
            var frame = new ByteArray(b.Length() + 4);
            frame.WriteShort(b.Length() + 4);
            frame.WriteShort(msgId);
            if (b.Length() > 0) frame.WriteByteBuffer(b);
            server.Send(frame.GetBytes());
        }

        /// <summary>Waits until every frame sent so far has been handled, then delivers their notices.</summary>
        public void Flush()
        {
            Send(ProbeId, null);
            if (!probed.WaitOne(5000)) throw new TimeoutException("client did not handle the frames");
            NotificationManager.Instance.Update();
        }

        public struct Frame { public int Id; public SocialCgBody Body; }

        /// <summary>Reads the next frame the client sent.</summary>
        public Frame Read()
        {
            byte[] head = Take(4);
            int len = (head[0] << 8) | head[1];
            return new Frame { Id = (head[2] << 8) | head[3], Body = new SocialCgBody(Take(len - 4)) };
        }

        byte[] Take(int n)
        {
            var buf = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = server.Receive(buf, got, n - got, SocketFlags.None);
                if (r <= 0) throw new InvalidOperationException("client closed");
                got += r;
            }
            return buf;
        }

        public void Dispose()
        {
            foreach (var s in subs) s.Dispose();
            GameConnection.Singleton.Close(false);
            server.Close();
            listener.Stop();
            NotificationManager.Instance.Reset();
        }
    }
}
