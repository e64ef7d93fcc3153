/*
 * Holds lucky-wheel state on one shared instance and serves the wheel's bonus entries split by
 * wheel type. The public score, rank, gold and wheel-type fields are plain values that other code
 * writes and reads. The two bonus lists are filled lazily from the LuckyWheel template on first
 * request and then reused until Reset drops the instance.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.LuckyWheel;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    public class RotaryTableManager
    {
        public int currentScore;
        public int currentRank;

        public int commonTotalGold;
        public int deluxeTotalGold;

        public int currentRotaryType;

        public int commonAddGold;
        public int deluxeAddGold;

        private static RotaryTableManager instance = null;
        /// <summary>
        /// Created on first access; after Reset, the next access builds a new instance with empty
        /// caches and zeroed fields.
        /// </summary>
        public static RotaryTableManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new RotaryTableManager();
                }
                return instance;
            }
        }

        public void Reset()
        { 
            instance = null; 
        }

        private List<LuckyWheelBonusConfig> normalBonusList = new List<LuckyWheelBonusConfig>();
        private List<LuckyWheelBonusConfig> luxuryBonusList = new List<LuckyWheelBonusConfig>();

        private LuckyWheel LuckyWheelTemplate
        {
            get
            {
                return TemplateManager.GetTemplate<LuckyWheel>();
            }
        }

        /// <summary>
        /// Filters the template's bonus configs down to the normal wheel type and caches the
        /// result. The cache is judged by Count, so if no config matches, the template is scanned
        /// again on every call. The cached list itself is returned, so a caller that changes it
        /// also changes what later calls return.
        /// </summary>
        public List<LuckyWheelBonusConfig> GetNormalLuckyWheelBonusList()
        {
            if (normalBonusList.Count > 0)
            {
                return normalBonusList;
            }

            foreach (var item in LuckyWheelTemplate.LuckyWheelBonusConfig)
            {
                LuckyWheelBonusConfig config = item.Value;
                if (config.WheelType == (int)RotaryType.Nomal)
                {
                    normalBonusList.Add(config);
                }
            }

            return normalBonusList;
        }

        /// <summary>
        /// Uses the same caching as the normal list, filtered on the luxury wheel type and kept in
        /// a separate list.
        /// </summary>
        public List<LuckyWheelBonusConfig> GetLuxuryLuckyWheelBonusList()
        {
            if (luxuryBonusList.Count > 0)
            {
                return luxuryBonusList;
            }

            foreach (var item in LuckyWheelTemplate.LuckyWheelBonusConfig)
            {
                LuckyWheelBonusConfig config = item.Value;
                if (config.WheelType == (int)RotaryType.Luxury)
                {
                    luxuryBonusList.Add(config);
                }
            }

            return luxuryBonusList;
        }
    }
}
