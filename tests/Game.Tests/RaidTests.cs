/*
 * Feeds built message bodies through Wire.Dispatch into the client's raid, famous, territory, task
 * and destiny handlers. It then checks what those handlers leave in the model locators,
 * RaidManager, RaidHandler's statics and the notifications. xUnit makes a new instance for each
 * test, and the constructor and Dispose both reset RaidModelLocator and RaidManager, so no test
 * sees another's stages or mission. wire.Listen is called before the dispatch it should observe;
 * its list collects the payloads, and msg[^1] is read for the latest. Singletons not reset here
 * are saved and restored, or set back, by the tests that touch them.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.ModelLocator;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which these shared singletons need.
    /// </summary>
    [Collection("Game")]
    public class RaidTests : System.IDisposable
    {
        /// <summary>
        /// Each test instance gets its own Wire, released in Dispose.
        /// </summary>
        readonly Wire wire = new Wire();

        public RaidTests()
        {
            // The reset runs here as well as in Dispose, so state left by an earlier test in the
            // collection cannot leak in.
            RaidModelLocator.Instance.Reset();
            RaidManager.Instance.Reset();
        }

        public void Dispose()
        {
            wire.Dispose();
            RaidModelLocator.Instance.Reset();
            RaidManager.Instance.Reset();
        }

        [Fact]
        public void RaidSnapshotFillsTheMapAndTheExplicitFinishCountWins()
        {
            // Stage 10101 comes with 2 in its stage entry and 5 in the later finish list, and the
            // asserts expect 5. Stage 10102, absent from that list, keeps its 1.
            var body = new Body().N(1).N(101).N(1).N(2)
                .N(10101).B(3).N(2).S("").N(10102).B(1).N(1).S("").S("")
                .N(0).N(0)
                .N(1).N(10101).N(5).S("")
                .N(1).N(20001).N(4).N(1).N(10103).N(6).S("");
            // Listening must start before the dispatch, or the notification is missed.
            var msg = wire.Listen(NotificationType.GC_RAID);
            Wire.Dispatch(MessageType.GC_RAID, body);
            var raid = RaidModelLocator.Instance;
            Assert.NotEmpty(msg);
            Assert.Equal(1, raid.NormalRaidInfos[0].recieveReward);
            // Stars come back as bytes in stage order: 3 for 10101, then 1 for 10102.
            Assert.Equal(new byte[] { 3, 1 }, raid.NormalRaidInfos[0].stageInfo.ConvertAll(s => s.star));
            Assert.Equal(5, raid.GetFinishedTimes(10101));
            Assert.Equal(1, raid.GetFinishedTimes(10102));
            Assert.Equal(new[] { 20001 }, raid.FamousClearId);
            Assert.Equal(new[] { 10103 }, raid.StageRewardInfo);
            Assert.Equal(6, raid.ActivityRestTimes);
            // the map opens at the stage after the last one played
            Assert.Equal(10103, RaidManager.Instance.CurMissionId);
        }

        [Theory]
        [InlineData(0, 2, 2, 10102)]   // first clear: stars stored, next stage opens
        [InlineData(3, 1, 3, 10101)]   // worse rerun: best kept, no advance
        [InlineData(1, 3, 3, 10101)]   // better rerun: stars rise, no advance
        [InlineData(-1, 2, 2, 10102)]  // stage not known locally: added as a first clear
        public void StageStarOnlyRisesAndTheFirstClearOpensTheNextStage(int stored, int star, int expectStar, int expectMission)
        {
            // A negative stored value means no stage entry, so the update meets a stage the client
            // does not know.
            var stages = new List<RaidStageInfoData>();
            if (stored >= 0)
            {
                stages.Add(new RaidStageInfoData { stageTempId = 10101, star = (byte)stored });
            }
            // The whole raid list is replaced with the single raid 101, so only this stage can
            // match the update.
            RaidModelLocator.Instance.NormalRaidInfos = new List<RaidInfoData> { new RaidInfoData { raidTemplateId = 101, stageInfo = stages } };
            // The mission starts at the updated stage, so an advance shows as 10102 and no advance
            // leaves 10101.
            RaidManager.Instance.CurMissionId = 10101;

            Wire.Dispatch(MessageType.GC_RAID_UPDATE_STAGE_STAR, new Body().N(10101).N(star).S(""));

            Assert.Equal(expectStar, RaidModelLocator.Instance.NormalRaidInfos[0].stageInfo.Find(s => s.stageTempId == 10101).star);
            Assert.Equal(star, RaidModelLocator.Instance.BattleResultNeed.Star);  // the result screen shows this run's stars
            Assert.Equal(expectMission, RaidManager.Instance.CurMissionId);
        }

        [Theory]
        [InlineData(5, 1, false)]  // below the chapter's level
        [InlineData(6, 0, false)]  // previous chapter's last stage recorded without a star
        [InlineData(6, 1, true)]
        public void ChapterOpensAtItsLevelOnceThePreviousChapterIsCleared(int level, int lastStageStar, bool open)
        {
            // This class does not reset PlayerModelLocator, so its properties are saved here and
            // put back in the finally, even when the assert fails.
            var saved = PlayerModelLocator.Singleton.playerProperty;
            // Property 408 is the only one set and carries the level under test. With level 6 and
            // a star on 10103, chapter 102 opens; level 5, or a 10103 with no star, keeps it shut.
            PlayerModelLocator.Singleton.playerProperty = new Dictionary<int, int> { { 408, level } };
            // Raid 101 holds only stage 10103, recorded with the given star count.
            RaidModelLocator.Instance.NormalRaidInfos = new List<RaidInfoData>
            {
                new RaidInfoData { raidTemplateId = 101, stageInfo = new List<RaidStageInfoData> { new RaidStageInfoData { stageTempId = 10103, star = (byte)lastStageStar } } }
            };
            try
            {
                Assert.Equal(open, RaidManager.Instance.IsRaidOpen(102));
            }
            finally
            {
                PlayerModelLocator.Singleton.playerProperty = saved;
            }
        }

        [Fact]
        public void FamousStageFinishMovesTheFamousPointer()
        {
            var msg = wire.Listen(NotificationType.CUR_FAMOUS_STAGE_CHANGED);
            // The finished stage 10102 goes into FamousClearId, and the pointer notification
            // carries the next stage, 10103.
            Wire.Dispatch(MessageType.GC_RAID_UPDATE_MINGJIANG_FINISH, new Body().N(10102).S(""));
            Assert.Contains(10102, RaidModelLocator.Instance.FamousClearId);
            Assert.Equal(10103, msg[^1]);
        }

        [Fact]
        public void FamousRankListReachesTheWindow()
        {
            // The second uuid, 9000000002, is above int.MaxValue, so the assert on it shows that
            // the handler reads that field as 64 bits.
            var body = new Body().N(5).N(1).N(2)
                .N(9000000001L).S("Cao Cao").N(1001).N(3).N(88000).N(7).S("hi").S("")
                .N(9000000002L).S("Liu Bei").N(1002).N(0).N(70000).N(2).S("").S("").S("");
            var msg = wire.Listen(NotificationType.GC_FAMOUS);
            Wire.Dispatch(MessageType.GC_FAMOUS, body);
            // The payload is an object array: two numbers taken from the body, then the parsed
            // list.
            object[] v = (object[])msg[^1];
            Assert.Equal(5, v[0]);
            Assert.Equal(1, v[1]);
            var list = (List<FamousInfoData>)v[2];
            Assert.Equal(new[] { "Cao Cao", "Liu Bei" }, list.ConvertAll(f => f.name));
            Assert.Equal("hi", list[0].sign);
            Assert.Equal(9000000002L, list[1].uuid);
        }

        [Theory]
        [InlineData(2, false, NotificationType.GC_UNIQUE_SWEEP)]
        [InlineData(1, true, NotificationType.GC_GET_REWARD_OPENPANEL)]
        [InlineData(1, false, null)]
        public void UniqueCombatOpensTheRewardPanelOnlyForASweepOrAWin(int operType, bool win, string notice)
        {
            var got = new List<string>();
            // Each callback records the notice it saw, so the count and order of notices can be
            // compared as one list.
            NotificationManager.MsgCallback sweep = m => got.Add(NotificationType.GC_UNIQUE_SWEEP), panel = m => got.Add(NotificationType.GC_GET_REWARD_OPENPANEL);
            NotificationManager.Instance.Subscribe(NotificationType.GC_UNIQUE_SWEEP, sweep);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GET_REWARD_OPENPANEL, panel);
            Wire.Dispatch(MessageType.GC_UNIQUE_COMBAT, new Body().B(operType).B(win ? 1 : 0).N(9).B(1).N(1).N(10101).N(200).N(2).N(30).N(1).S("").S(""));
            // Both callbacks are unsubscribed straight after the dispatch and before any assert,
            // so a failing assert cannot leave them on the shared NotificationManager.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UNIQUE_SWEEP, sweep);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GET_REWARD_OPENPANEL, panel);

            // A plain loss, with operType 1 and no win, must raise neither notice.
            Assert.Equal(notice == null ? new string[0] : new[] { notice }, got);
            // RaidHandler keeps the battle result and the rewards in statics, which are set in
            // every case; the single reward here carries 200 in sliver.
            Assert.Equal(win, RaidHandler.UniqueBattleWin);
            Assert.Equal(200, Assert.Single(RaidHandler.RewardResult).sliver);
        }

        [Fact]
        public void BuyingActivityTimesAddsOneAttempt()
        {
            // The activity list is set first, and the update then sets the rest times to 2.
            Wire.Dispatch(MessageType.GC_RAID_ACTIVITY, new Body().N(1).N(3).B(1).N(2).S("").S(""));
            Wire.Dispatch(MessageType.GC_RAID_ACTIVITY_UPDATE_TIMES, new Body().N(2).S(""));
            // Listening starts only now, so msg holds only what the buy-times message raises.
            var msg = wire.Listen(NotificationType.GC_RAID_UPDATE_BUY_TIMES);
            Wire.Dispatch(MessageType.GC_RAID_UPDATE_BUY_TIMES, new Body().N(1).S(""));
            Assert.True(Assert.Single(RaidModelLocator.Instance.ActivityInfoDatas).isOpen);
            // Worked through: the 2 rest times plus the one attempt bought give 3.
            Assert.Equal(3, RaidModelLocator.Instance.ActivityRestTimes);
            Assert.Equal(1, RaidModelLocator.Instance.ActivityBuyTimes);
            Assert.Equal(1, msg[^1]);
        }

        [Fact]
        public void TerritoryListReachesTheWindow()
        {
            // The two long values are above int range, so the fields they feed, patrolStartTime
            // among them, are read as 64 bits.
            var body = new Body().N(4).N(1)
                .N(601).N(1001).B(1).N(1700000000000L).N(3600).N(1).N(2).N(2).N(31).N(32).N(5)
                .N(1).N(2).N(1700000100000L).S("Zhang Fei").S("").S("").S("");
            var msg = wire.Listen(NotificationType.GC_LINGDI);
            Wire.Dispatch(MessageType.GC_LINGDI, body);
            object[] v = (object[])msg[^1];
            Assert.Equal(4, v[0]);
            var land = Assert.Single((List<LingdiInfoData>)v[1]);
            // status is a byte field, so the expected value is cast to match.
            Assert.Equal((byte)1, land.status);
            Assert.Equal(1700000000000L, land.patrolStartTime);
            Assert.Equal(new[] { 31, 32 }, land.patrolRewardTemplateId);
            Assert.Equal(5, land.dropChipCount);
            Assert.Equal("Zhang Fei", Assert.Single(land.baodongInfo).zhenyaPlayerName);
        }

        [Fact]
        public void TaskListArrivesAndSortsRewardableFirstThenOpenThenDone()
        {
            // Tasks arrive as 40, 30, 20 and 10, in the phases finish, opening, reward and
            // opening.
            var body = new Body().N(1).N(1).N(4)
                .N(40).N(1).N(1).N(TaskManager.TaskPhase_finish).S("")
                .N(30).N(1).N(0).N(TaskManager.TaskPhase_opening).S("")
                .N(20).N(1).N(3).N(TaskManager.TaskPhase_reward).S("")
                .N(10).N(1).N(0).N(TaskManager.TaskPhase_opening).S("")
                .N(1700000000L).N(60).N(1).N(1).S("");
            var msg = wire.Listen(NotificationType.GC_TASK_INFO_LIST);
            Wire.Dispatch(MessageType.GC_TASK_INFO_LIST, body);
            object[] v = (object[])msg[^1];
            // The second payload value is a short, so the expected value is cast to match Equal's
            // type.
            Assert.Equal((short)1, v[1]);
            Assert.Equal(60, v[4]);
            var tasks = (List<TaskInfoData>)v[2];
            // TaskSort puts the rewardable task first, the open ones next and the finished one
            // last; the two open tasks come out as 10 then 30, the reverse of their arrival order.
            tasks.Sort(TaskManager.TaskSort);
            Assert.Equal(new[] { 20, 10, 30, 40 }, tasks.ConvertAll(t => t.templateId));
        }

        [Fact]
        public void DestinyStepIsRememberedForTheHomeBadge()
        {
            var msg = wire.Listen(NotificationType.GC_DESTINY);
            Wire.Dispatch(MessageType.GC_DESTINY, new Body().N(2).S(""));
            Assert.Equal(2, msg[^1]);
            Assert.Equal(2, RemindFlagManager.Singleton.DestinyCurrentId);
            // This class does not reset RemindFlagManager, so the test puts the id back to 0
            // itself.
            RemindFlagManager.Singleton.DestinyCurrentId = 0;
        }
    }
}
