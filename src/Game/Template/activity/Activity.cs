/*
 * Declares the Activity data as two int-keyed dictionaries of records that hold only fields.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.activity
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Activity.json.
    /// </summary>
    public class Activity
    {
        public Dictionary<int, ConsumeRankBonusTemplate> ConsumeRankBounsTmpls = new Dictionary<int, ConsumeRankBonusTemplate>();
        public Dictionary<int, WeeklyFunctionActivityTemplate> WeeklyFunctionActivityTmpls = new Dictionary<int, WeeklyFunctionActivityTemplate>();
    }

    public class ConsumeRankBonusTemplate
    {
        public int ActivityType;
        /// <summary>
        /// MinRank and MaxRank are independent ints; nothing here checks that MinRank does not
        /// exceed MaxRank.
        /// </summary>
        public int MaxRank;
        public int MinRank;
        public int RankType;
        public int RewardId;
    }

    public class WeeklyFunctionActivityTemplate
    {
        public string ActDesc;
        public int ActivityType;
        /// <summary>
        /// GainTime and StopTime stay raw strings; parsing and comparison are left to the reader.
        /// </summary>
        public string GainTime;
        public string StopTime;
    }
}
