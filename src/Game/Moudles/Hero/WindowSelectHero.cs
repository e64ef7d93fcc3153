/*
 * Lists the heroes that can be placed into one team slot, ordered so that those activating a combo
 * skill or more bonds come first. The static PositionIndex names the slot being filled. OnShow
 * filters the player's heroes against the current team, sorts them with SelectCompare and hands
 * them to the list, whose UISelHeroItem rows call CheckFatter again for their labels. CheckFatter
 * works out which bonds and combo skills would be active if the given hero took that slot. The
 * window's Data records who opened it, and OnHide sets the current window id from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Hero
{
    internal class WindowSelectHero : UIWindow
    {
        /// <summary>
        /// Who opened the window (the window's Data): a formation slot, or the hero detail's change
        /// button (1), which returns to the view open before the detail on hide.
        /// </summary>
        public enum ShowState
        {
            PositionChange = 0,
            Dynasty = 1,
        }

        UIList heroList;
        /// <summary>
        /// Shared by OnShow, CheckFatter and the row items, so it has to hold the target slot
        /// before the window is shown; OnShow uses it as an index into teamHeroUuids.
        /// </summary>
        public static byte PositionIndex = 0;
        /// <summary>
        /// Taken from Data on each show; when Data is null it keeps the value from the previous
        /// show.
        /// </summary>
        int openType = 0;
        int preViewId = 0;
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            heroList = FindChildComponent<UIList>("HeroList");
            heroList.Initialize<UISelHeroItem>(8);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The hero already in the target slot is left out of teamUuids, so it and other heroes
            // of its template are not filtered out below; -1 marks an empty slot.
            var curUuid = PlayerModelLocator.Singleton.teamHeroUuids[PositionIndex];
            var teamUuids = PlayerModelLocator.Singleton.teamHeroUuids.Where(uuid => uuid != -1 && uuid != curUuid).ToList();
            var heros = PlayerModelLocator.Singleton.heros;
            // A deferred LINQ query: it is re-enumerated for each hero tested by the Contains call
            // in the next filter.
            var templIds = teamUuids.Select(uuid => heros.Find(hero => hero.uuid == uuid).templateId);
            var sortedAllHeros = PlayerModelLocator.Singleton.heros.Where(hero => hero != null)     // 添加英雄列表去空处理
                .Where(hero => !teamUuids.Contains(hero.uuid) && !templIds.Contains(hero.templateId))
                .ToList();
            // IsFarmation is evaluated once per hero, and heroes for which it returns true are
            // left out of the list.
            var unActived = sortedAllHeros.Select(heroData => new { heroData = heroData, isFarmation = HeroManager.Singleton.IsFarmation(heroData) })
                .Where(a => !a.isFarmation)
                .Select(a => a.heroData)
                .ToList();
            // Each comparison runs CheckFatter twice, and each CheckFatter call scans the whole
            // roster, so sorting cost grows with both list length and roster size.
            unActived.Sort(SelectCompare);
            
            heroList.SetDataProvider(unActived, true, true);
            if(Data != null)
            {
                // Data is unboxed as int; for the Dynasty case the view open before the hero
                // detail is remembered for OnHide.
                openType = (int)Data;
                if (openType == (int)ShowState.Dynasty)
                {
                    preViewId = HeroDetailManager.Singleton.PreviousView;
                }
            }

        }

        protected override void OnHide()
        {
            base.OnHide();
            // Only sets the current window id rather than opening anything: the saved preViewId
            // for Dynasty, otherwise the formation window.
            WindowManager.CurrentWindow = openType == (int)ShowState.Dynasty ? preViewId : Constant.WindowType.WINDOW_FORMATION;
        }
        private void OnClose(object sender, EventArgs e)
        {
            // The list rows are cleared before the window hides.
            heroList.ClearAllItem();
            Hide();
        }

        /// <summary>
        /// 计算选择英雄时羁绊组合
        /// </summary>
        public static void CheckFatter(HeroData heroData, ref string combineSkillDesc, ref int fetterCount)
        {
            //已经上阵的英雄
            var onTeam = new List<int>();
            //未上阵的英雄
            var beforeTeam = new List<int>();
            //可能的羁绊
            var validFetters = new List<HeroFettersTemplate>();
            //组合技能
            var combineSkills = new Dictionary<int, List<int>>();

            // Sorts every owned hero into on-team or reserve. Heroes positioned from Left to
            // SuperSoldier count as on-team, and so does heroData itself when the target slot is
            // below NormalSoldier. Heroes at NormalSoldier or later (but not Unset) count as
            // reserve, and so does heroData when the target slot is a reserve slot.
            foreach (var hero in PlayerModelLocator.Singleton.heros)
            {
                var position = HeroManager.Singleton.GetHeroProperty(hero, Constant.RoleProperties.HERO_TEAM_POSITION);
                // The hero now in the target slot is skipped, since heroData is evaluated as
                // taking that slot.
                if (position == PositionIndex)
                    continue;
                var ht = HeroManager.Singleton.GetHeroTemplate(hero.templateId);
                if (position >= (int)HeroPositon.Left && position <= (int)HeroPositon.SuperSoldier || PositionIndex < (int)HeroPositon.NormalSoldier && heroData.uuid == hero.uuid)
                {
                    onTeam.Add(hero.templateId);
                    foreach (var fetterId in ht.Fetters)
                    {
                        var fetterTemp = HeroManager.Singleton.GetHeroFettersTemplate(fetterId);
                        // A missing fetter template stops the scan of this hero's remaining
                        // fetters (break, not continue).
                        if (fetterTemp == null) break;
                        if (fetterTemp.FettersType == Constant.FettersType.hero)
                        {
                            // Only hero-type fetters that name heroData, as owner or as a
                            // parameter, become candidates. If two on-team heroes list the same
                            // fetter, it is added, and later counted, twice.
                            if (fetterTemp.HeroTemplateId == heroData.templateId ||
                                fetterTemp.FettersParams.Contains(heroData.templateId))
                                validFetters.Add(fetterTemp);
                        }
                    }
                    if (ht.CurrentRoleTriggerCombos)
                    {
                        // A combo is recorded when heroData is its owner or one of its assist
                        // roles; the stored list holds the owner template followed by the assists.
                        if (heroData.uuid == hero.uuid ||
                            ht.TriggerCombosAssistRoleTemplateId.Contains(heroData.templateId))
                        {
                            var combineHero = new List<int> { hero.templateId };
                            combineHero.AddRange(ht.TriggerCombosAssistRoleTemplateId);
                            // Dictionary.Add throws ArgumentException if two qualifying heroes
                            // share a templateId.
                            combineSkills.Add(hero.templateId, combineHero);
                        }
                    }
                    
                }
                else if ((position >= (int)HeroPositon.NormalSoldier && position != (int)HeroPositon.Unset) || PositionIndex >= (int)HeroPositon.NormalSoldier && heroData.uuid == hero.uuid)
                {
                    //后备军Fetter里只能有自身或者已经在阵上的
                    beforeTeam.Add(hero.templateId);
                }
            }

            // A candidate counts when every non-zero parameter is a template on the team or in
            // reserve. Example: params {0, 12, 15} with 12 on-team and 15 in reserve counts;
            // without 15 it does not.
            foreach (var validFetter in validFetters)
            {
                bool addFetter = true;
                foreach (var fetterParam in validFetter.FettersParams)
                {
                    //0为站位（添加任何英雄都会有buff），其他参数只要不在阵上就不加buff
                    if (fetterParam != 0 && !onTeam.Contains(fetterParam) && !beforeTeam.Contains(fetterParam))
                    {
                        addFetter = false;
                        break;
                    }
                }
                if (addFetter)
                    ++fetterCount;
            }

            //组合技能需要上阵才有效
            if (PositionIndex < (int)HeroPositon.NormalSoldier)
            {
                // Stops at the first combo whose members are all on-team or are heroData itself.
                // Its description is the concatenated names of the other members, and heroData's
                // own name is left out.
                foreach (var combineHeroList in combineSkills.Values)
                {
                    bool IsAcitveSkill = false;
                    foreach (var combineHeroId in combineHeroList)
                    {
                        if (onTeam.Contains(combineHeroId) || combineHeroId == heroData.templateId)
                        {
                            if (combineHeroId != heroData.templateId)
                            {
                                var combineHt = HeroManager.Singleton.GetHeroTemplate(combineHeroId);
                                combineSkillDesc += combineHt.Name;
                            }
                            IsAcitveSkill = true;
                        }
                        else
                        {
                            // Reset on the first missing member, so names from a partly matched
                            // combo never carry into the next combo or into the result.
                            combineSkillDesc = String.Empty;
                            IsAcitveSkill = false;
                            break;
                        }
                    }
                    if(IsAcitveSkill)
                        break;
                }
            }
        }

        /// <summary>
        /// 英雄排序(羁绊数量，星级，品质，战力，等级，天命，模板ID，UUID)
        /// </summary>
        public static int SelectCompare(HeroData left, HeroData right)
        {
            //计算羁绊数量
            var leftFetterCount = 0;
            var rightFetterCount = 0;
            string leftCombineSkill = string.Empty;
            string rightCombineSkill = string.Empty;
            // Both heroes are evaluated against the same PositionIndex slot, so the order depends
            // on which slot is being filled.
            CheckFatter(left, ref leftCombineSkill, ref leftFetterCount);
            CheckFatter(right, ref rightCombineSkill, ref rightFetterCount);

            //有组合技能的排前面
            bool leftIsHaveFetter = !String.IsNullOrEmpty(leftCombineSkill);
            bool rightIsHaveFetter = !String.IsNullOrEmpty(rightCombineSkill);
            if (leftIsHaveFetter && !rightIsHaveFetter)
                return -1;
            if (!leftIsHaveFetter && rightIsHaveFetter)
                return 1;
            
            //依次按照羁绊个数，星级，品质，战力，等级，天命比较
            if (leftFetterCount > rightFetterCount)
                return -1;
            if (leftFetterCount < rightFetterCount)
                return 1;

            // Star, quality, power, level and fate all sort descending, while templateId and then
            // uuid sort ascending as final tie-breakers. This keeps the order stable between
            // distinct heroes.
            var leftInfo = HeroManager.Singleton.GetHeroTemplate(left.templateId);
            var rightInfo = HeroManager.Singleton.GetHeroTemplate(right.templateId);

            var leftStar = leftInfo.Star;
            var rightStar = rightInfo.Star;
            if (leftStar > rightStar)
                return -1;
            if (leftStar < rightStar)
                return 1;

            var leftQuality = leftInfo.Quality;
            var rightQuality = rightInfo.Quality;
            if (leftQuality > rightQuality)
                return -1;
            if (leftQuality < rightQuality)
                return 1;

            var leftScore = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.CHARACTER_POWER);
            var rightScore = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.CHARACTER_POWER);
            if (leftScore > rightScore)
                return -1;
            if (leftScore < rightScore)
                return 1;

            var leftLevel = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_LEVEL);
            var rightLevel = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_LEVEL);
            if (leftLevel > rightLevel)
                return -1;
            if (leftLevel < rightLevel)
                return 1;

            var leftDestiny = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_FATE_LEVEL);
            var rightDestiny = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_FATE_LEVEL);
            if (leftDestiny > rightDestiny)
                return -1;
            if (leftDestiny < rightDestiny)
                return 1;

            var leftTempid = left.templateId;
            var rightTempid = right.templateId;
            if (leftTempid < rightTempid)
                return -1;
            if (leftTempid > rightTempid)
                return 1;

            var leftUuid = left.uuid;
            var rightUuid = right.uuid;
            if (leftUuid < rightUuid)
                return -1;
            if (leftUuid > rightUuid)
                return 1;
            // Reached only when every key, uuid included, is equal.
            return 0;
        }
    }
}
