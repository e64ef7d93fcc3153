/*
 * Resolves model ids and combo-assist ids for fighters from hero or monster templates; fighterType
 * 1 reads hero data and 2 reads monster data. Monster templates are fetched from TemplateManager
 * on each access. The singleton is created lazily and dropped by Reset.
 */
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Monster;

using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Manager
{
    public class MonsterManager
    {
        private static MonsterManager instance = null;

        public static MonsterManager Singleton
        {
            get
            {
                if (instance == null)
                    instance = new MonsterManager();
                return instance;
            }
        }
        public Monster monster
        {
            get { return TemplateManager.GetTemplate<Monster>(); }
        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// Returns null for an unknown template id.
        /// </summary>
        public MonsterTemplate GetMonsterTemplate(int templateId)
        {
            if (monster.MonsterTmpls.ContainsKey(templateId))
            {
                return monster.MonsterTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// For a hero, an avatar id parsed from extraInfo takes priority and its item's ModelId is
        /// used; if that yields nothing, the hero template's Model is used. A monster uses its
        /// template's ModelId. Any other fighterType or any missing data ends at the fixed fallback
        /// id with a log line, so the result is never empty.
        /// </summary>
        public string GetModelId(int templateId, int fighterType, string extraInfo)
        {
            string modelId = string.Empty;
            if (fighterType == 1)
            {
                int avatarId = FashionManager.Singleton.GetJsonAvatarId(extraInfo);
                if (avatarId != 0)
                {
                    AvatarItemTemplate avatarTemplate = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
                    if (avatarTemplate != null)
                    {
                        modelId = avatarTemplate.ModelId.ToString();
                    }
                }
                if (string.IsNullOrEmpty(modelId))
                {
                    HeroTemplate hreoTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
                    if (hreoTemplate != null)
                    {
                        modelId = hreoTemplate.Model;
                    }
                }
            }
            else if (fighterType == 2)
            {
                MonsterTemplate monsterTemplate = GetMonsterTemplate(templateId);
                if (monsterTemplate != null)
                {
                    modelId = monsterTemplate.ModelId;
                }
            }

            if (string.IsNullOrEmpty(modelId))
            {
                modelId = "chengong_01";
                UnityEngine.Debug.Log("<color=red>not founded Model:" + templateId + "</color>");
            }
            return modelId;
        }
        /// <summary>
        /// Unknown templates or fighterType values other than 1 and 2 give a new empty list.
        /// Otherwise the template's TriggerCombosAssistRoleTemplateId is returned.
        /// </summary>
        public System.Collections.Generic.List<int> GetCombineId(int templateId, int fighterType)
        {
            System.Collections.Generic.List<int> combineIds = new System.Collections.Generic.List<int>();
            if (fighterType == 1)
            {
                HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
                if (heroTemplate != null)
                {
                    combineIds = heroTemplate.TriggerCombosAssistRoleTemplateId;
                }
            }
            else if (fighterType == 2)
            {
                MonsterTemplate monsterTemplate = GetMonsterTemplate(templateId);
                if (monsterTemplate != null)
                {
                    combineIds = monsterTemplate.TriggerCombosAssistRoleTemplateId;
                }
            }
            return combineIds;
        }
    }
}
