/*
 * Holds the state of the treasure detail window: the treasure being upgraded, the fodder treasures
 * picked to feed it, and a preview of the experience, level and silver cost that feeding them
 * gives. OpenTreasureDetail clears the selection, records the target and the window it was opened
 * from, and then shows the window. SetSelectHandler and AutoAddTreasure change costList, and each
 * ends in GetTreauresLevelUpExp, which recomputes Exp, Level and Sliver and sends a notification
 * so the view can refresh. CloseDetail clears the state and, when the window came from the
 * strengthen master window, calls that window's OnChange.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Core.Manager;
using System;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// 宝物强化、洗练的管理者
    /// </summary>
    internal class TreasureDetailManager
    {
        //select the subMenu
        public const int attribute = 0;
        public const int level_up = 1;
        public const int refine_up = 2;
        public const int cast_up = 3;


        /// <summary>
        /// Bag indices of the fodder treasures; SetSelectHandler never adds an index twice.
        /// </summary>
        public List<short> costList = new List<short>();

        /// <summary>
        /// Limit on how many indices AutoAddTreasure puts into costList.
        /// </summary>
        public int MaxCostCount = 5;
        /// <summary>
        /// Notification name sent at the end of every GetTreauresLevelUpExp run.
        /// </summary>
        public static string TEST_TREATURE_LEVELUP_RESULT = "TEST_TREATURE_LEVELUP_RESULT";


        private static TreasureDetailManager instance;

        /// <summary>
        /// 当前选中的被强化的宝物数据
        /// </summary>
        public CommonItemData currentTreasureData;

        /// <summary>
        /// 当前选中的被强化的宝物的模板
        /// </summary>
        public TreasureItemTemplate currentItemTemplate;

        public bool isFormation;
        /// <summary>
        /// 缓存上次打开的窗口
        /// </summary>
        private int previousView;
        /// <summary>
        /// Preview values set by GetTreauresLevelUpExp and zeroed by ResetData: experience gained,
        /// silver cost and level reached.
        /// </summary>
        private int mExp;
        private int mSliver;
        private int mLevel;
        public static TreasureDetailManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new TreasureDetailManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// 打开宝物详细界面
        /// </summary>
        public void OpenTreasureDetail(CommonItemData itemData, TreasureItemTemplate treasureItemTemplate, int index = 0, bool isFormation = false)
        {
            // Clears any earlier selection and preview before the new target is stored.
            ResetData();
            this.currentTreasureData = itemData;
            this.currentItemTemplate = treasureItemTemplate;
            this.isFormation = isFormation;
            // Kept so that CloseDetail knows whether to refresh the strengthen master window.
            previousView = WindowManager.CurrentWindow;
            WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASURE_DETAIL, index);
        }

        /// <summary>
        /// 关闭宝物详细界面
        /// </summary>
        public void CloseDetail()
        {
            ResetData();
            WindowManager.HideWindow(Constant.WindowType.WINDOW_TREASURE_DETAIL);
            // OnChange runs only when the detail window was opened from the strengthen master
            // window.
            if (previousView == Assets.Scripts.Game.Constant.WindowType.WINDOW_STRENGTHEN_MASTER)
            {
                WindowStrengthenMaster wsm = WindowManager.GetWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_STRENGTHEN_MASTER) as WindowStrengthenMaster;
                wsm.OnChange();
            }
        }

        public int Exp
        {
            get
            {
                return mExp;
            }
        }

        /// <summary>
        /// Reads currentTreasureData, so it needs OpenTreasureDetail first; the amount comes from
        /// TreasureManager for the current template and level.
        /// </summary>
        public int NeedExp
        {
            get
            {
                int currentLevel = currentTreasureData.level;
                return TreasureManager.Singleton.GetTreasureLevelExp(currentItemTemplate, currentLevel);
            }
        }

        public int Sliver
        {
            get { return mSliver; }
        }

        public int Level
        {
            get { return mLevel; }
        }

        /// <summary>
        /// Adds or removes the index only when that changes the list, then always recomputes the
        /// preview.
        /// </summary>
        public void SetSelectHandler(short index, bool isSelect)
        {
            if (costList.Contains(index) && !isSelect)
            {
                costList.Remove(index);
            }
            else if (!costList.Contains(index) && isSelect)
            {
                costList.Add(index);
            }
            GetTreauresLevelUpExp();
        }

        public bool IsSelectedCost(short index)
        {
            return costList.Contains(index);
        }

        public void ResetData()
        {
            costList.Clear();
            mExp = 0;
            mSliver = 0;
            mLevel = 0;
        }

        /// <summary>
        /// Starts from an empty selection and sorts all treasures with AutoCompare, so lower star,
        /// wash level and level come first. It then takes them in that order up to MaxCostCount,
        /// skipping the target, any treasure whose wearIndex is not 255, and any treasure of star 4
        /// or more unless its ExpTreasure flag is set.
        /// </summary>
        public void AutoAddTreasure()
        {
            ResetData();
            if (costList.Count == MaxCostCount)
            {
                return;
            }
            List<CommonItemData> itemDataList = TreasureManager.Singleton.AllTreasureList;
            itemDataList.Sort(AutoCompare);
            foreach (CommonItemData itemData in itemDataList)
            {
                TreasureItemTemplate itemTemplate = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
                int count = costList.Count;
                if (count >= MaxCostCount)
                {
                    break;
                }
                else
                {
                    if (itemData.index != currentTreasureData.index && itemData.wearIndex == 255)
                    {
                        if (itemTemplate.Star < 4 || itemTemplate.ExpTreasure)
                        {
                            costList.Add(itemData.index);
                        }
                    }
                } 
            }
            GetTreauresLevelUpExp();
        }

        /// <summary>
        /// True when any selected fodder has ExpTreasure unset and Star 4 or more, which are the
        /// same treasures AutoAddTreasure leaves out.
        /// </summary>
        public bool IsContainPurple
        {
            get
            {
                foreach (short costIndex in costList)
                {
                    CommonItemData itemData = ItemManager.Singleton.GetTreasureDataByIndex(costIndex);
                    TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
                    if (!template.ExpTreasure && template.Star >= 4)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Every treasure except the target, limited to those whose wearIndex is 255.
        /// </summary>
        public List<CommonItemData> GetCanBeLevelTreauress()
        {
            List<CommonItemData> canBeLevelTreauress = new List<CommonItemData>();
            foreach (CommonItemData itemData in TreasureManager.Singleton.AllTreasureList)
            {
                if (itemData.index != currentTreasureData.index && itemData.wearIndex == 255)
                {
                    canBeLevelTreauress.Add(itemData);
                }
            }
            return canBeLevelTreauress;
        }

        /// <summary>
        /// 该宝物吞噬后可以换多少经验？
        /// 吞噬后获得的经验=该宝物拥有的自带经验 + 已经花掉的经验*吞噬比例
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        public int GetTreauresBeEatExp(CommonItemData itemData)
        {
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
            TreasureLvLUpCostConf costConf = ItemManager.Singleton.GetTreasureLvLUpCostTemplate(template.Star);
            int exp = 0;
            // UpLvlExps[i] is the cost from level i to i+1, so summing levels 1 to level-1 gives
            // the experience already spent. For example, level 3 with UpLvlExps[1]=100,
            // UpLvlExps[2]=200, curExp 50, ExpParam 80 and InitExp 10 gives (300+50)*80/100 = 280,
            // plus 10, for 290.
            for (int level = 1; level < itemData.level; level++)
            {
                exp += template.UpLvlExps[level];
            }        
            // The multiply runs before the integer divide, so only the final quotient is
            // truncated.
            exp = template.InitExp + (exp + itemData.curExp) * costConf.ExpParam / 100;
            return exp;
        }

        /// <summary>
        /// 强化用的所有物品加起来，给多少经验？
        /// </summary>
        public void GetTreauresLevelUpExp()
        {
            // Each fodder index is matched against AllTreasureList; an index with no match adds
            // nothing.
            int allExp = 0;
            foreach (short costIndex in costList)
            {
                foreach (CommonItemData itemData in TreasureManager.Singleton.AllTreasureList)
                {
                    if (itemData.index == costIndex)
                    {
                        allExp += GetTreauresBeEatExp(itemData);
                        break;
                    }
                }
            }
            int afterLevel = currentTreasureData.level;
            int wholeExp = allExp + currentTreasureData.curExp;
            int allExpCost = 0;
            mExp = allExp;
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(currentTreasureData.templateId);
            TreasureLvLUpCostConf costConf = ItemManager.Singleton.GetTreasureLvLUpCostTemplate(template.Star);
            // Spends the combined experience level by level from the current level toward MaxLvl
            // and stops at the first level it cannot pay for. Any remainder below that cost raises
            // no level.
            for (int i = afterLevel; i < template.MaxLvl; i++)
            {
                int levelExp = template.UpLvlExps[i];
                if (wholeExp >= levelExp)
                {
                    wholeExp -= levelExp;
                    allExpCost += levelExp;
                    afterLevel = i + 1;
                    // On reaching MaxLvl, the gain is capped at the cost of getting there minus
                    // the experience already held. For example, level 2 with curExp 30, level
                    // costs 100 and 150, MaxLvl 4 and 300 fodder experience gives 330, which pays
                    // both costs and ends at level 4, so Exp becomes 250 - 30 = 220.
                    if (i == template.MaxLvl - 1)
                    {
                        mExp = allExpCost - currentTreasureData.curExp;
                    }
                }
                else
                {
                    break;
                }
            }
            mLevel = afterLevel;
            // Silver is the possibly capped gain scaled by NeedMoneyParam percent, truncated by
            // the integer divide.
            mSliver = mExp * costConf.NeedMoneyParam / 100;

            NotificationManager.Instance.Notify(TEST_TREATURE_LEVELUP_RESULT);
        }

        /// <summary>
        /// Sorts in ascending order by star, then washLevel, then level, then template id, then
        /// index, with the first difference deciding.
        /// </summary>
        public static int AutoCompare(CommonItemData left, CommonItemData right)
        {
            TreasureItemTemplate leftTemlate = ItemManager.Singleton.GetTreasureTemplateById(left.templateId);
            TreasureItemTemplate rightTemlate = ItemManager.Singleton.GetTreasureTemplateById(right.templateId);
            int leftStar = leftTemlate.Star;
            int rightStar = rightTemlate.Star;

            int leftQua = left.washLevel;
            int rightQua = right.washLevel;

            int leftLevel = left.level;
            int rightLevel = right.level;

            int leftTempId = left.templateId;
            int rightTempId = right.templateId;

            long leftIndex = left.index;
            long rightIndex = right.index;


            if (leftStar > rightStar)
            {
                return 1;
            }
            else if (leftStar < rightStar)
            {
                return -1;
            }
            else
            {
                if (leftQua < rightQua)
                {
                    return -1;
                }
                else if (leftQua > rightQua)
                {
                    return 1;
                }
                else
                {
                    if (leftLevel > rightLevel)
                    {
                        return 1;
                    }
                    else if (leftLevel < rightLevel)
                    {
                        return -1;
                    }
                    else
                    {
                        if (leftTempId < rightTempId)
                        {
                            return -1;
                        }
                        else if (leftTempId > rightTempId)
                        {
                            return 1;
                        }
                        else
                        {
                            if (leftIndex < rightIndex)
                            {
                                return -1;
                            }
                            else if (leftIndex > rightIndex)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                }
            }
        }
    }
}
