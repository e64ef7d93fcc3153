/*
 * Territory tests drive the player through Play's static helpers and, between steps, reach into
 * the server's shared state under lock(Server) to seed cities, riots and props, or to age them,
 * and then check both the screen and that state. OpenTerritories and Fight are the shared UI
 * paths, and Patrol builds a short-patrol city for seeding through BossJobTests.StartWith. Time is
 * moved by shifting a city's Start back rather than by waiting, and changes are made under the
 * lock because the server thread reads the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The territories from home as a user reaches them (the tower building, then its LingDi entry): a city taken in its
    /// fight, a hero sent to patrol it, the patrol's rewards taken when it ends, refusals, and a friend's territory
    /// visited to quell its riot.
    /// </summary>
    [Collection("Game")]
    public class TerritoryJobTests
    {
        /// <summary>
        /// Window path prefixes that the tests join with child names; Patroling sits inside City's
        /// window, so its controls are found only while the city window is open.
        /// </summary>
        const string Lingdi = "UI Root/WindowLayer/Window_LingDiGongTao(Clone)/";
        const string City = "UI Root/WindowLayer/Window_CityInfo(Clone)/";
        const string Patroling = City + "Content_Patroling(Clone)/";
        const string Result = "UI Root/WindowLayer/Window_LingdiBattleResult(Clone)/";

        /// <summary>
        /// Unix milliseconds, the same unit as City.Start, so that Patrol and the tests can
        /// subtract millisecond offsets from it.
        /// </summary>
        static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// Called at home: the tower building is clicked through its collider in the scene, and
        /// then the tower window's LingDi entry opens the territory list.
        /// </summary>
        static void OpenTerritories()
        {
            Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_qiancengta_01_collider");
            Click("UI Root/WindowLayer/Window_ChallengeTower(Clone)/LingDi");
        }

        /// <summary>
        /// Opens the city from the list and challenges it. Forty rounds of 300 frames bound the
        /// wait; if the result has not shown by then, the loop ends and the caller's next wait on
        /// the result window decides.
        /// </summary>
        static void Fight(string item)
        {
            Click(Lingdi + item);
            Click(City + "Content_AttackCity(Clone)/SimpleButton_Challenge/Button");
            // A territory battle cannot be skipped: it plays to its end.
            for (int i = 0; i < 40 && !Shown(Result + "BackGround"); i++) Frames(300);
        }

        [Fact]
        public void TheFirstCityIsTakenInItsFightThenPatrolledTillItsRewardsAreTaken()
        {
            string name = NewName("Land ");
            // Role(name) returns the server's live role object, so later reads of role.Props and
            // role.Cities see the current server values.
            using (Start(name))
            {
                var role = Role(name);
                OpenTerritories();
                Assert.Equal("Territory 1", Text(Lingdi + "UILingDiItem1/Label_ItemName"));
                WaitFor(Lingdi + "UILingDiItem1/State_Attack");
                Fight("UILingDiItem1");
                Assert.Equal("5000", Text(Result + "Content_Win/RewardsDisplay/Grid/UIRewardItem(Clone)/Count"));
                Click(Result + "BackGround");
                // After the win, item 1 turns free to patrol, item 2 becomes attackable, and
                // Assert.Single both checks that exactly one city exists and returns it.
                WaitFor(Lingdi + "UILingDiItem1/State_Add");
                WaitFor(Lingdi + "UILingDiItem2/State_Attack");
                var city = Assert.Single(role.Cities);

                // A hero goes on the short patrol for four hours, for its 1000 silver.
                int silver = role.Props[412];
                Click(Lingdi + "UILingDiItem1");
                Click(City + "Content_AddHero(Clone)/Sprite_Add");
                // Shown matches the first row of that name, so this is the first hero in the list,
                // the same one whose button is clicked next.
                string hero = Text("UI Root/WindowLayer/Window_CitySelectHero(Clone)/HeroList/ScrollView/Grid/UICityHeroItem(Clone)/Label_Name");
                Click("UI Root/WindowLayer/Window_CitySelectHero(Clone)/HeroList/ScrollView/Grid/UICityHeroItem(Clone)/SimpleButton_GotoTeam/Button");
                Click(City + "Content_SelectModel(Clone)/SimpleButton_Start/Button");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                WaitFor(Patroling + "Patrol/Model/Label_ModelTip");
                // The 1000 silver is taken when the patrol is confirmed, not when it ends.
                Assert.Equal(silver - 1000, role.Props[412]);
                Assert.Equal(hero, Server.HeroTmpl(city.HeroId).GetProperty("Name").GetString());

                // Four hours on, the patrol is over (no riot broke out on it): its finds and the hero's fragments are taken.
                int energy, spirits, chips;
                List<int> finds;
                // Clearing the riots lets all finds count, and moving Start back four hours ends
                // the patrol at once. The props, spirits, finds and chips are read in the same
                // lock, before the UI claims the rewards.
                lock (Server)
                {
                    city.Riots.Clear();
                    city.Start -= 4 * 3600 * 1000L;
                    energy = role.Props[404];
                    silver = role.Props[412];
                    spirits = role.Spirits.TryGetValue(city.HeroId, out var n) ? n : 0;
                    finds = city.Drops;
                    chips = city.Chips;
                }
                Click(City + "IconButton_Close");
                WaitFor(Lingdi + "UILingDiItem1/State_Reward");
                Click(Lingdi + "UILingDiItem1");
                Click(Patroling + "SimpleButton_Get/Button");
                Click("UI Root/WindowLayer/Window_PartolReward(Clone)/SimpleButton_Ok/Button");
                WaitFor(Lingdi + "UILingDiItem1/State_Add");
                // A Start of 0 marks the city as free again once its rewards are taken.
                Assert.Equal(0, city.Start);
                var drops = Server.Rows("Lingdi", "DropTmpls").ToDictionary(d => d.Id, d => d.Row);
                // Sums RewardCount over the find rows whose RewardTemplateId is the given
                // currency; for example, two finds of a row with template 3 and count 500 give
                // Found(3) = 1000.
                int Found(int currency) => finds.Select(f => drops[f]).Where(d => d.GetProperty("RewardTemplateId").GetInt32() == currency).Sum(d => d.GetProperty("RewardCount").GetInt32());
                // Four hours at one find each ten minutes is 24 finds.
                Assert.Equal(24, finds.Count);
                Assert.Equal(energy + Found(4), role.Props[404]);
                Assert.Equal(silver + Found(3), role.Props[412]);
                // The hero's spirits rise by exactly the city's chips, which must be 2 or 3.
                Assert.Equal(spirits + chips, role.Spirits[city.HeroId]);
                Assert.InRange(chips, 2, 3);
            }
        }

        /// <summary>A short patrol (24 finds of 500 silver, one each ten minutes) started minutes ago, less the time given.</summary>
        static GameServer.City Patrol(GameServer.Role role, long ago) => new GameServer.City
        {
            TemplateId = 1, HeroId = role.Heroes[1].TemplateId, PatrolType = 1, TimeType = 1, Start = Now - ago, Drops = Enumerable.Repeat(1, 24).ToList(),
        };

        /// <summary>
        /// Drops built by Patrol are all id 1, which the Patrol summary gives as 500 silver each.
        /// </summary>
        [Fact]
        public void ARiotFindsNothingTillItIsQuelled()
        {
            // The seeding callback hands over the role so that the test can read its props
            // afterwards.
            GameServer.Role role = null;
            // A patrol over, with a riot at the 6th find quelled in the 11th interval and one at the 21st left standing:
            // the finds 7 to 11 and 22 to 24 are lost, 16 of the 24 are found.
            using (BossJobTests.StartWith(r =>
            {
                role = r;
                // Four hours plus one minute ago, so the 24-find patrol is already over.
                var city = Patrol(r, 4 * 3600 * 1000L + 60000);
                // Index is zero-based, so 5 is the 6th find. QuellTime is Start + 10 × 600000 +
                // 60000, which is 101 minutes in and inside the 11th ten-minute interval.
                city.Riots.Add(new GameServer.CityRiot { Index = 5, QuellTime = city.Start + 10 * 600000L + 60000, QuellName = "Gan Ning" });
                // No QuellTime, so this riot at the 21st find is never quelled.
                city.Riots.Add(new GameServer.CityRiot { Index = 20 });
                r.Cities.Add(city);
            }))
            {
                int silver = role.Props[412];
                OpenTerritories();
                Click(Lingdi + "UILingDiItem1");
                // 24 finds less 8 lost leaves 16, and 16 × 500 = 8000.
                Assert.Equal("8000", Text(Patroling + "RewardsDisplay/Grid/UIRewardItem(Clone)/Count"));
                Click(Patroling + "SimpleButton_Get/Button");
                Click("UI Root/WindowLayer/Window_PartolReward(Clone)/SimpleButton_Ok/Button");
                WaitFor(Lingdi + "UILingDiItem1/State_Add");
                Assert.Equal(silver + 8000, role.Props[412]);
            }
        }

        [Fact]
        public void TheTowerRemindsOfAFreeCityAndOfAPatrolsRewards()
        {
            const string flag = "UI Root/WindowLayer/Window_ChallengeTower(Clone)/LingDiRemindFlag";
            GameServer.Role role = null;
            // One taken city with only a template and a Start of 0 is free to patrol.
            using (BossJobTests.StartWith(r => { role = r; r.Props[408] = 5; r.Cities.Add(new GameServer.City { TemplateId = 1 }); }))
            {
                // A city taken and free to patrol (906).
                Click("Game Root/map_zhucheng_01(Clone)/collider/Pb_qiancengta_01_collider");
                WaitFor(flag);
                // Every city patrolled: no reminder.
                lock (Server) role.Cities[0] = Patrol(role, 0);
                // Polled, because the flag is hidden only once the tower window updates from the
                // changed state.
                BossJobTests.WaitUntil(() => !Shown(flag));
                // The patrol over, its rewards waiting (907).
                lock (Server) role.Cities[0].Start -= 4 * 3600 * 1000L;
                // Moving Start back four hours ends the patrol, so the reminder returns for its
                // rewards.
                WaitFor(flag);
                // Only the rewards reminder is set now; the free-city one is cleared.
                Assert.Equal(new[] { 0, 1 }, new[] { role.Props[906], role.Props[907] });
            }
        }

        [Fact]
        public void ALockedCityALostFightAndAnUnpaidPatrolAreRefused()
        {
            string name = NewName("Land ");
            using (Start(name))
            {
                var role = Role(name);
                OpenTerritories();
                Click(Lingdi + "UILingDiItem2");
                // Territory 2 is refused while no city is taken.
                Assert.Equal("Take Territory 1 first.", Text("UI Root/TipLayer/CommonBubble/UILabel"));

                // Territory 2's guards are far stronger than a new role's team: the fight is lost, the city not taken.
                lock (Server) role.Cities.Add(new GameServer.City { TemplateId = 1 });
                // The list is closed and reopened so that it is built again from a state that now
                // holds Territory 1.
                Click(Lingdi + "IconButton_Close");
                Click("UI Root/WindowLayer/Window_ChallengeTower(Clone)/LingDi");
                Fight("UILingDiItem2");
                WaitFor(Result + "Content_Lose");
                Assert.False(Shown(Result + "Content_Win"));
                // The lost fight adds no city.
                Assert.Single(role.Cities);
                Click(Result + "BackGround");

                // With no silver the short patrol is refused and the city stays free.
                lock (Server) role.Props[412] = 0;
                Click(Lingdi + "UILingDiItem1");
                Click(City + "Content_AddHero(Clone)/Sprite_Add");
                Click("UI Root/WindowLayer/Window_CitySelectHero(Clone)/HeroList/ScrollView/Grid/UICityHeroItem(Clone)/SimpleButton_GotoTeam/Button");
                Click(City + "Content_SelectModel(Clone)/SimpleButton_Start/Button");
                Click("UI Root/TipLayer/CommonAlert(Clone)/Btn_Submit");
                // The patrol is refused at the confirmation, and Start stays 0 because no patrol
                // began.
                Assert.Equal("You cannot pay for this patrol.", Text("UI Root/TipLayer/UIBubbleItem(Clone)/Text"));
                Assert.Equal(0, role.Cities[0].Start);
            }
        }

        [Fact]
        public void AFriendVisitsTheTerritoryAndQuellsItsRiotForGold()
        {
            string owner = NewName("Land "), friend = NewName("Land ");
            // The owner's player quits at once; the owner's role stays in the server's state for
            // the friend to visit.
            using (Start(owner)) { }
            var a = Role(owner);
            lock (Server)
            {
                // A patrol two finds in (ten-minute finds), with a riot at the second.
                var city = new GameServer.City { TemplateId = 1, HeroId = a.Heroes[1].TemplateId, PatrolType = 1, TimeType = 1, Start = Now - 11 * 60 * 1000L };
                // Eleven minutes after Start, two ten-minute finds are in, and Index 1 puts the
                // riot at the second.
                city.Drops = Enumerable.Repeat(1, 24).ToList();
                city.Riots.Add(new GameServer.CityRiot { Index = 1 });
                a.Cities.Add(city);
            }
            using (Start(friend))
            {
                var b = Role(friend);
                lock (Server)
                {
                    // The friendship is added on both sides so that each role lists the other.
                    a.Friends.Add(b);
                    b.Friends.Add(a);
                }
                int gold = b.Props[409];
                OpenTerritories();
                Click(Lingdi + "IconButton_Friend");
                const string row = "UI Root/WindowLayer/Window_FriendLingDi(Clone)/PlayerList/ScrollView/Grid/UIFriendLingDiItem(Clone)/";
                Assert.Equal(owner, Text(row + "Label_PlayerName"));
                // The friend list shows one city in riot for the owner.
                Assert.Equal("1", Text(row + "SimpleLabel_RiotCity/Content"));
                Click(row + "SimpleButton_Go/Button");
                Assert.Equal(owner, Text(Lingdi + "FriendName/Label_FriendName"));
                WaitFor(Lingdi + "UILingDiItem1/State_Riot");
                Click(Lingdi + "UILingDiItem1");
                Click(Patroling + "IconButton_Zhenya");
                // Polls under the lock until the server records the quell time for the riot.
                BossJobTests.WaitUntil(() => { lock (Server) return a.Cities[0].Riots[0].QuellTime != 0; });
                Assert.Equal(friend, a.Cities[0].Riots[0].QuellName);
                // Quelling a friend's riot pays the visitor 20 gold.
                Assert.Equal(gold + 20, b.Props[409]);
                Assert.False(Shown(Patroling + "IconButton_Zhenya"));
                Click(City + "IconButton_Close");
                // One quell has been used, and the help counter shows 4.
                Assert.Equal("4", Text(Lingdi + "SimpleLabel_HelpCount/Content"));
            }
        }
    }
}
