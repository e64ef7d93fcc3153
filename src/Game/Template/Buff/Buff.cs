/*
 * Holds the buff table as plain public fields with no logic, one BuffTemplate per int key.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Buff
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Buff.json.
    /// </summary>
    public class Buff
    {
        public Dictionary<int, BuffTemplate> BuffTmpls = new Dictionary<int, BuffTemplate>();
    }

    public class BuffTemplate
    {
        /// <summary>
        /// BuffType is a float, while the other numeric fields are ints.
        /// </summary>
        public float BuffType;
        public int DisplayPostion;
        public string EffectId;
        public int ExtraIcon;
        public int Icon;
        public int Id;
        public string Name;
    }
}
