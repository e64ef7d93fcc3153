/*
 * Reads level-up, recovery and function-unlock data from the LevelUp template, fetched from
 * TemplateManager on every access. It derives values from that data, such as bonus totals over a
 * range of levels and function icon paths. The instance lives in SingletonProvider, and Reset
 * clears it there.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Level;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    public class LevelUpManager
    {
        public static LevelUpManager Instance
        {
            get { return SingletonProvider<LevelUpManager>.Instance; }
        }
        public void Reset()
        {
            SingletonProvider<LevelUpManager>.Clear();
        }

        public LevelUp LevelUp
        {
            get { return TemplateManager.GetTemplate<LevelUp>(); }
        }

        /// <summary>
        /// Returns null when the level id has no entry, because TryGetValue leaves the out value at
        /// its default.
        /// </summary>
        public LevelUpTemplate GetLevelUpTemplate(int tempId)
        {
            LevelUpTemplate tmp;
            LevelUp.LevelUpTmpls.TryGetValue(tempId, out tmp);
            return tmp;
        }
        /// <summary>
        /// Always reads the recovery template stored under key 1.
        /// </summary>
        public RecoverBaseTemplate GetRecoverBaseTemplate()
        {
            return LevelUp.RecoverTmpls[1];
        }
        public LevelFunctionTemplate GetLevelFunctionTemplate(int funcId)
        {
            LevelFunctionTemplate tmp;
            LevelUp.FuncTmpls.TryGetValue(funcId, out tmp);
            return tmp;
        }
        public LevelFunctionTemplate GetLevelFunctionTemplate(FuncType funcType)
        {
            return GetLevelFunctionTemplate((int)funcType);
        }

        /// <summary>
        /// Linear scan that returns the first function template whose JumpUI matches, in the
        /// dictionary's enumeration order, or null when none does.
        /// </summary>
        public LevelFunctionTemplate GetFirstFuncIdViaJumpId(int jumpUi)
        {
            var funcList = LevelUp.FuncTmpls;
            var funcVal = funcList.Values;
            foreach (var vSub in funcVal)
            {
                if (vSub.JumpUI == jumpUi)
                {
                    return vSub;
                }
            }
            return null;
        }
        /// <summary>
        /// Goes through GetLevelFunctionTemplate, which yields null for an unknown function type.
        /// </summary>
        public int GetFuncOpenLevel(FuncType funcType)
        {
            return GetLevelFunctionTemplate(funcType).OpenLevel;
        }


        /// <summary>
        /// Sums BonusValue of every bonus of the given type over levels lvl up to, but not
        /// including, bonusLvl. Example: lvl 5 and bonusLvl 8 read levels 5, 6 and 7; if those give
        /// 10, 0 and 20 of the type, the result is 30. When bonusLvl is not above lvl the loop
        /// never runs and 0 is returned.
        /// </summary>
        public int GetBonusCount(int lvl, int bonusLvl, BonusType bonusType)
        {
            int bonusCount = 0;
            for (int i = lvl; i < bonusLvl; i++)
            {
                LevelUpTemplate levelUpTemplate = GetLevelUpTemplate(i);
                List<BonusInfoTemplate> bonusInfos = levelUpTemplate.BonusInfos;
                for (int j = 0, count = bonusInfos.Count; j < count; j++)
                {
                    BonusInfoTemplate tmp = bonusInfos[j];
                    if (tmp.BonusType == (int)bonusType)
                    {
                        bonusCount += tmp.BonusValue;
                    }
                }
            }
            return bonusCount;
        }

        /// <summary>
        /// An unknown funcId uses icon 0 instead of failing, and ResourcePath turns the number into
        /// a path.
        /// </summary>
        public string GetFuncIcon(int funcId)
        {
            var lelFunTemplate = GetLevelFunctionTemplate(funcId);
            int icon = (null != lelFunTemplate ? lelFunTemplate.Icon : 0);
            return ResourcePath.GetFuncIcon(icon);
        }


    }
}
