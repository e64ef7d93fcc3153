/*
 * Holds the lottery tables as plain public fields with no logic, each keyed by int; lists start
 * empty rather than null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Lottery
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Lottery.json.
    /// </summary>
    public class Lottery
    {
        public Dictionary<int, LotteryBaseTemplate> BaseTmpls = new Dictionary<int, LotteryBaseTemplate>();
        public Dictionary<int, LotteryCountryTemplate> CountryTmpls = new Dictionary<int, LotteryCountryTemplate>();
        public Dictionary<int, DisplayTemplate> DisTmpls = new Dictionary<int, DisplayTemplate>();
        public Dictionary<int, LotteryTemplate> LotteryTmpls = new Dictionary<int, LotteryTemplate>();
    }

    public class LotteryTemplate
    {
        /// <summary>
        /// CostGold and TenCostGold are separate fields, so the ten-draw price is stored, not
        /// computed.
        /// </summary>
        public int CostGold;
        public int CostItemId;
        public int DailyMaxFreeTimes;
        public int DisplayDropId;
        public int GiveSilver;
        public int Id;
        public int LotteryType;
        public int TenCostGold;
    }

    public class LotteryBaseTemplate
    {
        /// <summary>
        /// The base template holds a single int, separate from the country templates.
        /// </summary>
        public int CostLuckyBuyHero;
    }

    public class LotteryCountryTemplate
    {
        public int LotteryId;
        /// <summary>
        /// Each country template keeps its own list of ids, along with a LotteryId and an Order.
        /// </summary>
        public List<int> LuckyBuyHeroIds = new List<int>();
        public int Order;
    }

    public class DisplayTemplate
    {
        /// <summary>
        /// A list of card ints, with no other fields.
        /// </summary>
        public List<int> DisplayCards = new List<int>();
    }
}
