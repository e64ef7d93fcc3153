/*
 * Exercises chat, friends, mail, the level-up window, a saved setting, the notice list and the
 * scrolling system notice. Each test feeds server messages through a Wire, listens for the
 * notifications they raise, and checks both the singletons' state and the bytes the client writes
 * back. All tests share the "Game" xUnit collection, so they run one at a time against the same
 * process-wide managers. Dispose resets every touched singleton after each test, so lists, blocks
 * and settings filled by one test cannot reach the next. Two helpers build the repeated message
 * bodies, so each test names only the fields it checks.
 */
using System;
using System.Collections.Generic;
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
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SocialTests : IDisposable
    {
        /// <summary>
        /// xUnit creates and disposes one instance per test, so these resets run after every test,
        /// failed ones included. Leaving one out would let state leak: a blocked uuid left in
        /// FriendManager, for example, would silently drop world chat lines in a later test.
        /// </summary>
        public void Dispose()
        {
            ChatManager.Singleton.Reset();
            FriendManager.Singleton.Reset();
            MailModelLocator.Instance.Reset();
            PlayerModelLocator.Singleton.Reset();
            GuideManager.Singleton.Reset();
            SettingManager.Singleton.Reset();
        }

        /// <summary>
        /// Chains one chat line onto b for message 2254. The content, sender uuid, scope and
        /// receiver uuid vary; every other value is fixed filler that no assertion reads.
        /// </summary>
        static Body ChatBody(Body b, string content, long from, int scope, long to)
        {
            return b.S(content).S("Ann").N(from).N(3).N(2).N(scope)
                .S("Bob").N(to).N(0).N(0).N(0).N(0).S("");
        }

        /// <summary>
        /// Chains one friend record onto b, varying only the uuid, the name "F"+uuid and canGet.
        /// The list reply later sorts entries by that flag: 11, built with true, ends up in the
        /// claim list, while 12 does not.
        /// </summary>
        static Body FriendEntry(Body b, long uuid, bool canGet)
        {
            return b.N(uuid).S("F" + uuid).N(20).N(1).B(canGet ? 1 : 0).B(1)
                .B(1).N(900).B(1).S("").N(0).N(0).S("");
        }

        [Fact]
        public void ChatLineFromServerIsStoredAndShownAndTheSentLineKeepsItsLayout()
        {
            using var wire = new Wire(true);
            // Collects the payloads raised for the notification, so the test can check that the
            // chat line was announced as well as stored.
            var shown = wire.Listen(NotificationType.GC_CHAT_MSG);
            wire.Send(2254, ChatBody(new Body(), "hello all", 7, ChatManager.CHAT_SCOPE_WORLD, 0));
            var line = Assert.IsType<ChatMessageData>(Assert.Single(shown));
            Assert.Equal("hello all", line.Content);
            Assert.Equal(7, line.FromRoleUuid);
            // The stored line must be the very object that was announced, not an equal copy, and
            // it must be the newest world entry.
            Assert.Same(line, ChatManager.Singleton.worldMsgList[^1]);

            // A private line with an empty voice list; the client writes it straight out, and Read
            // picks it up as message 2253.
            ChatCGMessage.CG_CHAT_MSG(false, "hi Bob", "Bob", 9, "Me", 1, new List<byte>(), 0L, 0, ChatManager.CHAT_SCOPE_PRIVATE);
            var sent = wire.Read();
            Assert.Equal(2253, sent.Id);
            // false, "hi Bob", "Bob", 9, "Me", 1, no voice (short 0), 0L, 0, private scope (1): fixed big-endian, 2-byte string lengths
            Assert.Equal("00" + "0006686920426F62" + "0003426F62" + "0000000000000009" + "00024D65" + "0000000000000001" + "0000"
                + "0000000000000000" + "00000000" + "00000001", Convert.ToHexString(sent.Body));
        }

        [Fact]
        public void ChatKeepsFiftyWorldLinesDropsBlockedSendersAndPutsPrivateContactsFirst()
        {
            // Makes the local role uuid 1, so lines from uuid 1 count as the player's own and
            // private replies are filed under the other party.
            PlayerModelLocator.Singleton.character = new CharacterData { roleUUID = 1 };
            var chat = ChatManager.Singleton;
            // Sends 51 world lines against a cap of 50, so the oldest line, w0, must be dropped
            // and w1 becomes the first entry.
            for (int i = 0; i < 51; i++)
            {
                chat.AddChatMessage("w" + i, "A", 5, 0, 0, ChatManager.CHAT_SCOPE_WORLD, null, 0, 0, 0, 0, 0);
            }
            Assert.Equal(50, chat.worldMsgList.Count);
            Assert.Equal("w1", chat.worldMsgList[0].Content);

            // Puts uuid 66 in the block list, passed as the third argument, with no friends. A
            // world line from 66 is then discarded and w50 stays last.
            FriendManager.Singleton.UpdateList(0, new List<FriendInfoData>(), new List<FriendInfoData> { new FriendInfoData { roleUUID = 66 } }, 0, 50);
            chat.AddChatMessage("spam", "B", 66, 0, 0, ChatManager.CHAT_SCOPE_WORLD, null, 0, 0, 0, 0, 0);
            Assert.Equal("w50", chat.worldMsgList[^1].Content);

            // Two private lines arrive from 20 and 30, then the player replies to 20. The contact
            // list stays [20, 30] with no second entry for 20. The reply is filed under 20, not
            // under its sender 1. No unread entry is made for the player's own uuid.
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
            using var wire = new Wire(true);
            var lists = wire.Listen(NotificationType.GC_MAIL_LIST);
            var deleted = wire.Listen(NotificationType.GC_DEL_MAIL_SUCCESS);
            MailCGMessage.CG_MAIL_LIST();
            var ask = wire.Read();
            Assert.Equal(7279, ask.Id);
            Assert.Empty(ask.Body);

            // Builds one mail: the id, title "t"+id, a sender, content "c"+id, the type, the
            // status and the time written twice. The list message puts a count of 3 in front of
            // three of these.
            Func<Body, string, int, long, int, Body> mail = (b, id, type, time, status) =>
                b.S(id).S("t" + id).S("sys").S("c" + id).N(type).N(status).N(time).N(time).N(0).S("");
            // Mails a (type 3, time 100), b (type 2, time 300) and c (type 3, time 200) arrive as
            // the full list. Message 7284 then resends b with status 1, and 7286 deletes c by id.
            // The list ends as [a, b] in arrival order, with b's fields replaced in place.
            wire.Send(7283, mail(mail(mail(new Body().N(3), "a", 3, 100, 0), "b", 2, 300, 0), "c", 3, 200, 0).S(""));
            wire.Send(7284, mail(new Body(), "b", 2, 300, 1).S(""));
            wire.Send(7286, new Body().N(1).S("c").S(""));

            // Only the first message raises GC_MAIL_LIST; the in-place update raises no second
            // list notification.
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
            // GetInfosByType keeps the stored order and returns only the system-type mails, which
            // this test builds as type 3: old, then mid.
            Assert.Equal(new[] { "old", "mid" }, locator.GetInfosByType(MailType.MAIL_TYPE_SYSTEM).ConvertAll(m => m.uuid));
            // MailInfoCompare sorts by createTime, newest first: 300, 200, 100 gives new, mid,
            // old.
            locator.MailInfos.Sort(locator.MailInfoCompare);
            Assert.Equal(new[] { "new", "mid", "old" }, locator.MailInfos.ConvertAll(m => m.uuid));
        }

        [Fact]
        public void FriendListRequestFillsFriendClaimAndBlockLists()
        {
            using var wire = new Wire(true);
            var friends = wire.Listen(NotificationType.FRIEND_LIST_UPDATE);
            var claims = wire.Listen(NotificationType.GET_LIST_UPDATE);
            var blocked = wire.Listen(NotificationType.BLACK_LIST_UPDATE);
            FriendManager.Singleton.RequestList(FriendManager.FriendType.MyFriend);
            var ask = wire.Read();
            Assert.Equal(10979, ask.Id);
            Assert.Equal(0, ask.Body[0]);

            // The reply starts with one byte, then the friend list (11 claimable, 12 not) and a
            // one-entry list holding 13. It ends with the values 4 and 30.
            var body = new Body().B(0);
            body.N(2); FriendEntry(body, 11, true); FriendEntry(body, 12, false);
            body.N(1); FriendEntry(body, 13, false);
            wire.Send(10980, body.N(4).N(30).S(""));

            // Each list notification carries an object array of the list plus a number. Here the
            // friend notification gets 30 and the claim notification gets 4.
            var f = (object[])Assert.Single(friends);
            Assert.Equal(2, ((List<FriendInfoData>)f[0]).Count);
            Assert.Equal(30, f[1]);
            var c = (object[])Assert.Single(claims);
            Assert.Equal(11, Assert.Single((List<FriendInfoData>)c[0]).roleUUID);
            Assert.Equal(4, c[1]);
            Assert.Single(blocked);
            // CanGet is true because 11 still has canGet set, 13 from the second list counts as
            // blocked, and 11 is classed as Get rather than MyFriend.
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

            // After claiming from 1, friend 2 is still claimable, so CanGet stays true. After
            // claiming from 2, none is left, CanGet turns false, and todayGetCount reads 2.
            fm.GetEnergyResult(new List<long> { 1 }, 1);
            Assert.True(fm.CanGet);
            fm.GetEnergyResult(new List<long> { 2 }, 2);
            Assert.False(fm.CanGet);
            Assert.Equal(2, fm.todayGetCount);

            fm.ListType = FriendManager.FriendType.MyFriend;
            // A nonzero result (1) leaves 3 unblocked and classed as Recommend. Result 0 blocks 2
            // and reclassifies it as Black.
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
            using var wire = new Wire(true);
            // Sends property-change message 1552 setting CHARACTER_LEVEL to lv; the values around
            // the property id and level are the same on every call.
            Action<int> level = lv => wire.Send(1552, new Body().N(1).N(1).N(1).N(RoleProperties.CHARACTER_LEVEL).N(lv).S("").S(""));
            // The notification name joins the event prefix with the property id, so only level
            // changes are collected.
            var changed = wire.Listen("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL);
            level(5);
            Assert.Equal(5, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL));
            Assert.Single(changed);

            bool cachedShown = false, called = false;
            // Records whether PanjunCancelAction runs. After StartCacheData, a raised level makes
            // ShowLevelUp run the given callback instead; with no raise, ShowLevelUp(false, null)
            // reaches PanjunCancelAction.
            RaidUIManager.Instance.PanjunCancelAction = () => cachedShown = true;
            try
            {
                WindowMainPlayerLevelUp.StartCacheData();
                level(6);
                WindowMainPlayerLevelUp.ShowLevelUp(false, () => called = true);
                Assert.True(called);
                Assert.False(cachedShown);

                WindowMainPlayerLevelUp.StartCacheData();
                WindowMainPlayerLevelUp.ShowLevelUp(false, null);
                Assert.True(cachedShown);
            }
            finally
            {
                // Cleared in finally, so a failed assertion cannot leave the capture on the shared
                // RaidUIManager.
                RaidUIManager.Instance.PanjunCancelAction = null;
            }
        }

        [Fact]
        public void NoticeSettingIsSavedAnnouncedAndReadBackByTheNextSession()
        {
            var announced = new List<object>();
            // Records each announced value; the subscription key joins the SETTING_CHANGED prefix
            // with the setting's key.
            NotificationManager.MsgCallback cb = m => announced.Add(m.MsgValue);
            var nm = NotificationManager.Instance;
            nm.Init();
            nm.Subscribe("SETTING_CHANGED" + SettingManager.LunchNoticeKey, cb);
            try
            {
                SettingManager.Singleton.LunchNotice = false;
                Assert.Equal(new object[] { false }, announced);
                // Reset reloads the settings as the next session would, so the saved false must
                // come back.
                SettingManager.Singleton.Reset();
                Assert.False(SettingManager.Singleton.LunchNotice);
            }
            finally
            {
                nm.UnSubscribe("SETTING_CHANGED" + SettingManager.LunchNoticeKey, cb);
                // Reset only reloads what was saved, so true is saved back here; otherwise later
                // tests, and Dispose's reset, would read false.
                SettingManager.Singleton.LunchNotice = true;
            }
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void NoticeListReachesTheTipWindowOnlyWhileTheNoticeFunctionIsOpen(int state, bool shown)
        {
            using var wire = new Wire(true);
            // Function 52's state gates the notice list. With state 1, isExistNotice is set and
            // GC_NOTICE_INFO_LIST is raised once; with state 0, neither happens.
            PlayerModelLocator.Singleton.CharFuncOpenList = new List<ConditionCharFuncInfoData> { new ConditionCharFuncInfoData { funcId = 52, state = state } };
            var notices = wire.Listen(NotificationType.GC_NOTICE_INFO_LIST);
            // One notice, whose third string is the content checked below.
            wire.Send(13080, new Body().N(1).B(1).B(1).S("News").S("Title").S("Body").S("").S(""));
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
            using var wire = new Wire(true);
            // Creates FaceRollingSubtitles by reflection from its type name; passing true lets
            // Activator use a non-public constructor.
            var type = typeof(WindowMail).Assembly.GetType("Assets.Scripts.Game.Moudles.Rolling.FaceRollingSubtitles");
            var face = (UIView)Activator.CreateInstance(type, true);
            var label = face.ViewRoot.transform.Find("Label_Content").GetComponent<UILabel>();
            // captureFramerate 1 makes each frame advance game time by one second, so three frames
            // cover the three-second delay.
            UnityEngine.Time.captureFramerate = 1;
            try
            {
                // Seven notices arrive in one burst. Only the last five are kept, so n1 and n2 are
                // dropped and n3 scrolls first.
                for (int i = 1; i <= 7; i++)
                {
                    wire.Send(509, new Body().S("n" + i).N(0).N(0).S(""));
                }
                // n3 must not show before any of the three frames. DelayManager is updated by hand
                // after each frame because the test drives the loop itself.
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
                // Hidden in finally, so the label does not stay active into later tests.
                face.ViewRoot.SetActive(false);
            }
        }
    }}
