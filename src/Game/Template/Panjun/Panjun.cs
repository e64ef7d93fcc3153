/*
 * Describes the Panjun data as three int-keyed dictionaries of records that hold only fields. Each
 * dictionary is created empty, so the table object can be used before any data is assigned. No
 * type here has behavior: a reader looks an entry up by key, and a base entry reaches its
 * PanjunFuli records through its Fuli list.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Panjun
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Panjun.json.
    /// </summary>
    public class Panjun
    {
        public Dictionary<int, PanjunBaseTemplate> BaseTmpls = new Dictionary<int, PanjunBaseTemplate>();
        public Dictionary<int, PanjunFeatRewardTemplate> FeatTmpls = new Dictionary<int, PanjunFeatRewardTemplate>();
        public Dictionary<int, PanjunRankRewardTemplate> RankTmpls = new Dictionary<int, PanjunRankRewardTemplate>();
    }

    public class PanjunBaseTemplate
    {
        public List<PanjunFuli> Fuli = new List<PanjunFuli>();
    }

    public class PanjunRankRewardTemplate
    {
        public int DamangeRewardFeat;
        public int GongxunRewardFeat;
        public int RankMax;
        public int RankMin;
    }

    public class PanjunFeatRewardTemplate
    {
        public int CharLevelMax;
        public int CharLevelMin;
        public int Id;
        public int NeedFeat;
        public int RewardId;
    }

    public class PanjunFuli
    {
        /// <summary>
        /// Both times are kept as raw strings; nothing here parses or compares them.
        /// </summary>
        public string BeginTime;
        public string EndTime;
        public string FuliDesc;
        public int FuliType;
    }
}
