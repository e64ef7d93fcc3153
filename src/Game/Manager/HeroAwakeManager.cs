/*
 * Answers hero awakening queries from the Awake template set. Each awake stage template points
 * through AwakeBaseId at a base template that gives its star and level. A lazily built index
 * groups awake ids by hero template id. Most stage queries sort that group by star and then level
 * with StarSort and walk it to find the next stage, preview stages or the percent-HP talent tiers.
 * Compose checks compare the required material counts against ItemManager's awake item counts, and
 * one-key compose expands those materials through sub-recipes. Per-hero extra stats and equips are
 * read from the hero's extraInfo JSON.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.awake;

namespace Assets.Scripts.Game.Manager
{
    internal class HeroAwakeManager
    {
        /// <summary>
        /// Maps hero template id to that hero's awake ids. It is built once on first use and is
        /// never rebuilt until Reset replaces the whole instance.
        /// </summary>
        private Dictionary<int, List<int>> _awakeTemplateDict;
        public HeroAwakeManager()
        {
        }

        static HeroAwakeManager instance = null;
        public static HeroAwakeManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new HeroAwakeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Fetched from TemplateManager on every access.
        /// </summary>
        public Awake awake
        {
            get
            {
                return TemplateManager.GetTemplate<Awake>();
            }
        }
        public void Reset() { instance = null; }


        /// <summary>
        /// Each list first holds ids in HeroAwakeTmpls key enumeration order. Callers that sort a
        /// list sort this cached list in place, so later readers see it in (star, level) order.
        /// </summary>
        private Dictionary<int, List<int>> AwakeTemplateDict
        {
            get
            {
                if (_awakeTemplateDict == null)
                {
                    _awakeTemplateDict = new Dictionary<int, List<int>>();
                    foreach (var id in awake.HeroAwakeTmpls.Keys)
                    {
                        HeroAwakeTemplate template = awake.HeroAwakeTmpls[id];
                        int heroTempId = template.HeroTempId;
                        if (!_awakeTemplateDict.ContainsKey(heroTempId))
                        {
                            _awakeTemplateDict[heroTempId] = new List<int>();
                        }
                        _awakeTemplateDict[heroTempId].Add(id);
                    }
                }
                return _awakeTemplateDict;
            }
        }

        /// <summary>
        /// Returns null for an unknown awake id. Callers below read fields of the result without a
        /// null check, so they need a valid id.
        /// </summary>
        public HeroAwakeTemplate GetHeroAwakeTemplate(int awakeId)
        {
            if (awake.HeroAwakeTmpls.ContainsKey(awakeId))
            {
                return awake.HeroAwakeTmpls[awakeId];
            }

            return null;
        }

        /// <summary>
        /// Keyed by base id; returns null on a miss.
        /// </summary>
        public HeroAwakeBaseTemplate GetHeroAwakeBaseTemplate(int starId)
        {
            if (awake.HeroAwakeBaseTmpls.ContainsKey(starId))
            {
                return awake.HeroAwakeBaseTmpls[starId];
            }

            return null;
        }

        /// <summary>
        /// 下一级别有属性的觉醒模板, 当前调至10星时获取不到
        /// </summary>
        /// <param name="awakeId"></param>
        /// <returns></returns>
        public HeroAwakeTemplate GetNextAttrAdd(int awakeId, out int state)
        {
            // Walks the hero's stages in (star, level) order and returns the first stage after the
            // current one that adds stats. A stage with any flat extra stat gives state 1, and one
            // with only percent HP gives state 2. Flat stats are checked first, so a stage with
            // both gives 1. If no stage qualifies, it returns null with state 0.
            HeroAwakeTemplate curTemplate = GetHeroAwakeTemplate(awakeId);
            //当前星级
            HeroAwakeBaseTemplate curBaseTemplate = GetHeroAwakeBaseTemplate(curTemplate.AwakeBaseId);
            int curStar = curBaseTemplate.AwakeStar;
            int curLevel = curBaseTemplate.AwakeLevel;
            //循环查找
            List<int> templateIds = AwakeTemplateDict[curTemplate.HeroTempId];
            state = 0;
            templateIds.Sort(this.StarSort);
            foreach (var id in templateIds)
            {
                HeroAwakeTemplate nextTemplate = GetHeroAwakeTemplate(id);
                HeroAwakeBaseTemplate nextBaseTemplate = GetHeroAwakeBaseTemplate(nextTemplate.AwakeBaseId);
                // A stage counts as later on a higher star, or on the same star with a higher
                // level. For example, from star 2 level 9, star 3 level 0 qualifies but star 2
                // level 5 does not.
                if (nextBaseTemplate.AwakeStar > curStar ||
                    (nextBaseTemplate.AwakeStar == curStar && nextBaseTemplate.AwakeLevel > curLevel))
                {
                    if (nextTemplate.AddExtraHpProps > 0 || nextTemplate.AddExtraAtkProps > 0 ||
                        nextTemplate.AddExtraPhyDefProps > 0 || nextTemplate.AddExtraMagDefProps > 0)
                    {
                        state = 1;
                        return nextTemplate;
                    }
                    if (nextTemplate.AddPercentHpProps > 0)
                    {
                        state = 2;
                        return nextTemplate;
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// 获取当前觉醒的下一级别的觉醒模板
        /// </summary>
        /// <returns></returns>
        public HeroAwakeTemplate GetNextAwakeTemplate(int awakeId)
        {
            // Levels run from 0 to 9 within a star, and level 9 rolls over to level 0 of the next
            // star. For example, star 2 level 4 leads to star 2 level 5, and star 2 level 9 leads
            // to star 3 level 0.
            HeroAwakeTemplate curTemplate = GetHeroAwakeTemplate(awakeId);
            //当前星级
            HeroAwakeBaseTemplate curBaseTemplate = GetHeroAwakeBaseTemplate(curTemplate.AwakeBaseId);
            int curStar = curBaseTemplate.AwakeStar;
            int curLevel = curBaseTemplate.AwakeLevel;

            //下一星级	
            if (curLevel < 9)
            {
                curLevel++;
            }
            else
            {
                curLevel = 0;
                curStar++;
            }

            //循环查找
            List<int> templateIds = AwakeTemplateDict[curTemplate.HeroTempId]; //所有觉醒id
            // Needs an exact star and level match, so list order does not matter here. Returns
            // null when the hero has no such stage, as at its final stage.
            foreach (var id in templateIds)
            {
                HeroAwakeTemplate tmpTemplate = GetHeroAwakeTemplate(id);
                HeroAwakeBaseTemplate tmpBaseTemplate = GetHeroAwakeBaseTemplate(tmpTemplate.AwakeBaseId);
                if (tmpBaseTemplate.AwakeStar == curStar &&
                    tmpBaseTemplate.AwakeLevel == curLevel)
                {
                    return tmpTemplate;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取当前觉醒时预览模板，取最近5级的预览
        /// </summary>
        /// <param name="awakeId"></param>
        /// <returns></returns>
        public List<int> GetAwakePreviewList(int awakeId)
        {
            // Collects up to 5 stage ids in (star, level) order, starting from the stage right
            // after the current one. For example, from star 1 level 8 the next stage is (1,9), and
            // the result is the ids for (1,9), (2,0), (2,1), (2,2) and (2,3) if those stages
            // exist.
            HeroAwakeTemplate curTemplate = GetHeroAwakeTemplate(awakeId);
            HeroAwakeBaseTemplate curBaseTemplate = GetHeroAwakeBaseTemplate(curTemplate.AwakeBaseId);

            List<int> templateIds = AwakeTemplateDict[curTemplate.HeroTempId];
            int nextStar = curBaseTemplate.AwakeStar;
            int nextLevel = curBaseTemplate.AwakeLevel;
            if (nextLevel < 9)
            {
                nextLevel++;
            }
            else
            {
                nextLevel = 0;
                nextStar++;
            }
            List<int> returnList = new List<int>();
            templateIds.Sort(this.StarSort);
            int count = 0;
            foreach (var id in templateIds)
            {
                HeroAwakeTemplate tmpTemplate = GetHeroAwakeTemplate(id);
                HeroAwakeBaseTemplate tmpBaseTemplate = GetHeroAwakeBaseTemplate(tmpTemplate.AwakeBaseId);
                // Stages at star 5 or above never appear in the preview. The list is empty when
                // the next stage is already at star 5.
                if (tmpBaseTemplate.AwakeStar >= 5)
                {
                    continue;
                }
                if (tmpBaseTemplate.AwakeStar > nextStar)
                {
                    returnList.Add(id);
                    count++;
                }
                else if (tmpBaseTemplate.AwakeStar == nextStar && tmpBaseTemplate.AwakeLevel >= nextLevel)
                {
                    returnList.Add(id);
                    count++;
                }
                if (count == 5)
                {
                    break;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Orders awake ids by ascending star, then ascending level, and looks up both templates on
        /// every comparison. Each id must have an awake template and a base template.
        /// </summary>
        private int StarSort(int left, int right)
        {
            HeroAwakeTemplate leftTmpTemplate = GetHeroAwakeTemplate(left);
            HeroAwakeBaseTemplate leftBaseTemplate = GetHeroAwakeBaseTemplate(leftTmpTemplate.AwakeBaseId);

            HeroAwakeTemplate rightTmpTemplate = GetHeroAwakeTemplate(right);
            HeroAwakeBaseTemplate rightBaseTemplate = GetHeroAwakeBaseTemplate(rightTmpTemplate.AwakeBaseId);

            int leftStar = leftBaseTemplate.AwakeStar;
            int rightStar = rightBaseTemplate.AwakeStar;
            if (leftStar < rightStar)
            {
                return -1;
            }
            else if (leftStar > rightStar)
            {
                return 1;
            }

            int leftLevel = leftBaseTemplate.AwakeLevel;
            int rightLevel = rightBaseTemplate.AwakeLevel;
            if (leftLevel < rightLevel)
            {
                return -1;
            }
            else if (leftLevel > rightLevel)
            {
                return 1;
            }

            return 0;
        }

        public AwakeCostTemplate GetAwakeCostTemplate(int itemQuality)
        {
            // Keyed by item quality; returns null when the quality has no row.
            if (awake.AwakeCostTempls.ContainsKey(itemQuality))
            {
                return awake.AwakeCostTempls[itemQuality];
            }

            return null;
        }

        /// <summary>
        /// 获取合成消耗模板，如果没有任何消耗（天平），则清掉这些天平
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public AwakeComposeTemplate GetAwakeComposeTemplate(int itemId)
        {
            // Removes cost entries with a zero ItemId or ItemCount from the stored template's
            // CostList itself. The trimming lasts, so later calls and other holders of the
            // template see the shortened list. The shared template object is returned.
            if (awake.AwakeComposeTmpls.ContainsKey(itemId))
            {
                AwakeComposeTemplate template = awake.AwakeComposeTmpls[itemId];
                for (int i = template.CostList.Count - 1; i >= 0; i--)
                {
                    if (template.CostList[i].ItemId == 0 || template.CostList[i].ItemCount == 0)
                    {
                        template.CostList.RemoveAt(i);
                    }
                }

                return template;
            }
            return null;
        }

        /// <summary>
        /// 是否可以普通合成
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool IsCanCompose(int itemId)
        {
            // True only when the player holds enough of every direct cost item. A recipe with an
            // empty CostList returns true, and an item with no recipe returns false.
            AwakeComposeTemplate composeTmp = GetAwakeComposeTemplate(itemId);
            if (composeTmp == null)
            {
                return false;
            }

            foreach (var costItem in composeTmp.CostList)
            {
                int curCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(costItem.ItemId);
                if (curCount < costItem.ItemCount)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否可以一键合成
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool IsCanOneKeyCompose(int itemId)
        {
            // Flattens the recipe through GetComposeItems into total counts per item, then
            // requires the player to hold every total. Amounts of the same item needed by several
            // branches are summed before the check.
            AwakeComposeTemplate composeTmp = GetAwakeComposeTemplate(itemId);
            if (composeTmp == null)
            {
                return false;
            }
            Dictionary<int, int> needCostDict = new Dictionary<int, int>();
            GetComposeItems(itemId, needCostDict);
            foreach (var key in needCostDict.Keys)
            {
                int curCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(key);
                if (curCount < needCostDict[key])
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 抛弃不足的觉醒道具
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        private void GetComposeItems(int itemId, Dictionary<int, int> needCostDict)
        {
            // Expects itemId to have a recipe. IsCanOneKeyCompose checks this first, and the
            // recursion below only follows items whose recipe was found.
            AwakeComposeTemplate composeTmp = GetAwakeComposeTemplate(itemId);
            foreach (var costItem in composeTmp.CostList)
            {
                // The owned count is read fresh on each call and is not reduced by amounts already
                // counted elsewhere in the walk.
                int curCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(costItem.ItemId);
                AwakeComposeTemplate tmp = GetAwakeComposeTemplate(costItem.ItemId);
                // When a cost item is short and has its own recipe, its ingredients are counted
                // once for each missing unit instead of the item. Otherwise the shortfall stands
                // and the item's own count is recorded.
                if (curCount < costItem.ItemCount && tmp != null)
                {
                    // For example, if 3 of an item are needed, 1 is owned and the item has a
                    // recipe, the loop runs twice and adds its ingredients twice. The 1 owned unit
                    // is not recorded as a requirement.
                    for (int n = curCount; n < costItem.ItemCount; n++)
                    {
                        GetComposeItems(costItem.ItemId, needCostDict);
                    }
                    continue;
                }
                if (!needCostDict.ContainsKey(costItem.ItemId))
                {
                    needCostDict.Add(costItem.ItemId, 0); ;
                }
                // Totals add across branches. For example, an item needed 2 directly and 2 through
                // a sub-recipe ends at 4.
                needCostDict[costItem.ItemId] += costItem.ItemCount;
            }
        }
        /// <summary>
        /// 获取英雄觉醒的天赋列表
        /// </summary>
        /// <param name="awakeId"></param>
        /// <returns></returns>
        public List<int> GetHeroWakeTalents(int awakeId, out int activeIndex)
        {
            // Returns the percent-HP value of every stage that has one, in (star, level) order.
            // activeIndex counts the entries before the next stage, that is at or below the
            // current stage, starting from -1, so it indexes the last talent reached. It stays -1
            // when none has been reached.
            List<int> returnList = new List<int>();
            HeroAwakeTemplate curTemplate = GetHeroAwakeTemplate(awakeId);
            HeroAwakeBaseTemplate curBaseTemplate = GetHeroAwakeBaseTemplate(curTemplate.AwakeBaseId);

            int nextStar = curBaseTemplate.AwakeStar;
            int nextLevel = curBaseTemplate.AwakeLevel;
            if (nextLevel < 9)
            {
                nextLevel++;
            }
            else
            {
                nextLevel = 0;
                nextStar++;
            }

            List<int> templateIds = AwakeTemplateDict[curTemplate.HeroTempId];
            templateIds.Sort(this.StarSort);

            activeIndex = -1;
            foreach (var id in templateIds)
            {
                HeroAwakeTemplate tmpTemplate = GetHeroAwakeTemplate(id);
                HeroAwakeBaseTemplate tmpBaseTemplate = GetHeroAwakeBaseTemplate(tmpTemplate.AwakeBaseId);
                if (tmpTemplate.AddPercentHpProps <= 0)
                {
                    continue;
                }

                returnList.Add(tmpTemplate.AddPercentHpProps);
                //比较星级大小
                if (tmpBaseTemplate.AwakeStar < nextStar)
                {
                    activeIndex++;
                }
                else if (tmpBaseTemplate.AwakeStar == nextStar && tmpBaseTemplate.AwakeLevel < nextLevel)
                {
                    activeIndex++;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns a value only when the current stage itself carries a percent-HP talent, with
        /// currentIndex set to that talent's position among the talent stages. For example, with
        /// talents at (1,5) and (2,5), the current stage (2,5) gives index 1, while (2,6) gives 0
        /// and index -1.
        /// </summary>
        public int GetHeroWakeTalent(int awakeId, out int currentIndex)
        {
            HeroAwakeTemplate curTemplate = GetHeroAwakeTemplate(awakeId);
            HeroAwakeBaseTemplate curBaseTemplate = GetHeroAwakeBaseTemplate(curTemplate.AwakeBaseId);

            int curStar = curBaseTemplate.AwakeStar;
            int curLevel = curBaseTemplate.AwakeLevel;

            List<int> templateIds = AwakeTemplateDict[curTemplate.HeroTempId];
            templateIds.Sort(this.StarSort);

            currentIndex = -1;
            foreach (var id in templateIds)
            {
                HeroAwakeTemplate tmpTemplate = GetHeroAwakeTemplate(id);
                HeroAwakeBaseTemplate tmpBaseTemplate = GetHeroAwakeBaseTemplate(tmpTemplate.AwakeBaseId);
                if (tmpTemplate.AddPercentHpProps <= 0)
                {
                    continue;
                }
                if (tmpBaseTemplate.AwakeStar < curStar ||
                    (tmpBaseTemplate.AwakeStar == curStar && tmpBaseTemplate.AwakeLevel <= curLevel))
                {
                    currentIndex++;
                    if (tmpBaseTemplate.AwakeStar == curStar && tmpBaseTemplate.AwakeLevel == curLevel)
                    {
                        return tmpTemplate.AddPercentHpProps;
                    }
                }
            }

            // Resets the index, because talents below the current stage may have advanced it
            // without any talent matching the current stage exactly.
            currentIndex = -1;
            //默认前几阶没有，后期没有的话默认返回0
            return 0;
        }

        public List<int> GetHeroWakeAttrs(long heroUuid)
        {
            // Reads keys "1" to "4" of the hero's extraInfo JSON as hp, atk, phyDef and magDef,
            // and converts each with Convert.ToInt32, using 0 for a missing key. Empty extraInfo
            // gives an empty list, not four zeros. The hero must exist.
            List<int> attrList = new List<int>();
            HeroData heroData = HeroManager.Singleton.GetHerosById(heroUuid);
            if (!string.IsNullOrEmpty(heroData.extraInfo))
            {
                Dictionary<string, object> hashtable = Json.Deserialize(heroData.extraInfo) as Dictionary<string, object>;
                int addExtraHp = hashtable.ContainsKey("1") ? Convert.ToInt32(hashtable["1"]) : 0;
                int addExtraAtk = hashtable.ContainsKey("2") ? Convert.ToInt32(hashtable["2"]) : 0;
                int addExtraPhyDef = hashtable.ContainsKey("3") ? Convert.ToInt32(hashtable["3"]) : 0;
                int addExtraMagDef = hashtable.ContainsKey("4") ? Convert.ToInt32(hashtable["4"]) : 0;

                attrList.Add(addExtraHp);
                attrList.Add(addExtraAtk);
                attrList.Add(addExtraPhyDef);
                attrList.Add(addExtraMagDef);
            }
            return attrList;
        }

        public List<int> GetHeroWakeEquips(long heroUuid)
        {
            // Reads key "5" of the hero's extraInfo JSON as a list and parses each element's
            // string form as an int. A missing key or empty extraInfo gives an empty list.
            List<int> equipList = new List<int>();
            HeroData heroData = HeroManager.Singleton.GetHerosById(heroUuid);
            if (!string.IsNullOrEmpty(heroData.extraInfo))
            {
                Dictionary<string, object> hashtable = Json.Deserialize(heroData.extraInfo) as Dictionary<string, object>;
                List<object> list = hashtable.ContainsKey("5") ? hashtable["5"] as List<object> : new List<object>();
                foreach (var item in list)
                {
                    equipList.Add(int.Parse(item.ToString()));
                }
            }
            return equipList;
        }
    }
}
