/*
 * Holds the monster table as plain public fields with no logic, keyed by int.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Monster
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Monster.json.
    /// </summary>
    public class Monster
    {
        public Dictionary<int, MonsterTemplate> MonsterTmpls = new Dictionary<int, MonsterTemplate>();
    }

    public class MonsterTemplate
    {
        public float DisplayRate;
        public int Gender;
        /// <summary>
        /// Icon is a string here, while HeroTemplate.Icon is an int.
        /// </summary>
        public string Icon;
        public string ModelId;
        public string SkillVoice;
        public int Star;
        /// <summary>
        /// Has the same name and type as the list on HeroTemplate; it starts empty.
        /// </summary>
        public List<int> TriggerCombosAssistRoleTemplateId = new List<int>();
    }
}
