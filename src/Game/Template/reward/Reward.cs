/*
 * Holds the reward table as plain data: an int-keyed dictionary of RewardTemplate rows. Each row
 * is a list of RewardInfo entries (type, id, count) plus the OnlySelectOne flag. Nothing here
 * checks or resolves the ids.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.reward
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Reward.json.
    /// </summary>
    public class Reward
    {
        public Dictionary<int, RewardTemplate> RewardTmpls = new Dictionary<int, RewardTemplate>();
    }

    public class RewardTemplate
    {
        public bool OnlySelectOne;
        public List<RewardInfo> Rewards = new List<RewardInfo>();
    }

    public class RewardInfo
    {
        public int Count;
        public int Id;
        public int RewardType;
    }
}
