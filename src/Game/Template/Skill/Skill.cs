/*
 * Declares the Skill data: one int-keyed dictionary of SkillTemplate records. Each record stores
 * its Id beside its dictionary key, and nothing here ties the two together.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Skill
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Skill.json.
    /// </summary>
    public class Skill
    {
        public Dictionary<int, SkillTemplate> SkillTmpls = new Dictionary<int, SkillTemplate>();
    }

    public class SkillTemplate
    {
        public int AttackDisplayType;
        public string Desc;
        public int Icon;
        public int Id;
        public string Name;
        public int SkillType;
    }
}
