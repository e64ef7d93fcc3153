/*
 * Looks up skill and buff templates by id and maps a skill type to a label sprite name. It caches
 * no data: both templates are fetched from TemplateManager on each access, and Reset only drops
 * the shared instance.
 */
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Buff;
using Assets.Scripts.Game.Template.Skill;

namespace Assets.Scripts.Game.Manager
{
    public class SkillManager
    {
        private static SkillManager instance = null;
        public static SkillManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new SkillManager();
                }
                return instance;
            }
        }
        public void Reset()
        { 
            instance = null; 
        }

        public Skill skill
        {
            get
            {
                return TemplateManager.GetTemplate<Skill>();
            }
        }

        private Buff buff
        {
            get
            {
                return TemplateManager.GetTemplate<Buff>();
            }
        }

        /// <summary>
        /// Checks the key before indexing, so a missing id returns null instead of throwing;
        /// GetBuffTemplate does the same for buffs.
        /// </summary>
        public SkillTemplate GetSkillTemplate(int skillId)
        {
            if(skill.SkillTmpls.ContainsKey(skillId))
            {
                return skill.SkillTmpls[skillId];
            }
            return null;
        }

        public BuffTemplate GetBuffTemplate(int buffId)
        {
            if (buff.BuffTmpls.ContainsKey(buffId))
            {
                return buff.BuffTmpls[buffId];
            }
            return null;
        }

        /// <summary>
        /// Types 1 to 3 map to their label sprite; any other value gives an empty string.
        /// </summary>
        public string GetSpriteNameByType(int skillType)
        {
            switch (skillType)
            { 
                case 1:
                    return "label_1";
                case 2:
                    return "label_2";
                case 3:
                    return "label_3";
                default:
                    return string.Empty;
            }
        }
    }
}
