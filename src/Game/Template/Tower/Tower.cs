/*
 * Declares the Tower data as two int-keyed dictionaries created empty, of which
 * CommonFloorTemplate carries no fields.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Tower
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Tower.json.
    /// </summary>
    public class Tower
    {
        public Dictionary<int, CommonFloorTemplate> CommonFloorTmpls = new Dictionary<int, CommonFloorTemplate>();
        public Dictionary<int, PassConditionTemplate> PassConditionTmpls = new Dictionary<int, PassConditionTemplate>();
    }

    /// <summary>
    /// Has no fields, so an entry tells only that its key is present.
    /// </summary>
    public class CommonFloorTemplate
    {
    }
}
