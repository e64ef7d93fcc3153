/*
 * Declares the Zhanhun data as four int-keyed dictionaries created empty at construction. None of
 * the four record types declares a field.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Zhanhun
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Zhanhun.json.
    /// </summary>
    public class Zhanhun
    {
        public Dictionary<int, ZhanhunBaseTemplate> BaseTmpls = new Dictionary<int, ZhanhunBaseTemplate>();
        public Dictionary<int, ZhanhunLongzhuWeightTemplate> LongzhuTmpls = new Dictionary<int, ZhanhunLongzhuWeightTemplate>();
        public Dictionary<int, ZhanhunLevelUpTemplate> LvlUpTmpls = new Dictionary<int, ZhanhunLevelUpTemplate>();
        public Dictionary<int, ZhanhunTemplate> ZhanhunTmpls = new Dictionary<int, ZhanhunTemplate>();
    }

    /// <summary>
    /// Has no fields, like the other three records here, so an entry conveys only that its key
    /// exists.
    /// </summary>
    public class ZhanhunTemplate
    {
    }

    public class ZhanhunBaseTemplate
    {
    }

    public class ZhanhunLevelUpTemplate
    {
    }

    public class ZhanhunLongzhuWeightTemplate
    {
    }
}
