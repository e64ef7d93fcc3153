/*
 * Holds the lucky wheel bonus table as plain public fields with no logic, keyed by int.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.LuckyWheel
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/LuckyWheel.json.
    /// </summary>
    public class LuckyWheel
    {
        /// <summary>
        /// The field has the same name as its value type.
        /// </summary>
        public Dictionary<int, LuckyWheelBonusConfig> LuckyWheelBonusConfig = new Dictionary<int, LuckyWheelBonusConfig>();
    }

    public class LuckyWheelBonusConfig
    {
        public int BonusId;
        public int BonusOrder;
        public int BonusType;
        public int RewardId;
        /// <summary>
        /// WheelType is stored on each bonus entry, so entries of different wheels share one
        /// dictionary.
        /// </summary>
        public int WheelType;
    }
}
