/*
 * Looks up world boss template data: boss entries, rank reward bands, achievements by type,
 * inspire steps and hit purchase costs. The template is read from TemplateManager on every access,
 * and the singleton comes from SingletonProvider.
 */
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Core.Base;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Game.Manager
{
    public  class WorldBossManager
    {
        private static WorldBossManager instance = null;
        public static WorldBossManager Singleton
        {
            get
            {
                return SingletonProvider<WorldBossManager>.Instance;
            }
        }

        public WorldBoss worldBoss
        {
            get
            {
                return Template.TemplateManager.GetTemplate<WorldBoss>();
            }
        }

        public void Reset()
        {
            instance = null;
        }
        public WorldBossTemplate getBossInfoByTempId(int bossTmplId)
        {
            // An unknown id returns null.
            if (worldBoss.WorldBossTmpls.ContainsKey(bossTmplId))
            {
                return worldBoss.WorldBossTmpls[bossTmplId];
            }
            return null;
        }
        public List<BonusInfo> getAwardsByRankIndex(int rankIndex, int rankType)
        {
            Dictionary<int, WorldBossRankTemplate> list = worldBoss.RankTmpls;
            foreach (WorldBossRankTemplate info in list.Values)
            {
                // Both rank bounds are inclusive and the type must match; for example, rank 5 with
                // type 1 falls in a type-1 band of 4 to 10. The first matching band in enumeration
                // order wins, and null means no band covers the rank.
                if (rankIndex >= info.FloorRank && rankIndex <= info.TopRank && rankType == info.RankType)
                {
                    return info.BonusList;
                }
            }
            return null;
        }
        public List<WorldBossAchievementTemplate> getAchieveTempsList(byte achievementType)
        {
            Dictionary<int, WorldBossAchievementTemplate> dic = worldBoss.AchievementTmpls;
            // Type 0 returns every achievement template as a new list; any other value returns
            // only templates of that type, possibly an empty list.
            if (achievementType == 0)
            {
                return dic.Values.ToList();
            }
            List<WorldBossAchievementTemplate> list = new List<WorldBossAchievementTemplate>();
            foreach (WorldBossAchievementTemplate  info in dic.Values)
            {
                if (info.AchievementType == achievementType)
                {
                    list.Add(info);
                }
            }
            return list;
        }
        public WorldBossInspireTemplate getInspireTemplateByCount(int inspireType, int inspireIndex)
        {
            Dictionary<int, WorldBossInspireTemplate> dic = worldBoss.InspireTmpls;
            foreach (WorldBossInspireTemplate info in dic.Values)
            {
                // A linear search for the entry that matches both type and index; returns null if
                // none matches.
                if (info.InspireType == inspireType && info.InspireIndex == inspireIndex)
                {
                    return info;
                }
            }
            return null;
        }

        public WorldBossBuyHitTemplate GetBuyCostTemplate(int id)
        {
            WorldBossBuyHitTemplate result;
            // TryGetValue leaves result null for an unknown id.
            worldBoss.BuyHitTmpls.TryGetValue(id, out result);
            return result;
        }

    }
}
