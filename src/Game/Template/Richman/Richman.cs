/*
 * Declares the Richman data as four int-keyed dictionaries created empty at construction. Only
 * three of the record types carry fields; RichmanBaseTemplate has none, so its dictionary can tell
 * only which keys exist.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Richman
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Richman.json.
    /// </summary>
    public class Richman
    {
        public Dictionary<int, RichmanBaseTemplate> BaseTmpls = new Dictionary<int, RichmanBaseTemplate>();
        public Dictionary<int, RichmanBuyDiceTemplate> BuydiceTmpls = new Dictionary<int, RichmanBuyDiceTemplate>();
        public Dictionary<int, RichmanCycleRewardTemplate> CycleRewardTmpls = new Dictionary<int, RichmanCycleRewardTemplate>();
        public Dictionary<int, RichmanGridTemplate> GridTmpls = new Dictionary<int, RichmanGridTemplate>();
    }

    public class RichmanBaseTemplate
    {
    }

    public class RichmanCycleRewardTemplate
    {
        public int Id;
        public int RewardId;
    }

    public class RichmanGridTemplate
    {
        /// <summary>
        /// An open-ended int list that starts empty; reading an index at or past Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<int> GridParams = new List<int>();
        public int GridType;
    }

    public class RichmanBuyDiceTemplate
    {
        public int BuyHighTimes;
        public int BuyLowTimes;
        public int Cost;
    }
}
