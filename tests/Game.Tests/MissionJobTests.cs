/*
 * Runs the game through whole flows. The UI tests start a client with Play.Start, click through
 * the map, stage and battle windows, and read labels. Some of them first set
 * GAMESERVER_START_PROPS or write stage records on the server-side role under a lock on
 * Play.Server. The server tests drive a GameServer Session directly through the Server class: Send
 * hands a CG body to Session.Handle, and Frames or Refusal then read back the GC frames written
 * since the last read. Each server test uses a new role unless it shares a State with another
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Game.Net;
using GameServer;
using Xunit;
using static Assets.Scripts.Game.Message.MessageType;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Maps, stages and their battles: from home through the player, and the stand-in's answers through its CG/GC path.</summary>
    [Collection("Game")]
    public class MissionJobTests
    {
        /// <summary>
        /// These are scene paths of window clones under the window layer, used as prefixes for
        /// Click and Text.
        /// </summary>
        const string Map = "UI Root/WindowLayer/WindowSelectMap(Clone)/";
        const string Stages = "UI Root/WindowLayer/WindowSelectMission(Clone)/";
        const string Stage = "UI Root/WindowLayer/WindowMission(Clone)/";
        const string Win = "UI Root/WindowLayer/WindowBattleWin(Clone)/";
        /// <summary>
        /// The experience bar sits inside the battle-win window, so its path is built from Win.
        /// </summary>
        const string Exp = Win + "ExpItemParent/UIExpItem(Clone)/BarContent/";

        /// <summary>Runs frames until the object shows, as long as a battle replays.</summary>
        internal static void AwaitBattleEnd(string path)
        {
            // This waits up to 40 rounds of 300 frames and stops as soon as the object shows. The
            // assert then reports a battle that never finished.
            for (int i = 0; i < 40 && !Shown(path); i++) Frames(300);
            Assert.True(Shown(path), "battle did not end: " + path);
        }

        [Fact]
        public void FirstStageIsFoughtFromHomeAndWonWithItsRewardsAndTheLevelUpAtHome()
        {
            // The start props are read when the game starts, and the finally block clears them so
            // later tests start with the defaults.
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "401=300");
            try
            {
                using (Start())
                {
                    Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                    Assert.Equal("Chapter 1 Yellow Turbans", Text(Map + "MapMainHero/ItemList/UIMainMapItem(Clone)/Chapter"));
                    Click(Map + "MapMainHero/ItemList/UIMainMapItem(Clone)");
                    Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Click(Stages + "MapItem/UIRaidItem(Clone)");
                    // Stage 1-1 shows the 100 exp that the win later adds.
                    Assert.Equal("100", Text(Stage + "Infos/ExpCount"));
                    Click(Stage + "ChanllengeBtn");
                    AwaitBattleEnd(Win + "MoneyGet/Value");
                    // The window counts the silver up to its value.
                    for (int i = 0; i < 50 && Text(Win + "MoneyGet/Value") != "210"; i++) Frames(10);
                    Assert.Equal("210", Text(Win + "MoneyGet/Value"));
                    // 300 exp plus the 100 won is one level up, not two: the bar ends at the server's level 2 with 300/400.
                    for (int i = 0; i < 50 && Text(Exp + "ProcessValue") != "300/400"; i++) Frames(10);
                    Assert.Equal(("2", "300/400"), (Text(Exp + "LvlValue"), Text(Exp + "ProcessValue")));
                    Assert.Equal("Flawless victory", Text(Win + "StarEvaluateItem/StarEvaluateValue"));
                    Click(Win + "BackGround");
                    // The win's 100 exp is level 1's LevelUpNeedExp: the level-up window shows the rise and Arena, opened at 2.
                    const string LevelUp = "UI Root/WindowLayer/WindowPlayerLevelUp(Clone)/";
                    Assert.Equal(("1", "2"), (Text(LevelUp + "layer_level/PreLbl"), Text(LevelUp + "layer_level/AfterLbl")));
                    Assert.Equal("Arena", Text(LevelUp + "FunDispList/ScrollView/Grid/UIFunDispItem(Clone)/NameLbl"));
                    Click(LevelUp + "IconButton_Close");
                    Assert.Equal("2", Text(Home + "content_top/layer_Head/label_lvl"));
                    // 10210 is the starting 10000 silver plus the 210 won.
                    Assert.Equal("10210", Text(Home + "content_top/layer_coin/Label"));
                    // The win cost 6 energy: 100 becomes 94.
                    Assert.Equal("94/100", Text(Home + "content_top/EnergyLabel"));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void FamousHeroStageIsFoughtFromTheFamousMapAndTakesOneOfTheDaysTriesAndTheEpicsResultGoesBackThere()
        {
            const string Famous = "UI Root/WindowLayer/WindowFamousHeroMission(Clone)/";
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=5");
            try
            {
                string name = NewName("Lord ");
                using (Start(name))
                {
                    // The chain cleared on earlier days: F1-1 can be fought today and the epic after F1-2 is open.
                    var role = Role(name);
                    // Stages 30101 and 30102 are recorded as three-star clears, which makes F1-1
                    // fightable and opens the epic.
                    lock (Play.Server) foreach (int id in new[] { 30101, 30102 }) role.Stages[id] = new StageRecord { Star = 3 };
                    Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                    Click(Map + "IconButton_Mingjiang");
                    // The famous map starts with three tries for the day.
                    Assert.Equal("3", Text(Map + "MapFamousHero/TodayCount"));
                    Click(Map + "MapFamousHero/ItemList/UIFamousMapItem(Clone)");
                    Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Click(Stages + "MapItem/UIRaidItem(Clone)");
                    Assert.Equal("F1-1", Text(Famous + "Infos/MonsterName"));
                    Click(Famous + "ChanllengeBtn");
                    AwaitBattleEnd(Win + "MoneyGet/Value");
                    Click(Win + "BackGround");
                    // The win used one try, so 3 becomes 2.
                    Assert.Equal("2", Text(Map + "MapFamousHero/TodayCount"));
                    // The second famous map item's Epic button is open because 30102 was recorded
                    // as cleared above.
                    Click(Map + "MapFamousHero/ItemList/UIFamousMapItem(Clone)#2/Epic");
                    Click("UI Root/WindowLayer/WindowEpicMission(Clone)/ChanllengeBtn");
                    AwaitBattleEnd(Win + "MoneyGet/Value");
                    Click(Win + "BackGround");
                    // After the epic's result, the game returns to the famous map, not the home
                    // screen.
                    Assert.Equal("Famous Heroes", Text(Map + "TitleLabel"));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void FamousMapOpensItsOwnStagesAfterAnEliteChapterWasOpened()
        {
            const string Card = "UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/";
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=5");
            try
            {
                using (Start())
                {
                    Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                    // Opening an elite chapter first is the step that opens the famous map's own
                    // stages afterwards.
                    Click(Map + "IconButton_Jingying");
                    Click(Map + "MapEliteHero/ItemList/UIEliteMapItem(Clone)");
                    Click(Card + "TextureBg");
                    Click(Stages + "Close");
                    Click(Map + "IconButton_Mingjiang");
                    Click(Map + "MapFamousHero/ItemList/UIFamousMapItem(Clone)");
                    Click(Card + "TextureBg");
                    Assert.Equal("Famous: Lu Bu", Text(Stages + "MapFamousNameLbl"));
                    Click(Stages + "MapItem/UIRaidItem(Clone)");
                    Assert.Equal("F1-1", Text("UI Root/WindowLayer/WindowFamousHeroMission(Clone)/Infos/MonsterName"));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void StarRankingsOwnRowCountsTheRolesStarsAsTheListDoesOnNormalAndEliteMaps()
        {
            const string Ranking = "UI Root/WindowLayer/WindowStarRanking(Clone)/";
            const string Own = Ranking + "SelfRankParent/UIStarRankingItem(Clone)/StarCount";
            string name = NewName("Lord ");
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "408=5");
            try
            {
                using (Start(name))
                {
                    // E1-1 was won with two stars on an earlier day; another role has stars on both map types.
                    var other = GuildJobTests.Other(NewName("Lord "));
                    lock (Play.Server)
                    {
                        // The own role has 2 stars on elite stage 20101. The other role has 3 + 3
                        // on normal stages and 3 on elite.
                        Role(name).Stages[20101] = new StageRecord { Star = 2 };
                        foreach (int id in new[] { 10101, 10102, 20101 }) other.Stages[id] = new StageRecord { Star = 3 };
                    }
                    Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                    Click(Map + "MapMainHero/ItemList/UIMainMapItem(Clone)");
                    Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Click(Stages + "MapItem/UIRaidItem(Clone)");
                    Click(Stage + "ChanllengeBtn");
                    AwaitBattleEnd(Win + "MoneyGet/Value");
                    Click(Win + "BackGround");
                    Click(Stages + "StarRankBtn");
                    // On the normal map, the other role has 3 + 3 = 6 stars. The own role has the
                    // 3 from winning 10101 just before.
                    Assert.Equal("6", Text(ArenaJobTests.RowNamed(Ranking + "OtherRankList/", other.Name, "Name") + "StarCount"));
                    Assert.Equal("3", Text(ArenaJobTests.RowNamed(Ranking + "OtherRankList/", name, "Name") + "StarCount"));
                    // The own row counts the same 3 stars that the list shows for this role.
                    Assert.Equal("3", Text(Own));
                    Click(Ranking + "Close");
                    Click(Stages + "Close");
                    Click(Map + "IconButton_Jingying");
                    Click(Map + "MapEliteHero/ItemList/UIEliteMapItem(Clone)");
                    Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Click(Stages + "StarRankBtn");
                    // On the elite map, only the elite stars count: 3 for the other role and 2 for
                    // this one.
                    Assert.Equal("3", Text(ArenaJobTests.RowNamed(Ranking + "OtherRankList/", other.Name, "Name") + "StarCount"));
                    Assert.Equal("2", Text(ArenaJobTests.RowNamed(Ranking + "OtherRankList/", name, "Name") + "StarCount"));
                    Assert.Equal("2", Text(Own));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        [Fact]
        public void ClearedStagesBoxOpensFromTheStageMapAndPaysItsReward()
        {
            const string Box = "UI Root/WindowLayer/RaidReward(Clone)/";
            string name = NewName("Lord ");
            using (Start(name))
            {
                var role = Role(name);
                // Two cleared stages give the chapter stars, so its stage map opens straight from
                // the chapter item.
                lock (Play.Server) foreach (int id in new[] { 10101, 10102 }) role.Stages[id] = new StageRecord { Star = 3 };
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                // A chapter with stars opens its stage map at once.
                Click(Map + "MapMainHero/ItemList/UIMainMapItem(Clone)");
                // The box on the second stage item belongs to 10102, which is the stage that
                // StageBoxes records afterwards.
                Click(Stages + "MapItem/UIRaidItem(Clone)#2/TreasureChest");
                Assert.Equal("5000", Text(Box + "Grid/UIRewardItem(Clone)/Count"));
                Click(Box + "GetBtn");
                Assert.Equal("5000", Text("UI Root/TipLayer/Window_PrizeTip(Clone)/Tweener/Prizes/Grid/UIRewardItem(Clone)/Count"));
                // 15000 is the starting 10000 plus the box's 5000.
                Assert.Equal("15000", Text(Home + "content_top/layer_coin/Label"));
                Assert.Contains(10102, role.StageBoxes);
            }
        }

        [Fact]
        public void StageWithoutEnergyOpensTheEnergyShopWhoseBunIsBoughtAndEaten()
        {
            const string Buy = "UI Root/WindowLayer/Window_BuyItem(Clone)/";
            string name = NewName("Lord ");
            // Energy starts at 5, too little for the stage's cost, so the challenge opens the buy
            // window instead of a battle.
            Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", "404=5");
            try
            {
                using (Start(name))
                {
                    Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_chengmen_01_collider");
                    Click(Map + "MapMainHero/ItemList/UIMainMapItem(Clone)");
                    Click("UI Root/WindowLayer/Window_EnterAndFinishMisson(Clone)/TextureBg");
                    Click(Stages + "MapItem/UIRaidItem(Clone)");
                    Click(Stage + "ChanllengeBtn");
                    // The first bun costs 30.
                    Assert.Equal(("Owned: 0", "30"), (Text(Buy + "OwnCountLbl"), Text(Buy + "CostLabel")));
                    Click(Buy + "SimpleButton_Buy");
                    Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                    // The next bun costs the next of the goods' prices.
                    for (int i = 0; i < 50 && Text(Buy + "CostLabel") != "40"; i++) Frames(10);
                    Assert.Equal(("Owned: 1", "40"), (Text(Buy + "OwnCountLbl"), Text(Buy + "CostLabel")));
                    // The gold went from 100 to 70 after paying 30 for the bun.
                    Assert.Equal(70, Role(name).Props[409]);
                    Click(Buy + "SimpleButton_Use");
                    // Eating the bun raises energy from 5 to 15.
                    for (int i = 0; i < 50 && Text(Home + "content_top/EnergyLabel") != "15/100"; i++) Frames(10);
                    Assert.Equal("15/100", Text(Home + "content_top/EnergyLabel"));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_START_PROPS", null); }
        }

        /// <summary>A session of the stand-in driven by CG bodies; the GC frames it wrote are read back.</summary>
        internal sealed class Server
        {
            /// <summary>
            /// The session writes its frames into this stream, and read is the offset already
            /// returned by Frames.
            /// </summary>
            readonly MemoryStream written = new MemoryStream();
            public readonly Session Session;
            public readonly State State;
            long read;

            /// <summary>A new role on a new state, or on the state of another session (a second player).</summary>
            public Server(State shared = null)
            {
                // The resource folder is set only once. Later Server instances keep the value
                // already there.
                Program.ResourcesDir ??= UnityEngine.Resources.RootFolder;
                // When sessions share a State, each can find the other's role, as the PvP test
                // needs.
                State = shared ?? new State(Path.Combine(Program.ResourcesDir, "Data", "Templates"));
                Session = new Session(written, State);
                // The constructor logs in and creates a role. Frames() then consumes everything
                // those two steps wrote, so the first Refusal or Frames call in a test sees only
                // what the test's own requests produced.
                Send(CG_PLAYER_LOGIN, w => { w.WriteUTF(NewName("acct")); w.WriteUTF("secret"); w.WriteUTF(""); w.WriteBoolean(false); });
                Send(CG_CREATE_ROLE, w => { w.WriteByte(0); w.WriteUTF(NewName("Lord ")); });
                Frames();
            }

            public Role Role => Session.Role;

            public void Send(int id, Action<ByteArray> body)
            {
                var b = new ByteArray(64);
                body(b);
                // The body bytes are copied into a new ByteArray, so the session reads them from
                // the start.
                Session.Handle(id, new ByteArray(b.GetBytes()));
            }

            /// <summary>
            /// This writes the stage id and then 1 as the body of a stage-level request.
            /// </summary>
            public void Stage(int id, int stageId) => Send(id, w => { w.WriteInt(stageId); w.WriteInt(1); });

            /// <summary>The ids and bodies of the frames written since the last call.</summary>
            public List<(int Id, byte[] Body)> Frames()
            {
                var got = new List<(int, byte[])>();
                byte[] all = written.ToArray();
                // Each frame has a 2-byte big-endian length that includes the 4-byte header, then
                // a 2-byte id. For example, 00 0C 00 10 is a frame with id 16 and an 8-byte body.
                // The loop stops once fewer than 4 bytes are unread.
                while (read + 4 <= all.Length)
                {
                    int len = (all[read] << 8) | all[read + 1], id = (all[read + 2] << 8) | all[read + 3];
                    got.Add((id, all.Skip((int)read + 4).Take(len - 4).ToArray()));
                    // Moving by the full length makes the next call continue after the last frame
                    // returned.
                    read += len;
                }
                return got;
            }

            /// <summary>The first string of a body (varint length, UTF-8), as GC_FAILED_MSG starts.</summary>
            public static string Text(byte[] body)
            {
                int len = 0, shift = 0, i = 0;
                // The length is read 7 bits at a time, low bits first, until a byte below 0x80
                // ends it. For example, C8 01 gives 0x48 + (1 << 7) = 200.
                for (; ; shift += 7) { int x = body[i++]; len |= (x & 0x7F) << shift; if (x < 0x80) break; }
                return Encoding.UTF8.GetString(body, i, len);
            }

            /// <summary>
            /// This consumes every pending frame. It gives null when no failure frame came, and
            /// SingleOrDefault throws if more than one came.
            /// </summary>
            public string Refusal() => Frames().Where(f => f.Id == GC_FAILED_MSG).Select(f => Text(f.Body)).SingleOrDefault();
        }

        [Fact]
        public void StageFightsTakeEnergyOnlyWhenWonAndRefuseLockedOrTiredRoles()
        {
            var s = new Server();
            var role = s.Role;
            // 10102 is refused while 10101 is not cleared.
            s.Stage(CG_START_PVE_BATTLE, 10102);
            Assert.Equal("Clear the stage before this one first.", s.Refusal());
            s.Stage(CG_START_PVE_BATTLE, 10201);
            Assert.Equal("This map opens at level 6.", s.Refusal());
            // Prop 404 is what the energy refusal checks. 5 is below the 6 that a stage costs
            // here.
            role.Props[404] = 5;
            s.Stage(CG_START_PVE_BATTLE, 10101);
            Assert.Equal("Not enough energy.", s.Refusal());

            role.Props[404] = 100;
            s.Stage(CG_START_PVE_BATTLE, 10101);
            var ids = s.Frames().Select(f => f.Id).ToList();
            Assert.Equal(new[] { GC_BATTLE_ROLE_DATA, GC_BATTLE_RECORD, GC_RAID_DROP_INFO, GC_RAID_UPDATE_STAGE_STAR }, ids.Take(4));
            Assert.Contains(GC_OPEN_NEW_FUNC_LIST, ids);
            // Winning 10101 costs 6 energy (100 becomes 94), gives 210 silver (10000 becomes
            // 10210), raises the level to 2 and records three stars.
            Assert.Equal((94, 2, 10210, 3), (role.Props[404], role.Level, role.Props[412], role.Stages[10101].Star));

            // 1-3's monsters outmatch the new team without the lord's kit: the battle is lost, and nothing is taken or given.
            role.Stages[10102] = new StageRecord { Star = 3 };
            // A WearIndex of 255 takes every item off the lord.
            foreach (var it in role.Items) it.WearIndex = 255;
            s.Stage(CG_START_PVE_BATTLE, 10103);
            Assert.Equal(new[] { GC_BATTLE_ROLE_DATA, GC_BATTLE_RECORD }, s.Frames().Select(f => f.Id));
            // A lost battle still leaves a record for 10103, but with 0 stars, and it takes no
            // energy.
            Assert.Equal((94, 0), (role.Props[404], role.Stages[10103].Star));
        }

        [Fact]
        public void FamousHeroesFallOnceADayWithinTheDaysTriesAndTheEpicOnlyTillCleared()
        {
            var s = new Server();
            var role = s.Role;
            role.Props[408] = 5;
            // The epic 40101 is locked until 30102 is cleared.
            s.Stage(CG_START_PVE_BATTLE, 40101);
            Assert.Equal("Clear the stage before this one first.", s.Refusal());
            s.Stage(CG_START_PVE_BATTLE, 30101);
            var ids = s.Frames().Select(f => f.Id).ToList();
            Assert.Contains(GC_RAID_UPDATE_MINGJIANG_FINISH, ids);
            Assert.Contains(GC_RAID_MINGJIANG_REST_TIMES, ids);
            // One win uses one of the three daily tries, leaving 2.
            Assert.Equal(2, s.Session.FamousRestTimes());
            s.Stage(CG_START_PVE_BATTLE, 30101);
            Assert.Equal("You have already beaten this famous hero today.", s.Refusal());
            // Setting Today to 3 uses up the day's tries, so even an untried stage is refused.
            role.Stages[30101].Today = 3;
            s.Stage(CG_START_PVE_BATTLE, 30102);
            Assert.Equal("No famous hero tries left today.", s.Refusal());

            role.Stages[30102] = new StageRecord { Star = 3 };
            s.Stage(CG_START_PVE_BATTLE, 40101);
            // The epic can be fought once 30102 has three stars.
            Assert.Contains(GC_RAID_UPDATE_MINGJIANG_FINISH, s.Frames().Select(f => f.Id));
            s.Stage(CG_START_PVE_BATTLE, 40101);
            Assert.Equal("This epic stage is already cleared.", s.Refusal());
        }

        [Fact]
        public void SweepsCountTheDayAndAResetForGoldStartsItAgainOnce()
        {
            var s = new Server();
            var role = s.Role;
            s.Stage(CG_RAID_CLEAR, 10101);
            Assert.Equal("Only a three-star stage can be swept.", s.Refusal());
            // Today = 4 leaves exactly one sweep for the day.
            role.Stages[10101] = new StageRecord { Star = 3, Today = 4 };
            s.Stage(CG_RAID_CLEAR, 10101);
            Assert.Contains(GC_RAID_CLEAR_REWARDS, s.Frames().Select(f => f.Id));
            // The sweep counts toward the day (4 becomes 5) and costs 6 energy, like a fight.
            Assert.Equal((5, 94), (role.Stages[10101].Today, role.Props[404]));
            s.Stage(CG_RAID_CLEAR, 10101);
            Assert.Equal("No more tries today; reset the stage.", s.Refusal());

            s.Send(CG_RAID_RESET_NORMAL_TIMES, w => w.WriteInt(10101));
            // The finish count goes back to 0 too: the sweep window reads it (RaidModelLocator.GetRestTimesByStageId).
            var ids = s.Frames().Select(f => f.Id).ToList();
            Assert.Contains(GC_RAID_NORMAL_RESET_TIMES, ids);
            Assert.Contains(GC_RAID_UPDATE_FINISH_TIMES, ids);
            // The reset clears today's count and costs 50 gold (100 becomes 50).
            Assert.Equal((0, 50), (role.Stages[10101].Today, role.Props[409]));
            // A second reset on the same day is refused.
            s.Send(CG_RAID_RESET_NORMAL_TIMES, w => w.WriteInt(10101));
            Assert.Equal("No more resets today.", s.Refusal());
        }

        [Fact]
        public void StarBoxesOpenOnceWhenTheMapHasTheStars()
        {
            var s = new Server();
            var role = s.Role;
            s.Send(CG_RAID_RECEIVE_REWARDS, w => { w.WriteInt(101); w.WriteInt(1); });
            Assert.Equal("Not enough stars yet.", s.Refusal());
            // Three stages with one star each give map 101 enough stars for box 1.
            foreach (int id in new[] { 10101, 10102, 10103 }) role.Stages[id] = new StageRecord { Star = 1 };
            s.Send(CG_RAID_RECEIVE_REWARDS, w => { w.WriteInt(101); w.WriteInt(1); });
            Assert.Contains(GC_RAID_RECEIVE_REWARDS_SUCC, s.Frames().Select(f => f.Id));
            // The box pays 10000 silver on top of the starting 10000.
            Assert.Equal(20000, role.Props[412]);
            s.Send(CG_RAID_RECEIVE_REWARDS, w => { w.WriteInt(101); w.WriteInt(1); });
            Assert.Equal("This box is already open.", s.Refusal());

            s.Send(CG_RAID_RECEIVE_STAGE_REWARDS, w => w.WriteInt(10103));
            Assert.Contains(GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, s.Frames().Select(f => f.Id));
            // The stage box of 10103 raises energy from 100 to 110.
            Assert.Equal(110, role.Props[404]);
        }

        [Fact]
        public void DailyRaidPaysForItsDamageAndCountsTriesWhichGoldBuysBack()
        {
            var s = new Server();
            var role = s.Role;
            s.Stage(CG_START_PVE_BATTLE, 90201);
            Assert.Equal("This raid opens at level 5.", s.Refusal());
            s.Stage(CG_START_PVE_BATTLE, 90101);
            var frames = s.Frames();
            // The daily raid's result is written before the battle data, unlike in normal stages.
            Assert.Equal(new[] { GC_RAID_DAILY_RESULT, GC_BATTLE_ROLE_DATA, GC_BATTLE_RECORD, GC_RAID_ACTIVITY_UPDATE_TIMES }, frames.Select(f => f.Id).Take(4));
            // damage, rounds, mode, drop type, id, count: silver 500 + one a point of damage (+ the extra reached)
            Assert.True(Silver(frames[0].Body) > 500);
            // One daily try is used, 6 energy is spent, and the silver rises by exactly the drop
            // count read from the result.
            Assert.Equal((1, 94, 10000 + Silver(frames[0].Body)), (role.ActivityUsed, role.Props[404], role.Props[412]));

            // This uses up the free tries, so the next fight is refused.
            role.ActivityUsed = Session.ActivityFreeTimes;
            s.Stage(CG_START_PVE_BATTLE, 90101);
            Assert.Equal("No tries left today.", s.Refusal());
            s.Send(CG_RAID_ACTIVITY_BUY_TIMES, w => { });
            Assert.Contains(GC_RAID_UPDATE_BUY_TIMES, s.Frames().Select(f => f.Id));
            // One bought try costs 50 gold. A second purchase on the same day is refused.
            Assert.Equal((1, 50), (role.ActivityBought, role.Props[409]));
            s.Send(CG_RAID_ACTIVITY_BUY_TIMES, w => { });
            Assert.Equal("No more tries to buy today.", s.Refusal());
        }

        [Fact]
        public void PvpFightsTheOtherRolesLineUpOnItsSideAndRefusesAnUnknownOne()
        {
            var a = new Server();
            // b shares a's State, so a can find b's role by its uuid.
            var b = new Server(a.State);
            a.Send(CG_START_PVP_BATTLE, w => { w.WriteLong(b.Role.Uuid); w.WriteInt(0); });
            var data = a.Frames().First(f => f.Id == GC_BATTLE_ROLE_DATA).Body;
            // header: map, attacker leader, attacker name ... defender leader, defender name
            Assert.Contains(b.Role.Name, Encoding.UTF8.GetString(data));
            Assert.Contains(a.Role.Name, Encoding.UTF8.GetString(data));
            // A uuid with no role behind it is refused.
            a.Send(CG_START_PVP_BATTLE, w => { w.WriteLong(12345); w.WriteInt(0); });
            Assert.Equal("No such opponent.", a.Refusal());
        }

        /// <summary>The drop count of a GC_RAID_DAILY_RESULT body (its sixth varint).</summary>
        static int Silver(byte[] body)
        {
            int i = 0, v = 0;
            // Six varints are read and the value of the last one is returned. v is reset before
            // each one so that the earlier values don't mix in.
            for (int n = 0; n < 6; n++)
            {
                v = 0;
                for (int shift = 0; ; shift += 7) { int x = body[i++]; v |= (x & 0x7F) << shift; if (x < 0x80) break; }
            }
            return v;
        }
    }
}
