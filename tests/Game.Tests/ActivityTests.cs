/*
 * Drives the activity, lucky wheel, carnival, wish tree and sign-in code through a fake network
 * link. Each test calls a CG sender and checks the request id and payload it reads back from the
 * link. It then sends a crafted server message by id, captures the event that message raises
 * through Listen, and checks the state the manager or model-locator singletons now hold. That
 * state is shared by the whole process, so every test resets the singletons it touched before
 * leaving, and later tests assume they start empty.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shared collection keeps these tests from running in parallel with each other, since they
    /// all change the same singletons.
    /// </summary>
    [Collection("Game")]
    public class ActivityTests
    {
        /// <summary>
        /// Appends one goal record to the body and returns it for chaining. Only the goal id,
        /// activity id, status and got count vary, and the fixed 10 after "win" is what the first
        /// test later reads back as destReqNum.
        /// </summary>
        private static Body Dest(Body g, int destId, int activityId, int status, long got)
        {
            return g.N(destId).N(activityId).N(status).N(90).N(1).N(1).S("win").N(10).N(got).N(0).S("").S("");
        }

        [Fact]
        public void ActivityGoalsArriveThenOneGoalIsUpdated()
        {
            using (var link = new Wire(true))
            {
                // Asking for activity 7's goals must put exactly one request on the link, and its
                // payload holds only the activity id.
                ActivityCGMessage.CG_ACTIVITY_GROUPS(7);
                var req = link.Read();
                Assert.Equal(8785, req.Id);
                Assert.Equal(new byte[] { 0, 0, 0, 7 }, req.Body);

                // Reply for activity 7 with two goals, both with status 0: goal 1 has 3 got and
                // goal 2 has 4 got.
                var body = new Body().N(7).N(2);
                Dest(body, 1, 7, 0, 3);
                Dest(body, 2, 7, 0, 4);
                // Listening starts before the send so that the event raised while the reply is
                // handled is captured.
                var activityGroups = link.Listen("GC_ACTIVITY_GROUPS");
                link.Send(8787, body.S(""));
                // The last captured value is the id of the activity whose goals arrived.
                Assert.Equal(7, activityGroups[^1]);
                List<ActivityDestMsgData> dests = ActivitysManager.Singleton.GetActivityInfoDict(7);
                Assert.Equal(new[] { 1, 2 }, dests.ConvertAll(d => d.destId));
                Assert.Equal(10L, dests[1].destInfos[0].destReqNum);

                // The update names activity 7 and goal 2 with 10 got. Only goal 2 may change,
                // while goal 1 keeps status 0 and 3 got.
                var activitylUpdate = link.Listen("GC_ACTIVITYL_UPDATE");
                link.Send(8788, new Body().N(7).N(2).N(10).N(1).S(""));
                Assert.NotEmpty(activitylUpdate);
                // dests is the list fetched before the update, so the change shows through it
                // without fetching the goals again.
                Assert.Equal(1, dests[1].status);
                Assert.Equal(10L, dests[1].destInfos[0].destGotNum);
                Assert.Equal(0, dests[0].status);
                Assert.Equal(3L, dests[0].destInfos[0].destGotNum);

                // Claiming goal 2 of activity 7 sends 8786 with activity 7, goal 2 and the final 1
                // in that order.
                ActivityCGMessage.CG_ACTIVITYL_RECEIVE(7, 2, 1);
                req = link.Read();
                Assert.Equal(8786, req.Id);
                Assert.Equal(new byte[] { 0, 0, 0, 7, 0, 0, 0, 2, 0, 1 }, req.Body);
                // Clears the activity model so later tests in the collection do not see these
                // goals.
                ActivityModelLocator.Instance.Reset();
            }
        }

        [Fact]
        public void GoalsSortClaimableFirstThenRunningClaimedUnmetAndUnknownLast()
        {
            // Each row is a goal id followed by its status.
            var dests = new List<ActivityDestMsgData>();
            int[][] rows = { new[] { 1, 9 }, new[] { 2, 5 }, new[] { 3, 2 }, new[] { 4, 1 }, new[] { 5, 0 }, new[] { 6, 1 }, new[] { 7, 3 } };
            foreach (int[] r in rows)
            {
                dests.Add(new ActivityDestMsgData { destId = r[0], status = (short)r[1] });
            }
            // Traced order: status 1 (ids 4 and 6) comes first, then 0 (id 5), 2 (id 3) and 3 (id
            // 7), and the statuses 9 and 5 outside that set come last (ids 1 and 2). Within a
            // status the expected ids are ascending, and List.Sort is not stable, so that order
            // has to come from Sort itself.
            dests.Sort(ActivitysManager.Sort);
            Assert.Equal(new[] { 4, 6, 5, 3, 7, 1, 2 }, dests.ConvertAll(d => d.destId));
        }

        /// <summary>
        /// Each case gives the type, rank type, rank and expected reward id, where 0 means no row
        /// matched. In type 1 with rank type 1, ranks 1 and 3 fall in reward 1's band and rank 4
        /// matches no row.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 1, 1)]
        [InlineData(1, 1, 3, 1)]
        [InlineData(1, 1, 4, 0)]
        [InlineData(1, 2, 1, 5)]
        [InlineData(2, 1, 2, 1)]
        public void ConsumeRankBonusIsTheRowWhoseRankBandHoldsTheRank(int type, int rankType, int rank, int rewardId)
        {
            var row = ActivitysManager.Singleton.GetConsumeRankBonusById(type, rankType, rank);
            // A null row maps to 0 so the no-match case can share the same assertion.
            Assert.Equal(rewardId, row == null ? 0 : row.RewardId);
        }

        [Fact]
        public void ConsumeActivitiesOpenTheButtonAndAnUnknownUpdateAsksForTheListAgain()
        {
            using (var link = new Wire(true))
            {
                // Two consume activities arrive, type 4 and then type 2, each with a name and
                // numbers.
                var body = new Body().N(2)
                    .N(4).S("cross").S("").N(30).N(1).S("")
                    .N(2).S("hole").S("").N(20).N(0).S("");
                var consumeActivity = link.Listen("GC_CONSUME_ACTIVITY");
                link.Send(8810, body.S(""));
                Assert.NotEmpty(consumeActivity);
                var list = ActivityModelLocator.Instance.consumeActivityList;
                // Only type 2 is kept, so the type 4 entry is dropped when the message arrives.
                Assert.Equal(new[] { 2 }, list.ConvertAll(a => a.activityType));
                // The kept activity does not open the button yet. It opens once the state update
                // below sets its state to 2.
                Assert.False(ActivitysManager.Singleton.CanShowConsumeBtn());

                var consumeActivityUpdateState = link.Listen("GC_CONSUME_ACTIVITY_UPDATE_STATE");
                // A state update for type 2 with state 2 raises one event, changes the stored
                // activity in place and makes the button show.
                link.Send(8811, new Body().N(2).N(2).N(600).S(""));
                Assert.Single(consumeActivityUpdateState);
                Assert.Equal(2, list[0].state);
                Assert.True(ActivitysManager.Singleton.CanShowConsumeBtn());

                // An update for type 9, which is not in the list, still raises the event. It also
                // sends 8809 with an empty body to ask for the whole list again.
                link.Send(8811, new Body().N(9).N(1).N(600).S(""));
                Assert.Equal(2, consumeActivityUpdateState.Count);
                var req = link.Read();
                Assert.Equal(8809, req.Id);
                Assert.Empty(req.Body);
                ActivityModelLocator.Instance.Reset();
            }
        }

        [Fact]
        public void LuckyWheelInfoIsKeptThenADrawOnTheLuxuryWheelIsAsked()
        {
            using (var link = new Wire(true))
            {
                LuckywheelCGMessage.CG_LUCKY_WHEEL_INFO();
                Assert.Equal(17332, link.Read().Id);

                // The handler both stores fields on the wheel manager and passes a 12-element
                // array to listeners.
                var luckyWheelInfo = link.Listen("GC_LUCKY_WHEEL_INFO");
                link.Send(17333, new Body().N(80).N(3).N(7200L).N(1).N(1000).N(2000)
                    .N(1).N(0).N(20).N(200).N(180).N(1800).N(5).N(9).S(""));
                var info = (object[])luckyWheelInfo[^1];
                var wheel = RotaryTableManager.Singleton;
                // Score 80, rank 3, gold 1000 and 2000 and the last field 9 land on the manager.
                // The 7200 long is checked only in the event array, at index 2.
                Assert.Equal(new object[] { 80, 3, 1000, 2000, 9 }, new object[] { wheel.currentScore, wheel.currentRank, wheel.commonTotalGold, wheel.deluxeTotalGold, wheel.deluxeAddGold });
                Assert.Equal(12, info.Length);
                Assert.Equal(7200L, info[2]);

                // The draw request carries the wheel type and the count 10, in that order.
                LuckywheelCGMessage.CG_LUCKY_WHEEL_DRAW((int)RotaryType.Luxury, 10);
                var req = link.Read();
                Assert.Equal(17334, req.Id);
                Assert.Equal(new byte[] { 0, 0, 0, 2, 0, 0, 0, 10 }, req.Body);
                // The bonus table splits by wheel: the luxury wheel gets ids 7 to 12, 15 and 16,
                // and the normal wheel gets 1 to 6, 13 and 14.
                Assert.Equal(new[] { 7, 8, 9, 10, 11, 12, 15, 16 }, wheel.GetLuxuryLuckyWheelBonusList().ConvertAll(c => c.BonusId));
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 13, 14 }, wheel.GetNormalLuckyWheelBonusList().ConvertAll(c => c.BonusId));
                // Reset keeps this wheel state from reaching later tests.
                wheel.Reset();
            }
        }

        [Fact]
        public void SevenDayTasksAreGroupedBySubTypeAndUpdatedById()
        {
            using (var link = new Wire(true))
            {
                // Asks for carnival group 5, and the payload holds only that group id.
                CarnivalCGMessage.CG_SUB_GROUP_CARNIVALS(5);
                var req = link.Read();
                Assert.Equal(15181, req.Id);
                Assert.Equal(new byte[] { 0, 0, 0, 5 }, req.Body);

                // Group 5 has three tasks: ids 51 and 53 have sub-type 1 and id 52 has sub-type 2,
                // with all other fields fixed.
                var body = new Body().N(5).N(3);
                foreach (int[] c in new[] { new[] { 51, 1 }, new[] { 52, 2 }, new[] { 53, 1 } })
                {
                    body.N(c[0]).B(c[1]).N(0).N(8).N(1).N(1).S("").N(5).N(0).N(0).S("").S("");
                }
                var subGroupCarnivals = link.Listen("GC_SUB_GROUP_CARNIVALS");
                link.Send(15184, body.S(""));
                Assert.NotEmpty(subGroupCarnivals);
                var byType = CarnivalModelLocator.Instance.sevenDict[5];
                // Grouping keeps arrival order within a sub-type, so 51 comes before 53.
                Assert.Equal(new[] { 51, 53 }, byType[1].ConvertAll(c => c.carnivalId));
                Assert.Equal(new[] { 52 }, byType[2].ConvertAll(c => c.carnivalId));

                var carnivalUpdate = link.Listen("GC_CARNIVAL_UPDATE");
                // The update names task 53 with 5 got. It is found by id inside sub-type 1 at
                // index 1, while task 51 at index 0 keeps status 0.
                link.Send(15183, new Body().N(53).N(5).N(1).S(""));
                Assert.NotEmpty(carnivalUpdate);
                Assert.Equal(1, byType[1][1].carnivalStatus);
                Assert.Equal(5L, byType[1][1].destInfos[0].destGotNum);
                Assert.Equal(0, byType[1][0].carnivalStatus);
                CarnivalModelLocator.Instance.Reset();
            }
        }

        [Fact]
        public void WishTreeInfoThenARankUpdateReachesTheWishTreePoints()
        {
            using (var link = new Wire(true))
            {
                WishtreeCGMessage.CG_WISH_TREE_INFO();
                Assert.Equal(16982, link.Read().Id);

                var wishTreeInfo = link.Listen("GC_WISH_TREE_INFO");
                // The reply yields an array holding the point record, the package list and then
                // the four numbers 20, 50, 100 and 0.
                link.Send(16983, new Body().N(3600L).N(120).N(9).N(1).N(2).N(3).S("")
                    .N(1).N(301).N(0).S("").N(20).N(50).N(100).N(0).S(""));
                var info = (object[])wishTreeInfo[^1];
                var point = (WishTreeCommonData)info[0];
                Assert.Equal(120, point.point);
                Assert.Equal(9, point.rank);
                Assert.Equal(301, ((List<WishTreePackageData>)info[1])[0].packageId);
                Assert.Equal(new object[] { 20, 50, 100, 0 }, new[] { info[2], info[3], info[4], info[5] });

                // The rank update reaches this point object through the locator, so the object is
                // stored there before the update is sent.
                WishTreeLocator.Instance.wishTreePoint = point;
                var consumeActivityRankUpdate = link.Listen("GC_CONSUME_ACTIVITY_RANK_UPDATE");
                link.Send(8817, new Body().N(1).N(4).S(""));
                Assert.NotEmpty(consumeActivityRankUpdate);
                // Rank 4 from the update replaces the 9 from the info reply on the same object.
                Assert.Equal(4, point.rank);
                WishTreeLocator.Instance.Reset();
            }
        }

        [Fact]
        public void SignInfoThenSigningTodayFinishesTheDay()
        {
            using (var link = new Wire(true))
            {
                SignCGMessage.CG_REQUEST_SIGN_INFO();
                Assert.Equal(12379, link.Read().Id);

                // The reply's first field becomes the boolean at info[0]. Two sign records follow,
                // then a long reset time of 0.
                var signInfo = link.Listen("GC_SIGN_INFO");
                link.Send(12380, new Body().B(1).N(2)
                    .B(2).B(3).B(1).B(0).S("")
                    .B(0).B(1).B(2).B(0).S("")
                    .N(0L).S(""));
                var info = (object[])signInfo[^1];
                Assert.Equal(true, info[0]);
                // The test feeds the event's list and time to InitInfo itself, and does not rely
                // on message handling alone to fill SignManager.
                SignManager.Singleton.InitInfo((List<SignInfoData>)info[1], (long)info[2]);
                // With this info, day 3 of the normal sign can be signed.
                Assert.Equal(SignManager.state_sign, SignManager.Singleton.GetSignState(SignManager.normal_sign, 3));

                // Signing type 1 sends 12381 with a single-byte payload.
                SignCGMessage.CG_SIGN(1);
                var req = link.Read();
                Assert.Equal(12381, req.Id);
                Assert.Equal(new byte[] { 1 }, req.Body);

                var signResult = link.Listen("GC_SIGN_RESULT");
                // The result carries one updated sign record, and after UpdateInfo day 3 reads as
                // finished.
                link.Send(12382, new Body().B(3).B(3).B(1).B(0).S("").S(""));
                var signed = (SignInfoData)signResult[^1];
                SignManager.Singleton.UpdateInfo(signed);
                Assert.Equal(SignManager.state_finish, SignManager.Singleton.GetSignState(SignManager.normal_sign, 3));
                // The normal sign has seven day templates.
                Assert.Equal(7, SignManager.Singleton.GetSignTemplateList(SignManager.normal_sign).Count);
                SignManager.Singleton.Reset();
            }
        }

        [Fact]
        public void SignInfoIsAskedForWhenMissingOrPastItsResetTime()
        {
            var sign = SignManager.Singleton;
            var infos = new List<SignInfoData> { new SignInfoData { signType = 1 } };
            long now = TimeUtils.GetServerTimeStampNow;
            // A fresh manager holds no info, so a request is needed.
            Assert.True(sign.NeedRequest);
            // An empty list counts as missing info.
            sign.InitInfo(new List<SignInfoData>(), 0);
            Assert.True(sign.NeedRequest);
            // A reset time of 0 does not force a request.
            sign.InitInfo(infos, 0);
            Assert.False(sign.NeedRequest);
            sign.InitInfo(infos, now + 60000);
            Assert.False(sign.NeedRequest);
            // A reset time just before now forces a request again.
            sign.InitInfo(infos, now - 1);
            Assert.True(sign.NeedRequest);
            sign.Reset();
        }

        /// <summary>
        /// Type 1 has picked up to day 3 and today is 4, so days 2 and 3 are finished, day 4 can be
        /// signed and day 5 is not open. Type 2 has picked none and today is 1, so day 1 needs the
        /// charge until UpdateChargeState runs and can be signed after it, while day 2 stays
        /// closed. Type 3 has no record and is not open.
        /// </summary>
        [Theory]
        [InlineData(1, 2, false, SignManager.state_finish)]
        [InlineData(1, 3, false, SignManager.state_finish)]
        [InlineData(1, 4, false, SignManager.state_sign)]
        [InlineData(1, 5, false, SignManager.state_noOpen)]
        [InlineData(2, 1, false, SignManager.state_charge)]
        [InlineData(2, 1, true, SignManager.state_sign)]
        [InlineData(2, 2, true, SignManager.state_noOpen)]
        [InlineData(3, 1, true, SignManager.state_noOpen)]
        public void SignStateOfADayFollowsPickedAndTodayAndTheVipCharge(int signType, int day, bool charged, int state)
        {
            var sign = SignManager.Singleton;
            sign.InitInfo(new List<SignInfoData>
            {
                new SignInfoData { signType = 1, pickedDayIndex = 3, todayIndex = 4 },
                new SignInfoData { signType = 2, pickedDayIndex = 0, todayIndex = 1 },
            }, 0);
            // Only the charged cases mark the VIP charge, which turns type 2's day 1 from charge
            // to sign.
            if (charged)
            {
                sign.UpdateChargeState();
            }
            Assert.Equal(state, sign.GetSignState(signType, day));
            // Reset keeps the records and the charge state from leaking into the next case.
            sign.Reset();
        }
    }
}
