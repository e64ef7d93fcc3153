/*
 * Lazily created singleton that looks up bag extension templates for items, equipment, heroes and
 * treasures from the bag template table. Each lookup adds one to the count passed in, so it
 * returns the next extension after that many.
 */
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.bag;

namespace Assets.Scripts.Game.Manager {
    /// <summary>
    /// Reset drops the instance so the next Singleton access builds a new one.
    /// </summary>
    public class BagManager {
        public BagManager() { }

        private static BagManager m_Instance = null;

        public static BagManager Singleton
        {
            get { 
                if(null == m_Instance)
                {
                    m_Instance = new BagManager();
                }
                return m_Instance;
            }
        }

        public void Reset()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Fetched from TemplateManager on each access instead of being cached.
        /// </summary>
        private Bag m_BagTemplate { get { return TemplateManager.GetTemplate<Template.bag.Bag>(); } }

        public ItemBagExtendTemplate GetItemBagExtendTemplate(int times)
        {
            // The table is keyed by extension number, so a count of 0 reads key 1. Null is
            // returned once the count passes the last key.
            times++;
            if (m_BagTemplate.ItemExtTmpls.ContainsKey(times))
                return m_BagTemplate.ItemExtTmpls[times];
            return null;
        }

        public EquipBagExtendTemplate GetEquipmentBagExtendTemplate(int times)
        {
            times++;
            if (m_BagTemplate.EquipExtTmpls.ContainsKey(times))
                return m_BagTemplate.EquipExtTmpls[times];
            return null;
        }

        public HeroBagExtendTemplate GetHeroBagExtendTemplate(int times)
        {
            times++;
            if (m_BagTemplate.HeroExtTmpls.ContainsKey(times))
                return m_BagTemplate.HeroExtTmpls[times];
            return null;
        }

        public TreasureBagExtendTemplate GetTreasureBagExtendTemplate(int times)
        {
            times++;
            if (m_BagTemplate.TreasureExtTmpls.ContainsKey(times))
                return m_BagTemplate.TreasureExtTmpls[times];
            return null;
        }
    }
}
