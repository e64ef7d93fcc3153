/*
 * Computes a master level for a set of equipment slots. GetMinLevel finds the lowest level across
 * the slots that belong to a master type. GetMasterTemplateByMinLevel picks the highest template
 * whose NeedLevel that minimum reaches, and GetMasterLevel returns that template's MasterLevel, or
 * 0 when none is reached. Templates from ItemManager are grouped by MasterType and sorted by
 * NeedLevel once, on the first call to either template lookup. GetMasterLevelByEquip and
 * GetMasterLevelByHero first resolve a hero's slot list from the player's per-position equips, and
 * the instance is a lazily created singleton that Reset discards.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
namespace Assets.Scripts.Game.Manager
{
    public class StrengthMasterManager
    {
        /// <summary>
        /// Templates keyed by MasterType, each list in ascending NeedLevel order; null until the
        /// first template lookup runs Init.
        /// </summary>
        private Dictionary<int, List<StrengthMasterTemplate>> masterTemplateDict;
        /// <summary>
        /// MasterType codes: the two equip codes read slots 0 to 3 in GetMinLevel, and the two
        /// treasure codes read slots 4 and 5.
        /// </summary>
        public const int equip_level = 1;
        public const int equip_refine = 2;
        public const int treasure_level = 3;
        public const int treasure_refine = 4; 
        private static StrengthMasterManager m_Instance = null;
        public static StrengthMasterManager Singleton
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new StrengthMasterManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Drops the shared instance, so the next Singleton read builds a new one whose template
        /// cache refills on its first lookup.
        /// </summary>
        public void Reset()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Groups every template by MasterType and then sorts each group by NeedLevel;
        /// GetMasterTemplateByMinLevel's early break depends on that order.
        /// </summary>
        private void Init()
        {
            masterTemplateDict = new Dictionary<int, List<StrengthMasterTemplate>>();
            foreach (StrengthMasterTemplate template in ItemManager.Singleton.GetStrengthMasterTemplates.Values)
            {
                if (masterTemplateDict.ContainsKey(template.MasterType))
                {
                    masterTemplateDict[template.MasterType].Add(template);
                }
                else
                {
                    masterTemplateDict.Add(template.MasterType, new List<StrengthMasterTemplate>() { template });
                }
            }
            foreach (int masterType in masterTemplateDict.Keys)
            {
                masterTemplateDict[masterType].Sort(Sort);
            }
        }

        /// <summary>
        /// minLevel满足的最低进阶值
        /// </summary>
        public StrengthMasterTemplate GetMasterTemplateByMinLevel(int masterType, int minLevel)
        {
            if (masterTemplateDict == null)
            {
                Init();
            }
            if (masterTemplateDict.ContainsKey(masterType))
            {
                // Keeps the last template whose NeedLevel is at most minLevel. For example,
                // NeedLevels 10, 20 and 30 with minLevel 25 return the 20 entry, and minLevel 5
                // returns null.
                StrengthMasterTemplate targetTemplate = null;
                foreach (StrengthMasterTemplate template in masterTemplateDict[masterType])
                {
                    if (minLevel < template.NeedLevel)
                    {
                        break;
                    }
                    targetTemplate = template;
                }
                return targetTemplate;
            }
            return null;
        }
        /// <summary>
        /// Needs an exact MasterLevel match; an unknown type or level gives null.
        /// </summary>
        public StrengthMasterTemplate GetMasterTemplateByMasterLevel(int masterType, int masterLevel)
        {
            if (masterTemplateDict == null)
            {
                Init();
            }
            if (masterTemplateDict.ContainsKey(masterType))
            {
                foreach (StrengthMasterTemplate template in masterTemplateDict[masterType])
                {
                    if (masterLevel == template.MasterLevel)
                    {
                        return template;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the lowest value across the type's slots: level for both level types,
        /// refineLevel for equip refine, and washLevel for treasure refine. A slot whose uuid gives
        /// null item data counts as 0, so a single such slot makes the result 0. equipList must
        /// hold at least 4 entries for equip types and 6 for treasure types.
        /// </summary>
        public int GetMinLevel(int masterType, List<string> equipList)
        {
            int minLevel = 0;
            int level = 0;
            // The equip types scan indices 0 to 3, and every other type scans indices 4 and 5.
            int start = (masterType == equip_level || masterType == equip_refine) ? 0 : 4;
            int end = (masterType == equip_level || masterType == equip_refine) ? 4 : 6;
            bool isFirstTime = true;
            for (int i = start; i < end; i++)
            {
                CommonItemData equipData = ItemManager.Singleton.GetItemDataByuuID(equipList[i]);
                if (equipData != null)
                {
                    switch (masterType)
                    {
                        case equip_level:
                        case treasure_level:
                            level = equipData.level;
                            break;
                        case equip_refine:
                            level = equipData.refineLevel;
                            break;
                        case treasure_refine:
                            level = equipData.washLevel;
                            break;
                    }
                }
                else
                {
                    level = 0;
                }
                // The first slot seeds the minimum, so the starting 0 is never compared against.
                if (isFirstTime)
                {
                    isFirstTime = false;
                    minLevel = level;
                }
                else
                {
                    if (level < minLevel)
                    {
                        minLevel = level;
                    }
                }
            }
            return minLevel;
        }

        /// <summary>
        /// Ascending NeedLevel order, used by Init.
        /// </summary>
        private int Sort(StrengthMasterTemplate left, StrengthMasterTemplate right)
        {
            return left.NeedLevel.CompareTo(right.NeedLevel);
        }

        /// <summary>
        /// Chains GetMinLevel and GetMasterTemplateByMinLevel, giving 0 when the minimum reaches no
        /// template.
        /// </summary>
        public int GetMasterLevel(int masterType, List<string> equipList)
        {
            int masterLevel = 0;
            int minLevel = Singleton.GetMinLevel(masterType, equipList);
            StrengthMasterTemplate template = Singleton.GetMasterTemplateByMinLevel(masterType, minLevel);
            if (template != null)
            {
                masterLevel = template.MasterLevel;
            }
            return masterLevel;
        }

        /// <summary>
        /// Finds the hero wearing the item through EquipManager and passes that hero to
        /// GetMasterLevelByHero.
        /// </summary>
        public int GetMasterLevelByEquip(int masterType, CommonItemData itemData)
        {
            int level = 0;
            HeroData heroData = EquipManager.Singleton.GetHeroWearEquip(itemData);
            level = GetMasterLevelByHero(masterType, heroData);
            return level;
        }

        /// <summary>
        /// Only a hero who is in the formation and is not a partner gets a level. That hero's team
        /// position indexes the player's per-position equip lists. Any other hero gives 0.
        /// </summary>
        public int GetMasterLevelByHero(int masterType, HeroData heroData)
        {
            int level = 0;
            if (HeroManager.Singleton.IsFarmation(heroData) && !HeroManager.Singleton.IsPartner(heroData))
            {
                int farmationPosition = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_TEAM_POSITION);
                List<string> equipList = PlayerModelLocator.Singleton.equips[farmationPosition].equipUuid;
                level = GetMasterLevel(masterType, equipList);
            }
            return level;
        }

        /// <summary>
        /// Picks the localized title for the type and formats currentLevel into it. An unknown type
        /// leaves the format string empty, so the result is an empty string.
        /// </summary>
        public string GetChangeTip(int masterType, int currentLevel)
        {
            string tip = string.Empty;
            switch (masterType)
            {
                case equip_level:
                    tip = Lang.GetValue(MoudleName.strengthenMaster, "childTitle1");
                    break;
                case equip_refine:
                    tip = Lang.GetValue(MoudleName.strengthenMaster, "childTitle2");
                    break;
                case treasure_level:
                    tip = Lang.GetValue(MoudleName.strengthenMaster, "childTitle3");
                    break;
                case treasure_refine:
                    tip = Lang.GetValue(MoudleName.strengthenMaster, "childTitle4");
                    break;
            }
            return string.Format(tip, currentLevel);
        }
    }
}
