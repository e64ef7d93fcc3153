/*
 * Declares the cross data as three int-keyed dictionaries. Each achievement record holds a single
 * RewardInfo from the reward namespace rather than a list.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Template.cross
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/cross.json.
    /// </summary>
    public class Cross
    {
        public Dictionary<int, CrossRefreshCostTemplate> CrossRefreshCostTempls = new Dictionary<int, CrossRefreshCostTemplate>();
        public Dictionary<int, CrossScoreAchievementTemplate> CrossScoreAchievementTempls = new Dictionary<int, CrossScoreAchievementTemplate>();
        public Dictionary<int, CrossScoreBuyHitTemplate> CrossScoreBuyHitTempls = new Dictionary<int, CrossScoreBuyHitTemplate>();
    }

    public class CrossRefreshCostTemplate
    {
        public int CostYuanBao;
        public int Id;
    }

    public class CrossScoreBuyHitTemplate
    {
        public int BuyCount;
        public int CostYuanBao;
    }

    public class CrossScoreAchievementTemplate
    {
        /// <summary>
        /// An int, so values above 2,147,483,647 cannot be stored, unlike the long AchievementVal
        /// in WorldBossAchievementTemplate.
        /// </summary>
        public int AchievementVal;
        /// <summary>
        /// Not initialized, so Reward is null until assigned and a reader must check for null
        /// before using it.
        /// </summary>
        public RewardInfo Reward;
    }
}
