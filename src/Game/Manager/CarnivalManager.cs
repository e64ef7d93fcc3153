/*
 * Serves the seven-day carnival data held in CarnivalModelLocator. It finds a big group by id,
 * fetches the per-day dictionary, maps each SevenType to a localized title, and sends a condition
 * type to a window and page through JumpUIManager. IsOpenSevenDay combines GetBigGroupInfoData
 * with the server clock, and Sort orders CarnivalInfo entries by status rank and then by id.
 * Singleton creates the instance lazily. Reset only clears the static reference, so the next
 * Singleton access builds a fresh object with default field values.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Data;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Game.Manager
{
    public class CarnivalManager
    {
        /// <summary>
        /// Status codes compared against CarnivalInfo.carnivalStatus. Their display order is set
        /// separately in GetSortValue, where STATE_RECIVE (1) ranks ahead of STATE_RUNING (0).
        /// </summary>
        public const int STATE_RUNING = 0;
        public const int STATE_RECIVE = 1; 
        public const int STATE_FINISH = 2;
        public const int STATE_NOFINISH = 3;
        public bool ClickReceiveBtn = false;
        
        /// <summary>
        /// Values run 0 to 15 implicitly from daily. GetSevenActivityName maps each member by name
        /// to key sevenType followed by its value plus one, e.g. arena (3) to sevenType4.
        /// </summary>
        public enum SevenType
        {
            daily = 0,
            mainMission,
            equipUpgrade,
            arena,
            plunder,
            uniqueRest,
            equipRefine,
            heroFate,
            panJun,
            storyMission,
            shenjiangShop,
            uniqueStar,
            famousHero,
            fightingForce,
            level,
            halfPrice,
        }
        public enum CarnivalType  
        {
            /// <summary>
            /// Compared with CarnivalBigGroupInfoData.id in GetBigGroupInfoData, so this value must
            /// equal the id that the group data carries.
            /// </summary>
            SevenDay = 1,
        }
        public SevenType CurrentSevenType;

        #region singleton
        private static CarnivalManager instance = null;
        /// <summary>
        /// Created on first access, with no locking around the null check.
        /// </summary>
        public static CarnivalManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new CarnivalManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// Drops only the static reference. An object a caller already holds keeps its
        /// ClickReceiveBtn and CurrentSevenType values, while the next Singleton call gets a new
        /// object.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }
        #endregion
       
        /// <summary>
        /// Linear scan that returns the first group whose id equals the enum value, or null when
        /// none matches. IsOpenSevenDay relies on that null to report the activity as closed.
        /// </summary>
        public CarnivalBigGroupInfoData GetBigGroupInfoData(CarnivalType carnivalType)
        {
            foreach (CarnivalBigGroupInfoData info in CarnivalModelLocator.Instance.bigGroups)
            {
                if (info.id == (int)carnivalType)
                {
                    return info;
                }
            }
            return null;
        }

        //获取consumetype列表
        public Dictionary<int, List<CarnivalInfo>> GetDayInfoDict(int day)
        {
            // Returns null rather than an empty dictionary for a day with no entry, so callers
            // must check before iterating.
            if (CarnivalModelLocator.Instance.sevenDict.ContainsKey(day))
            {
                return CarnivalModelLocator.Instance.sevenDict[day];
            }
            return null;
        }
        //获得七日活动标题名
        public string GetSevenActivityName(SevenType sevenType)
        {
            switch (sevenType)
            {
                case SevenType.daily:
                    return Lang.GetValue(MoudleName.activity, "sevenType1");
                case SevenType.mainMission:
                    return Lang.GetValue(MoudleName.activity, "sevenType2");
                case SevenType.equipUpgrade:
                    return Lang.GetValue(MoudleName.activity, "sevenType3");
                case SevenType.arena:
                    return Lang.GetValue(MoudleName.activity, "sevenType4");
                case SevenType.plunder:
                    return Lang.GetValue(MoudleName.activity, "sevenType5");
                case SevenType.uniqueRest:
                    return Lang.GetValue(MoudleName.activity, "sevenType6");
                case SevenType.equipRefine:
                    return Lang.GetValue(MoudleName.activity, "sevenType7");
                case SevenType.heroFate:
                    return Lang.GetValue(MoudleName.activity, "sevenType8");
                case SevenType.panJun:
                    return Lang.GetValue(MoudleName.activity, "sevenType9");
                case SevenType.storyMission:
                    return Lang.GetValue(MoudleName.activity, "sevenType10");
                case SevenType.shenjiangShop:
                    return Lang.GetValue(MoudleName.activity, "sevenType11");
                case SevenType.uniqueStar:
                    return Lang.GetValue(MoudleName.activity, "sevenType12");
                case SevenType.famousHero:
                    return Lang.GetValue(MoudleName.activity, "sevenType13");
                case SevenType.fightingForce:
                    return Lang.GetValue(MoudleName.activity, "sevenType14");
                case SevenType.level:
                    return Lang.GetValue(MoudleName.activity, "sevenType15");
                case SevenType.halfPrice:
                    return Lang.GetValue(MoudleName.activity, "sevenType16");
                // Reached only by a value cast from an int outside 0 to 15, which gets an empty
                // title instead of a lookup.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 跳转界面
        /// </summary>
        /// <param name="destType">条件类型</param>
        /// <param name="param">条件参数</param>
        public void JumpUI(int destType, int param)
        {
            // The defaults of menu 0 and page -1 are what JumpUIManager receives for
            // ContinuousLogin and for any condition type not listed below.
            int menuId = 0;
            int page = -1;
            switch ((ConditionType)destType)
            {
                case ConditionType.PlayerLevel://角色达到x级
                case ConditionType.RaidFinish://扫荡次数达到x次
                case ConditionType.ChapterFinish://通过第x章
                    menuId = WindowType.WINDOW_MAINRAID;
                    page = 37;
                    break;
                case ConditionType.ArenaRank://竞技场排名已达x名
                    menuId = WindowType.WINDOW_ARENA;
                    page = 1;
                    break;
                case ConditionType.BuyItemCount://购买道具x次
                    menuId = WindowType.WINDOW_SHOP;
                    page = 15;
                    break;
                case ConditionType.EquipRefineLevel://任意装备洗练等级达到x级
                    // The equipment and hero cases set only the window, so page stays at -1.
                    menuId = WindowType.WINDOW_EQUIPMENT;
                    break;
                case ConditionType.ComposeTreasure://合成X个紫色宝物
                    menuId = WindowType.WINDOW_PLUNDER;
                    page = 2;
                    break;
                case ConditionType.HeroFateLevel://任意武将缘分达到x级
                    menuId = WindowType.WINDOW_HERO;
                    break;
                case ConditionType.SpecialShopBuyCount:
                case ConditionType.SpecialShopRefreshCount:
                    menuId = WindowType.WINDOW_SPECIAL_SHOP;
                    page = 17;
                    break;
                case ConditionType.PanjunDamage://叛军伤害达到X
                case ConditionType.PanjunDayExploit://叛军日贡献达到X
                    menuId = WindowType.WINDOW_PANJUN;
                    page = 5;
                    break;
                case ConditionType.TeamAllEquipStar:
                case ConditionType.TeamAllEquipLevel:
                case ConditionType.TeamAllEquipRefine:
                case ConditionType.TeamAllHeroFate:
                    // Page numbers are passed to Jump as written. Several conditions share a
                    // target: the four TeamAll cases, TeamAllTreasureRefine and PlayerPower all go
                    // to the formation window with page 39.
                    menuId = WindowType.WINDOW_FORMATION;
                    page = 39;
                    break;
                case ConditionType.UniqueRank://阵营战积分达到X
                case ConditionType.UniqueRestCount://阵营福利达到X
                case ConditionType.UniqueStar://阵营主城升级
                    menuId = WindowType.WINDOW_UNIQUE;
                    page = 3;
                    break;
                case ConditionType.TeamAllTreasureRefine://全队洗练
                    menuId = WindowType.WINDOW_FORMATION;
                    page = 39;
                    break;
                case ConditionType.PlayerPower://角色战力达到x
                    menuId = WindowType.WINDOW_FORMATION;
                    page = 39;
                    break;


                // Breaks with the defaults, so Jump is still called, with menu 0 and page -1.
                case ConditionType.ContinuousLogin://连续登录x天
                    break;
                case ConditionType.PlunderCount://掠夺次数达到X
                    menuId = WindowType.WINDOW_PLUNDER;
                    page = 2;
                    break;

                case ConditionType.BuyFundReached:
                case ConditionType.BuyFundAndLevlReached:
                    menuId = WindowType.WINDOW_ACTIVITYS;
                    break;

                case ConditionType.OnceCharge://首次充值X
                case ConditionType.TotalCharge://累计充值X
                case ConditionType.OnceChargeCycle://单笔充值X
                case ConditionType.TotalCharge2://累计充值X
                    menuId = WindowType.WINDOW_ACTIVITYS;
                    break;

                case ConditionType.GetHeroByStar://获得X个X星以上的英雄
                    menuId = WindowType.WINDOW_PUB;
                    break;
            }

            // param is forwarded unchanged whichever case matched.
            JumpUIManager.Singleton.Jump(page, menuId, param);
        }//end JumpUI

        public bool IsOpenSevenDay
        {
            get
            {
                CarnivalBigGroupInfoData bigInfo = GetBigGroupInfoData(CarnivalManager.CarnivalType.SevenDay);
                if (bigInfo != null)
                {
                    // The activity is open only while endTime is strictly after the server clock.
                    // With endTime 1000 and now 999 the remainder is 1 and the result is true; at
                    // now 1000 it is 0 and the result is false.
                    long leftTime = bigInfo.endTime - TimeUtils.GetServerTimeStampNow;
                    if (leftTime > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Static and built lazily on the first GetSortValue call, so it outlives Reset and is
        /// shared by every instance.
        /// </summary>
        private static Dictionary<int, int> SortDict;
        private static int GetSortValue(int key)
        {
            if (SortDict == null)
            {
                SortDict = new Dictionary<int, int>();
                SortDict.Add(STATE_RECIVE, 1);
                SortDict.Add(STATE_RUNING, 2);
                SortDict.Add(STATE_FINISH, 3);
                SortDict.Add(STATE_NOFINISH, 4);
            }
            if (SortDict.ContainsKey(key))
            {
                return SortDict[key];
            }
            // Any status outside the four constants ranks 8, after STATE_NOFINISH's 4, so unknown
            // states sort last.
            return 8;
        }

        /// <summary>
        /// Comparison usable with List&lt;CarnivalInfo&gt;.Sort: lower rank first, then lower
        /// carnivalId. A receivable entry with id 9 (rank 1) sorts before a running one with id 2
        /// (rank 2). Two running entries with ids 2 and 5 put 2 first, and equal rank and id return
        /// 0.
        /// </summary>
        public static int Sort(CarnivalInfo left, CarnivalInfo right)
        {
            int leftRank = GetSortValue(left.carnivalStatus);
            int rightRank = GetSortValue(right.carnivalStatus);
            if (leftRank > rightRank)
            {
                return 1;
            }
            if (leftRank < rightRank)
            {
                return -1;
            }
            else
            {
                int leftId = left.carnivalId;
                int rightId = right.carnivalId;
                if (leftId < rightId)
                {
                    return -1;
                }
                if (leftId > rightId)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
