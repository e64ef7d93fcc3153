/*
 * Keeps the hero-sale selection: builds the list of heroes outside the formation, tracks selected
 * uuids and prices them, and runs the confirm-and-send flow. GetSaleList must be read first,
 * because the star-based helpers iterate the list it last built. Selection changes raise
 * OnRefreshItem and OnRefreshPrice for the UI. SaleHero checks for an empty selection, warns when
 * high-star non-exp heroes are included, and after confirmation sends the selected uuids to the
 * server.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Game.Manager
{
    public class HeroSaleManager
    {
        /// <summary>
        /// Selected hero uuids; the Contains checks in OnSelectSaleHero keep each uuid at most
        /// once.
        /// </summary>
        private List<long> selectHeros = new List<long>();
        /// <summary>
        /// Null until GetSaleList is first read; IsHaveHeroByStar and the star overload of
        /// OnSelectSaleHero iterate it.
        /// </summary>
        private List<HeroData> mSaleHeroList;
        /// <summary>
        /// Raised after each selection change so the UI can recompute TotalPrice; SelectHero raises
        /// only this one.
        /// </summary>
        public Action OnRefreshPrice;
        /// <summary>
        /// Raised only after a whole-star selection change, since several rows can change together
        /// then.
        /// </summary>
        public Action OnRefreshItem;

        #region 单例模式
        private static HeroSaleManager instance = null;
        public static HeroSaleManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new HeroSaleManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// The next Singleton read builds a new instance with an empty selection, a null sale list
        /// and no callbacks attached.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }
        #endregion

        #region 属性
        public List<HeroData> GetSaleList
        {
            get
            {
                // Rebuilt on every read, keeping heroes whose team position is outside 0 to 254,
                // and sorted with SaleCompare.
                mSaleHeroList = new List<HeroData>();
                foreach (HeroData data in PlayerModelLocator.Singleton.heros)
                {
                    if (!HeroManager.Singleton.IsFarmation(data))
                    {
                        mSaleHeroList.Add(data);
                    }
                }
                mSaleHeroList.Sort(SaleCompare);
                return mSaleHeroList;
            }
        }
        #endregion

        public void Clear()
        {
            selectHeros.Clear();
        }

        /// <summary>
        /// Answers for the list from the latest GetSaleList read, not for the current hero
        /// collection.
        /// </summary>
        public bool IsHaveHeroByStar(int star)
        {
            foreach (HeroData data in mSaleHeroList)
            {
                HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(data.templateId);
                if (template.Star == star)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same select state to every hero of that star in the last sale list, then
        /// raises both refresh callbacks once rather than per hero.
        /// </summary>
        public void OnSelectSaleHero(int star,bool isSelect)
        {
            foreach (HeroData data in mSaleHeroList)
            {
                HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(data.templateId);
                if (template.Star == star)
                {
                    OnSelectSaleHero(data.uuid, isSelect);
                }
            }
            if (OnRefreshItem != null)
                OnRefreshItem();
            if (OnRefreshPrice != null)
                OnRefreshPrice();
            
        }

        /// <summary>
        /// Adding an already-selected uuid or removing an unselected one changes nothing, so
        /// repeated calls are idempotent.
        /// </summary>
        private void OnSelectSaleHero(long uuid, bool isSelect)
        {
            if (isSelect && !selectHeros.Contains(uuid))
            {
                selectHeros.Add(uuid);
            }
            else if (!isSelect && selectHeros.Contains(uuid))
            {
                selectHeros.Remove(uuid);
            }
        }

        /// <summary>
        /// Changes one hero and raises only the price callback, leaving item refresh to the caller.
        /// </summary>
        public void SelectHero(long uuid, bool isSelect)
        {
            OnSelectSaleHero(uuid, isSelect);
            if (OnRefreshPrice != null)
                OnRefreshPrice();
        }

        public int TotalSelectCount
        {
            get
            {
                return selectHeros.Count;
            }
        }

        /// <summary>
        /// Recomputed on every read by pricing each selected uuid through GetHeroSilver.
        /// </summary>
        public int TotalPrice
        {
            get
            {
                int silver = 0;
                foreach (long uuid in selectHeros)
                {
                    silver += GetHeroSilver(uuid);
                }
                return silver;
            }
        }

        public bool IsBeSelect(long uuid)
        {
            return selectHeros.Contains(uuid);
        }

        /// <summary>
        /// True when any selected hero is not an exp hero and has star 4 or higher; GetHerosById
        /// must find every selected uuid for this loop to proceed.
        /// </summary>
        public bool IsContainPurple
        {
            get
            {
                foreach (long uuid in selectHeros)
                {
                    HeroData heroData = HeroManager.Singleton.GetHerosById(uuid);
                    HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                    if (!template.ExpHero && template.Star >= 4)
                        return true;
                }
                return false;
            }
        }

        //卖出武将
        public void SaleHero()
        {
            // An empty selection only shows a bubble tip and sends nothing.
            if (selectHeros == null || selectHeros.Count == 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "saleTip1"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            // With high-star heroes selected, confirming proceeds to CommitSale, while cancelling
            // opens the refine window instead.
            if (IsContainPurple)
            {
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.heroWindow, "saleTip2"), callback: (bool isOk) =>
                {
                    if (isOk)
                        CommitSale();
                    else
                        RefineManager.Singleton.OpenRefine();
                }, labelOk: Lang.GetValue(MoudleName.heroWindow, "saleContinue"), labelCancle: Lang.GetValue(MoudleName.heroWindow, "saleBtnRefine"));
            }
            else
            {
                CommitSale();
            }
        }

        private void CommitSale()
        {
            // The confirm text shows TotalSelectCount and TotalPrice as read when the dialog
            // opens; only the OK path sends CG_HERO_SELL with the selected uuid list.
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.heroWindow, "saleTip3", TotalSelectCount, TotalPrice), callback: (bool isOk) =>
            {
                if (isOk)
                    HeroCGMessage.CG_HERO_SELL(selectHeros);
            });
        }

        /// <summary>
        /// Price is the template's InitSellPrice plus the experience spent to reach the current
        /// level plus the current experience; it assumes the uuid is owned and its template exists.
        /// </summary>
        public int GetHeroSilver(long uuid)
        {
            HeroData heroData = HeroManager.Singleton.GetHerosById(uuid);
            HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            int silver = template.InitSellPrice;
            // Adds NeedExp for each level below the current one, indexed by star - 1; a level-1
            // hero adds nothing. Example: sell price 100, star 2, level 3, NeedExp[1] of 50 at
            // level 1 and 80 at level 2, current exp 10: 100 + 50 + 80 + 10 = 240.
            for (int i = 1; i < HeroManager.Singleton.GetHeroProperty(heroData.uuid, Constant.RoleProperties.HERO_LEVEL); i++)
            {
                silver += HeroManager.Singleton.GetHeroLevelUpTemplate(i).NeedExp[template.Star - 1];
            }
            // Partial experience toward the next level is added on top of the full levels.
            silver += HeroManager.Singleton.GetHeroProperty(heroData.uuid, Constant.RoleProperties.HERO_CURRENT_EXP);
            return silver;
        }

        /// <summary>
        /// Sorts ascending by quality, then level, then improve level, then template id, so the
        /// lowest-value heroes lead the sale list; heroes equal on all four keys compare as 0.
        /// </summary>
        public static int SaleCompare(HeroData left, HeroData right)
        {
            HeroTemplate leftTemplate = HeroManager.Singleton.GetHeroTemplate(left.templateId);
            HeroTemplate rightTemplate = HeroManager.Singleton.GetHeroTemplate(right.templateId);

            int leftQuality = leftTemplate.Quality;
            int rightQuality = rightTemplate.Quality;

            if (leftQuality < rightQuality)
            {
                return -1;
            }
            else if (leftQuality > rightQuality)
            {
                return 1;
            }
            else
            {
                int leftLevel = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_LEVEL);
                int rightLevel = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_LEVEL);

                if (leftLevel < rightLevel)
                {
                    return -1;
                }
                else if (leftLevel > rightLevel)
                {
                    return 1;
                }
                else
                {
                    int leftImprove = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_IMPROVE_LEVEL);
                    int rightImprove = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_IMPROVE_LEVEL);

                    if (leftImprove < rightImprove)
                    {
                        return -1;
                    }
                    else if (leftImprove > rightImprove)
                    {
                        return 1;
                    }
                    else
                    {
                        int leftTmpId = left.templateId;
                        int rightTmpId = right.templateId;

                        if (leftTmpId < rightTmpId)
                        {
                            return -1;
                        }
                        else if (leftTmpId > rightTmpId)
                        {
                            return 1;
                        }
                    }
                }
            }

            return 0;
        }
    }
}
