/*
 * Holds the destiny tables as plain public fields with no logic, each keyed by int.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Template.Destiny
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Destiny.json.
    /// </summary>
    public class Destiny
    {
        public Dictionary<int, DestinyBaseTemplate> BaseTmpls = new Dictionary<int, DestinyBaseTemplate>();
        public Dictionary<int, DestinyTemplate> DesTmpls = new Dictionary<int, DestinyTemplate>();
        public Dictionary<int, SuperStarTemplate> SuperStarTmpls = new Dictionary<int, SuperStarTemplate>();
    }

    public class DestinyTemplate
    {
        public int CostItem;
        public string Desc;
        public int Id;
        /// <summary>
        /// NextId and PreId are plain ints; nothing here checks that they are keys of DesTmpls.
        /// </summary>
        public int NextId;
        public int PreId;
        /// <summary>
        /// Maps an int key to a PropAmend from the item templates; it starts empty rather than
        /// null.
        /// </summary>
        public Dictionary<int, PropAmend> Propertys = new Dictionary<int, PropAmend>();
        public int SuperStarId;
    }

    public class DestinyBaseTemplate
    {
        public int BeginDestinyId;
        public int ItemId;
    }

    public class SuperStarTemplate
    {
        public int Id;
    }
}
