/*
 * Holds score-war state as public fields: the last result values, the win count, the challenge and
 * refresh counters, rank, score, activity info, the end time and the received reward ids. There is
 * no logic beyond singleton access and Reset, which clears the provider so the counters return to
 * 0. The class has no access modifier, so it is internal to its assembly.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    class CrossScoreWarModelLocator : Model
    {
        public string scoreWarClockId = "SCOREWAR_CLOCK";

        public int resutCrit = 0;
        public int resutScore = 0;
        public int resutMedal = 0;
        public int resutFeat = 0;

        public int curWinCount;

        public int leftChallengeTimes = 0;
        public int totalBuyChallengeTimes = 0;
        public int leftRefreshTimes = 0;
        public int totalBuyRefreshTimes = 0;

        public int myRank;

        public int myScore;

        public ConsumeActivityInfoData consumeActivityInfoData;
        public long activityEndTime;
        /// <summary>
        /// Has no initializer, so it stays null until something assigns it.
        /// </summary>
        public List<int> getRewardIds;
        public static CrossScoreWarModelLocator Instance
        {
            get
            {
                return SingletonProvider<CrossScoreWarModelLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<CrossScoreWarModelLocator>.Clear();
        }
    }
}
