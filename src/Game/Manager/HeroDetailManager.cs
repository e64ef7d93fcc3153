/*
 * Tracks state for the hero detail window: which hero is shown, which menu tab is active, and
 * which other heroes are picked as level-up material. Selection lists for a real level-up and for
 * a preview are edited through the select handlers. Each edit reruns the experience calculation,
 * which writes one shared target experience and target level, and then sends a named notification
 * so listeners can read TargetExp and TargetLevel. Heroes are eligible as material only when they
 * have no team position, can be consumed and are not the hero being viewed.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// 英雄数据
    /// </summary>
    public class HeroDetailManager
    {
        /// <summary>
        /// Notification names sent after the real or preview material list changes; listeners
        /// subscribe by these strings.
        /// </summary>
        public static string REAL_LEVELUP_RESULT = "REAL_LEVELUP_RESULT";
        public static string TEST_LEVELUP_RESULT = "TEST_LEVELUP_RESULT";

        #region 内部数据
        private static HeroDetailManager instance;

        /// <summary>
        /// Created lazily on first access. Reset clears the static reference so the next access
        /// builds a fresh instance, but callers still holding the old one keep its state.
        /// </summary>
        public static HeroDetailManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new HeroDetailManager();
                }
                return instance;
            }
        }
        public void Reset()
        {
            instance = null;
        }
        #endregion

        public int PreviousView
        {
            get { return previousView; }
        }
        public int currentMenuId;
        public bool scrollToCombine = false;
        public bool isFormation;
        public bool isFrag = false;
        public HeroData currentHeroData;
        public int curretnTemplateID = 0;
        public int currentIndex;
        /// <summary>
        /// Menu tab ids compared against currentMenuId; CheckOutFate acts only when it equals
        /// destiny_up.
        /// </summary>
        public const int attribute = 0;
        public const int level_up = 1;
        public const int train_up = 2;
        public const int break_up = 3;
        public const int destiny_up = 4;
        public const int wakle_up = 5;

        /// <summary>
        /// Counts for a training action, passed through SelectTrainTime.
        /// </summary>
        public const int train_one_times = 1;
        public const int train_five_times = 5;
        public const int train_ten_times = 10;

        private int previousView;
        /// <summary>
        /// Written by GetHeroLevelUpExp for whichever list was recalculated last, so real and
        /// preview selections overwrite each other's results.
        /// </summary>
        private int _mTargetExp;
        private int _mTargetLevel;
        //觉醒前属性人物
        public int WakeBeforeHp;
        public int WakeBeforeAtk;
        public int WakeBeforePhy;
        public int WakeBeforeMag;
        public HeroDetailManager()
        {
        }
        /// <summary>
        /// currentHeroData must be set here before any material method runs, since they read its
        /// uuid. The window active before the switch is saved as PreviousView so the caller can
        /// return to it.
        /// </summary>
        public void OpenHeroDetail(HeroData heroData, int templateID = 0, int index = 0, bool autoCombine = false, bool isFormation = false, bool isFrag = false)
        {
            currentHeroData = heroData;
            curretnTemplateID = templateID;
            scrollToCombine = autoCombine;
            this.isFormation = isFormation;
            this.isFrag = isFrag;
            previousView = WindowManager.CurrentWindow;
            WindowManager.ToggleView(Constant.WindowType.WINDOW_HERO_DETAIL, index);

            // An explicit templateID wins; otherwise the hero's own template is used. With
            // neither, the window still opens but no voice plays.
            int actualTemplateId = templateID;
            if (actualTemplateId == 0 && heroData != null)
            {
                actualTemplateId = heroData.templateId;
            }
            if (actualTemplateId == 0) return;
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(actualTemplateId);
            if (heroTemplate != null && !string.IsNullOrEmpty(heroTemplate.Voice))
            {
                AudioManager.Instance.PlayCustomSound(heroTemplate.Voice, CustomSoundAudioDefine.CustomSoundType.Npc);
            }
        }

        public void CloseHeroDetail()
        {
            WindowManager.HideWindow(Constant.WindowType.WINDOW_HERO_DETAIL);
        }
        public int TargetExp
        {
            get
            {
                return _mTargetExp;
            }
        }
        public int TargetLevel
        {
            get
            {
                return _mTargetLevel;
            }
        }

        public Action<int> SelectTrainTime;
        public List<long> realCostList = new List<long>();
        public List<long> testCostList = new List<long>();

        /// <summary>
        /// Upper bound on material heroes used by AutoAddHero; the select handlers do not check it.
        /// </summary>
        public int MaxCostCount = 5;

        /// <summary>
        /// 选择/反选 升级材料(实际)
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="isSelect"></param>
        public void SetRealSelectHandler(long uuid, bool isSelect)
        {
            if (realCostList.Contains(uuid) && !isSelect)
            {
                realCostList.Remove(uuid);
            }
            else if (!realCostList.Contains(uuid) && isSelect)
            {
                realCostList.Add(uuid); // 1.先把英雄放进列表
            }
            GetHeroLevelUpExp(realCostList); // 2.再重算经验和等级

            NotificationManager.Instance.Notify(REAL_LEVELUP_RESULT);
        }
        /// <summary>
        /// 选择//反选 升级材料(预览)
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="isSelect"></param>
        public void SetTestSelectHandler(long uuid, bool isSelect)
        {
            if (testCostList.Contains(uuid) && !isSelect)
            {
                testCostList.Remove(uuid);
            }
            else if (!testCostList.Contains(uuid) && isSelect)
            {
                testCostList.Add(uuid);
            }
            GetHeroLevelUpExp(testCostList);

            NotificationManager.Instance.Notify(TEST_LEVELUP_RESULT);
        }

        /// <summary>
        /// Clears only the real list; the preview list is kept while the shared targets go back to
        /// zero.
        /// </summary>
        public void ResetData()
        {
            realCostList.Clear();
            _mTargetExp = 0;
            _mTargetLevel = 0;
        }
        /// <summary>
        /// 不是上阵的英雄
        /// </summary>
        /// <returns></returns>
        public List<HeroData> GetNotFightHeros()
        {
            List<HeroData> NoFightHeros = new List<HeroData>();
            foreach (HeroData h in PlayerModelLocator.Singleton.heros)
            {
                var template = HeroManager.Singleton.GetHeroTemplate(h.templateId);
                int heroPos = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_TEAM_POSITION);
                if (heroPos == -1 || heroPos == 255)
                {
                    if (template.CanBeEat && h.uuid != currentHeroData.uuid)
                    {
                        NoFightHeros.Add(h);
                    }
                }
            }
            NoFightHeros.Sort(HeroDetailManager.LevelCompare);
            return NoFightHeros;
        }
        /// <summary>
        /// 自动添加升级材料，最多MaxCostCount个，只选未上阵的3星以下或经验英雄
        /// </summary>
        public void AutoAddHero()
        {
            if (realCostList.Count == MaxCostCount)
            {
                return; // 如果已满则返回
            }
            ResetData(); // 1.清空升级英雄列表 目标经验 目标等级

            List<HeroData> FreeHeroList = PlayerModelLocator.Singleton.heros; // 2.再把所有英雄放入列表
            FreeHeroList.Sort(HeroDetailManager.LevelCompare); // 3.再把所有英雄排序
            // Walks candidates from lowest LevelCompare order upward, so lower quality and level
            // are picked first. Targets are recomputed after every candidate, including ones not
            // added. Once the predicted level passes the player's CHARACTER_LEVEL the loop stops,
            // and the hero that pushed it over stays selected.
            foreach (HeroData h in FreeHeroList)
            {
                if (realCostList.Count >= MaxCostCount)
                {
                    break; // 如果已达上限则跳出
                }
                var template = HeroManager.Singleton.GetHeroTemplate(h.templateId);
                int heroPos = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_TEAM_POSITION);
                if (heroPos == -1 || heroPos == 255)
                {
                    if (template.CanBeEat && h.uuid != currentHeroData.uuid)
                    {
                        if (template.Star < 3 || template.ExpHero)
                        {
                            realCostList.Add(h.uuid); // 4.再把可跟随的蓝以下英雄放入升级列表
                        }
                    }
                }
                GetHeroLevelUpExp(realCostList); // 5.再重算经验和等级
                if (_mTargetLevel > PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL))
                {
                    break;
                }
            }
            NotificationManager.Instance.Notify(REAL_LEVELUP_RESULT);
        }


        /// <summary>
        /// 取得升级材料英雄的可获得经验
        /// </summary>
        /// <param name="heroData"></param>
        /// <returns></returns>
        public int GetHeroBeEatExp(HeroData heroData)
        {
            var template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            int heroExp = template.BeEatBaseExp;
            for (int i = 1; i < HeroManager.Singleton.GetHeroProperty(heroData.uuid, Constant.RoleProperties.HERO_LEVEL); i++)  // 603 表示升级次数
            {
                heroExp += HeroManager.Singleton.GetHeroLevelUpTemplate(i).NeedExp[template.Star - 1]; // 因为不同星级是不同的
            }
            heroExp += HeroManager.Singleton.GetHeroProperty(heroData.uuid, Constant.RoleProperties.HERO_CURRENT_EXP); // 601 表示当前经验值
            return heroExp;
        }
        /// <summary>
        /// 获得英雄经验系统
        /// 如果总计材料经验达到升级所需经验，那么等级相应加1
        /// </summary>
        public void GetHeroLevelUpExp(List<long> costList)
        {
            // 1. 得到升级材料英雄的经验
            int totalExp = 0;
            // Ids that match no owned hero add nothing; each id counts only once because the inner
            // loop breaks on the first match.
            foreach (long id in costList)
            {
                foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
                {
                    if (heroData.uuid == id)
                    {
                        totalExp += GetHeroBeEatExp(heroData);  // 这里迭加所有材料英雄的经验
                        break;
                    }
                }
            }
            // Holds only the material experience, not the viewed hero's own experience or any
            // leftover after levelling.
            _mTargetExp = totalExp; // 记录所有材料英雄总共的经验

            // 2. 预计算英雄经验
            int level = HeroManager.Singleton.GetHeroProperty(currentHeroData.uuid, Constant.RoleProperties.HERO_LEVEL);  // 当前英雄的603为升级次数
            var cfg = HeroManager.Singleton.GetHeroConfigTemplate;
            var currentMaxLevel = cfg.MaxLevel;
            int totalHeroExp = totalExp + HeroManager.Singleton.GetHeroProperty(currentHeroData.uuid, Constant.RoleProperties.HERO_CURRENT_EXP); // 当前英雄总经验=材料英雄经验(上面计算的)+自身的当前经验(601)
            var template = HeroManager.Singleton.GetHeroTemplate(currentHeroData.templateId);

            // Spends the pooled experience level by level at the viewed hero's star column until
            // it runs short or MaxLevel is reached. Example: level 5, own exp 30, materials 200,
            // needs 100 at level 5 and 150 at level 6: 230 becomes 130 at level 6, then 130 < 150
            // stops, giving target level 6. Leftover experience is dropped.
            for (int i = level; i < currentMaxLevel; i++) // 计算升一级要多少经验
            {
                var temp = HeroManager.Singleton.GetHeroLevelUpTemplate(i);
                var needExp = temp.NeedExp[template.Star - 1]; // 获得当前级数的目标英雄星级对应的升级所需经验
                if (totalHeroExp < needExp)
                {
                    break; // 如果 总英雄经验 < 当级升级所需要的经验 则跳出---不进入循环右移--- 最后一次量变 没有引起质变 也跳出
                }
                totalHeroExp -= needExp; // 否则 把当级升级所需要的经验去掉
                level = i + 1; // 并升一级
            }
            _mTargetLevel = level; // 记录目标级别

        }
        /// <summary>
        /// Checks the preview list only: true when any selected hero is not an experience hero and
        /// has Star 4 or higher.
        /// </summary>
        public bool IsContainPurple
        {
            get
            {
                foreach (long id in testCostList)
                {
                    HeroData heroData = HeroManager.Singleton.GetHerosById(id);
                    HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                    if (!heroTemplate.ExpHero && heroTemplate.Star >= 4)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 英雄排序规则：品质-->等级-->属性610-->英雄模板ID，均为升序
        /// </summary>
        static public int LevelCompare(HeroData left, HeroData right)
        {
            HeroTemplate hLeft = HeroManager.Singleton.GetHeroTemplate(left.templateId);
            HeroTemplate hRight = HeroManager.Singleton.GetHeroTemplate(right.templateId);
            int leftQuality = hLeft.Quality;
            int rightQuality = hRight.Quality;
            if (leftQuality < rightQuality)
            {
                return -1;
            }
            else if (leftQuality > rightQuality)
            {
                return 1;
            }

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

            int leftStar = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_FATE_LEVEL);
            int rightStar = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_FATE_LEVEL);
            if (leftStar < rightStar)
            {
                return -1;
            }
            else if (leftStar > rightStar)
            {
                return 1;
            }

            int leftTemplateId = left.templateId;
            int rightTemplateId = right.templateId;
            if (leftTemplateId < rightTemplateId)
            {
                return -1;
            }
            else if (leftTemplateId > rightTemplateId)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 判断幸运数据
        /// </summary>
        public void CheckOutFate(Action cancelAction)
        {
            int fate = HeroManager.Singleton.GetHeroProperty(currentHeroData, Constant.RoleProperties.HERO_FATE_VALUE);
            if (currentMenuId == destiny_up && fate > 0)
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.heroWindow, "fateTip"), true, (bool isOk) =>
                {
                    if (!isOk)
                    {
                        cancelAction.Invoke();
                    }
                }, Lang.GetValue(MoudleName.heroWindow, "fateContinue"), Lang.GetValue(MoudleName.heroWindow, "fateLeave"));
            else
                cancelAction.Invoke();
        }
        /// <summary>
        /// Counts copies of the same template that IsFarmation reports false for and that are still
        /// untouched: level 1, zero current experience, improve level 0 and fate level 1. The hero
        /// passed in is never counted, even when it matches.
        /// </summary>
        public int GetCostCardCount(HeroData heroData)
        {
            int count = 0;
            foreach (HeroData h in PlayerModelLocator.Singleton.heros)
            {
                if (h.templateId != heroData.templateId || HeroManager.Singleton.IsFarmation(h))
                {
                    continue;
                }

                int heroLevel = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_LEVEL);
                int heroExp = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_CURRENT_EXP);
                int heroImproveLevel = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_IMPROVE_LEVEL);
                int heroAdvanceLevel = HeroManager.Singleton.GetHeroProperty(h, Constant.RoleProperties.HERO_FATE_LEVEL);
                if (heroLevel != 1 || heroExp != 0 || heroImproveLevel != 0 || heroAdvanceLevel != 1 || h.uuid == heroData.uuid)
                {
                    continue;
                }

                count++;
            }
            return count;
        }
    }
}
