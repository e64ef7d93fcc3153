/*
 * Tracks the treasure fragments the player holds and which treasures can be composed from them for
 * plunder. Init builds a fragment-count map (chipDict) and a sorted treasure list from
 * PlunderModelLocator. It has to run before Remove, GetComposeIndex or GetTreasureIndexById use
 * those fields. AddChip and Remove then adjust the counts in the map, and IsCanCompose reads them.
 * Remove drops a treasure from the list once its fragments run out, unless it is one of the init
 * treasures. The single instance is created lazily, and Reset discards it together with all of
 * that state.
 */
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.item;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Game.Manager
{
    class PlunderManager
    {
        public const string AvoidClockId = "PLUNDER_AVOID_CLOCK";//免战牌时钟

        public List<TreasureItemTemplate> treasureList;
        Dictionary<int, int> chipDict;
        List<int> inits;
        #region 构造.初始化
        public bool IsPlunderResult = false;
        static PlunderManager instance = null;
        public static PlunderManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access; after Reset the next access builds a new instance
                    // whose collections stay null until Init runs.
                    instance = new PlunderManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        public int GetTreasureFragCount(int fragId)
        {
            // Reads the model locator list directly, so counts changed through AddChip or Remove
            // are not reflected here. A fragment that is not held counts as 0.
            List<GameObjectParamData> frags = PlunderModelLocator.Singleton.TreasureDebris;
            var fragObj = frags.FirstOrDefault(s => s.templateId == fragId);
            return fragObj == null ? 0 : fragObj.count;
        }

        public void Init()
        {
            
            List<GameObjectParamData> chips = PlunderModelLocator.Singleton.TreasureDebris;
            List<int> initList = PlunderModelLocator.Singleton.InitDebris;

            // Both collections are rebuilt, so a second Init call discards earlier AddChip and
            // Remove changes.
            chipDict = new Dictionary<int, int>();
            treasureList = new List<TreasureItemTemplate>();
            inits = initList;
            foreach (GameObjectParamData param in chips)
            {
                // A repeated fragment id keeps the count from its first entry.
                if (chipDict.ContainsKey(param.templateId))
                {
                    continue;
                }
                chipDict.Add(param.templateId, param.count);
                TreasureDebrisTemplate chip = ItemManager.Singleton.GetTreasureDebrisTemplate(param.templateId);
                // A fragment with no debris template is still counted in the map but adds no
                // treasure.
                if (chip == null) continue;
                TreasureItemTemplate treasure = ItemManager.Singleton.GetTreasureTemplateById(chip.TargetTreasureId);
                if (!treasureList.Contains(treasure))
                {
                    treasureList.Add(treasure);
                }
            }
            // Init treasures are listed even when the player holds none of their fragments.
            foreach (int initId in inits)
            {
                TreasureItemTemplate treasure = ItemManager.Singleton.GetTreasureTemplateById(initId);
                if (!treasureList.Contains(treasure))
                {
                    treasureList.Add(treasure);
                }
            }
            // Sorted with TreasureCompare, so the indexes returned by GetComposeIndex and
            // GetTreasureIndexById follow this order.
            treasureList.Sort(TreasureCompare);
        }

        /// <summary>
        /// 返回可合成的宝物的下标
        /// </summary>
        public int GetComposeIndex
        {
            get
            {
                // idx advances together with i, so the result is the list index of the first
                // composable treasure. It is -1 when none qualifies or the list is empty.
                int idx = 0;
                for (int i = 0; i < treasureList.Count; i++)
                {
                    TreasureItemTemplate astroasure = treasureList[i];
                    if (IsCanCompose(astroasure))
                        return idx;
                    idx++;
                }
                return -1;
            }
        }

        public int GetTreasureId { get; set; }

        /// <summary>
        /// 合成后宝物id
        /// </summary>
        public int GetMeltId { get; set; }

        public void Remove(TreasureItemTemplate itemTemplate)
        {
            var remove = true;
            // Spends one of each fragment in Debris. For example, with Debris {a, b}, a at 1 and b
            // at 3, a is removed from the map and b drops to 2. That sets remove to false, so the
            // treasure stays listed.
            foreach (int debrisId in itemTemplate.Debris)
            {
                chipDict[debrisId]--;
                if (chipDict[debrisId] <= 0)
                {
                    chipDict.Remove(debrisId);
                }
                else
                {
                    remove = false;
                }
            }
            // Init treasures stay in the list even after their last fragments are spent.
            if (remove && !inits.Contains(itemTemplate.Id)) //初始项不移除
            {
                treasureList.Remove(itemTemplate);
            }
        }

        public void AddChip(int chipId, int count = 1)
        {
            // Before Init there is no map, so the added chips are ignored.
            if (chipDict == null) return;
            if (chipDict.ContainsKey(chipId))
            {
                chipDict[chipId] += count;
            }
            else
            {
                chipDict.Add(chipId, count);
            }
        }

        public int GetChipCount(int chipId)
        {
            // Returns 0 before Init and for ids not in the map. Remove deletes entries at 0, so a
            // stored count is never below 1.
            if (chipDict == null) return 0;
            if (chipDict.ContainsKey(chipId))
            {
                return chipDict[chipId];
            }
            else
            {
                return 0;
            }
        }

        public bool IsCanCompose(TreasureItemTemplate itemTemplate)
        {
            // A treasure is composable when every fragment id in Debris has a nonzero count. A
            // template with no Debris entries counts as composable.
            foreach (int debrisId in itemTemplate.Debris)
            {
                if (GetChipCount(debrisId) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public int PlunderNeedCost
        {
            // Fixed at 2 regardless of template data.
            get { return 2; }
        }
        #endregion

        /// <summary>
        /// Sort order puts ExpTreasure entries first, then higher Star, higher Quality, higher
        /// SubType, and finally lower Id. For example, two non-exp treasures with Star 5 and
        /// Quality 4 but SubTypes 2 and 1 put the SubType 2 treasure first.
        /// </summary>
        public static int TreasureCompare(TreasureItemTemplate leftTemplate, TreasureItemTemplate rightTemplate)
        {
            var isLeftExpTreasure = leftTemplate.ExpTreasure;
            var isRightExpTreasure = rightTemplate.ExpTreasure;
            if (isLeftExpTreasure && !isRightExpTreasure)
            {
                return -1;
            }
            if (!isLeftExpTreasure && isRightExpTreasure)
            {
                return 1;
            }

            //品阶
            int leftStar = leftTemplate.Star;
            int rightStar = rightTemplate.Star;
            //品质
            int leftQuality = leftTemplate.Quality;
            int rightQuality = rightTemplate.Quality;
            //功效
            int leftType = leftTemplate.SubType;
            int rightType = rightTemplate.SubType;
            //id
            int leftId = leftTemplate.Id;
            int rightId = rightTemplate.Id;

            if (leftStar > rightStar)
            {
                return -1;
            }
            else if (leftStar < rightStar)
            {
                return 1;
            }
            else if (leftQuality > rightQuality)
            {
                return -1;
            }
            else if (leftQuality < rightQuality)
            {
                return 1;
            }
            else if (leftType > rightType)
            {
                return -1;
            }
            else if (leftType < rightType)
            {
                return 1;
            }
            else if (leftId < rightId)
            {
                return -1;
            }
            else if (leftId > rightId)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public int  GetTreasureIndexById(int id)
        {
            // Returns the list position of the first treasure with this id. When none matches it
            // returns treasureList.Count, because index keeps counting to the end.
            int index = 0;
            foreach (TreasureItemTemplate tIt in treasureList)
            {
                if (tIt.Id == id)
                {
                    break;
                }
                index++;
            }
            return index;
        }
    }
}
