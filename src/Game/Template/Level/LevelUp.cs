/*
 * Holds the level tables as plain public fields with no logic, each keyed by int; every list
 * starts empty rather than null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Level
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/LevelUp.json.
    /// </summary>
    public class LevelUp
    {
        public Dictionary<int, LevelFunctionTemplate> FuncTmpls = new Dictionary<int, LevelFunctionTemplate>();
        public Dictionary<int, LevelUpTemplate> LevelUpTmpls = new Dictionary<int, LevelUpTemplate>();
        public Dictionary<int, RecoverBaseTemplate> RecoverTmpls = new Dictionary<int, RecoverBaseTemplate>();
    }

    public class LevelUpTemplate
    {
        /// <summary>
        /// Each bonus is a BonusType/BonusValue pair of ints.
        /// </summary>
        public List<BonusInfoTemplate> BonusInfos = new List<BonusInfoTemplate>();
        public int LevelUpNeedExp;
        public int RaidDropBaseSilver;
        /// <summary>
        /// A plain list of ints; nothing here ties them to FuncTmpls keys.
        /// </summary>
        public List<int> ShowFuncIds = new List<int>();
    }

    public class RecoverBaseTemplate
    {
        /// <summary>
        /// Three recovery values, each stored as an int.
        /// </summary>
        public int AtkFlagRecoverTimeSecs;
        public int EnduranceRecoverTimeSecs;
        public int EnergyRecoverTimeSecs;
    }

    public class LevelFunctionTemplate
    {
        public string Desc;
        /// <summary>
        /// GmCloseClientOperType is an int, and GmCloseClientTips holds text alongside it.
        /// </summary>
        public int GmCloseClientOperType;
        public string GmCloseClientTips;
        public int Icon;
        public int Id;
        public int JumpUI;
        public string Name;
        public int OpenLevel;
    }

    public class BonusInfoTemplate
    {
        public int BonusType;
        public int BonusValue;
    }
}
