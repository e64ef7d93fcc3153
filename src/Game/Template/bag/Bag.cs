/*
 * Declares the Bag data as four int-keyed dictionaries created empty at construction, one for each
 * of the four extend record types.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.bag
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Bag.json.
    /// </summary>
    public class Bag
    {
        public Dictionary<int, EquipBagExtendTemplate> EquipExtTmpls = new Dictionary<int, EquipBagExtendTemplate>();
        public Dictionary<int, HeroBagExtendTemplate> HeroExtTmpls = new Dictionary<int, HeroBagExtendTemplate>();
        public Dictionary<int, ItemBagExtendTemplate> ItemExtTmpls = new Dictionary<int, ItemBagExtendTemplate>();
        public Dictionary<int, TreasureBagExtendTemplate> TreasureExtTmpls = new Dictionary<int, TreasureBagExtendTemplate>();
    }

    /// <summary>
    /// Like the other three extend records, this class has no fields, so an entry conveys only that
    /// its key exists.
    /// </summary>
    public class ItemBagExtendTemplate
    {
    }

    public class EquipBagExtendTemplate
    {
    }

    public class HeroBagExtendTemplate
    {
    }

    public class TreasureBagExtendTemplate
    {
    }
}
