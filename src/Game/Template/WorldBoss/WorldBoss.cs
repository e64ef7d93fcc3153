/*
 * Declares the WorldBoss data as five int-keyed dictionaries of records that hold only fields.
 * AmendTemplate comes from the item namespace, so changes to that type affect this table too.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Template.WorldBoss
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/WorldBoss.json.
    /// </summary>
    public class WorldBoss
    {
        public Dictionary<int, WorldBossAchievementTemplate> AchievementTmpls = new Dictionary<int, WorldBossAchievementTemplate>();
        public Dictionary<int, WorldBossBuyHitTemplate> BuyHitTmpls = new Dictionary<int, WorldBossBuyHitTemplate>();
        public Dictionary<int, WorldBossInspireTemplate> InspireTmpls = new Dictionary<int, WorldBossInspireTemplate>();
        public Dictionary<int, WorldBossRankTemplate> RankTmpls = new Dictionary<int, WorldBossRankTemplate>();
        public Dictionary<int, WorldBossTemplate> WorldBossTmpls = new Dictionary<int, WorldBossTemplate>();
    }

    public class WorldBossTemplate
    {
        public string BossModel;
        public string BossName;
    }

    public class WorldBossAchievementTemplate
    {
        public int AchievementType;
        /// <summary>
        /// A long, unlike the int AchievementVal in CrossScoreAchievementTemplate, so values above
        /// 2,147,483,647 fit here.
        /// </summary>
        public long AchievementVal;
        public int BonusId;
        public int BonusType;
        public int BonusValue;
        public int Id;
    }

    public class WorldBossInspireTemplate
    {
        public int CostCurrencyValue;
        public int InspireIndex;
        /// <summary>
        /// Inspire properties reuse AmendTemplate, whose key is a string and whose value is a
        /// double.
        /// </summary>
        public List<AmendTemplate> InspireProps = new List<AmendTemplate>();
        public int InspireType;
    }

    public class WorldBossBuyHitTemplate
    {
        public int CostYuanBao;
    }

    public class WorldBossRankTemplate
    {
        public List<BonusInfo> BonusList = new List<BonusInfo>();
        /// <summary>
        /// FloorRank and TopRank are independent ints; this class checks neither their order nor
        /// whether the ranges of different records overlap.
        /// </summary>
        public int FloorRank;
        public int RankType;
        public int TopRank;
    }
}
