/*
 * Fills a hero's skill panel with three UISkillItem rows: the normal skill, plus a fate skill and
 * a combined skill, each picked from template lists by the hero's property 610 value. For the
 * player hero wearing an avatar that has a template, the avatar's normal skill and its
 * semicolon-separated list replace the first two ids. Each row hides itself when its id has no
 * skill template.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroSkillAttribute : HeroBaseAttribute
    {
        private UISkillItem normalSkill;
        private UISkillItem bigSkill;
        private UISkillItem totalSkill;

        public HeroSkillAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            normalSkill = new UISkillItem(FindChild("Skill_Normal"));
            bigSkill = new UISkillItem(FindChild("Skill_Big"));
            totalSkill = new UISkillItem(FindChild("Skill_Total"));
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "skillTitle");
        }

        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            // With no HeroData the level defaults to 1, so the first entries are used. E.g. level
            // 3 with five FateSkillIds picks index 2, while a list shorter than 3 gives id 0.
            int fateLevel = heroData == null? 1:HeroManager.Singleton.GetHeroProperty(heroData, 610);
            int normalSkillId = heroTemplate.NormalSkillId;
            int fateSkillId = heroTemplate.FateSkillIds.Count >= fateLevel ? heroTemplate.FateSkillIds[fateLevel-1] : 0;
            int combineId  = heroTemplate.FateCombinSkillIds.Count >= fateLevel ?heroTemplate.FateCombinSkillIds[fateLevel - 1] : 0;

            //主角羁绊要从换装那这羁绊的技能覆盖
            bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
            if(isPlayerHero)
            {
                int avatarId = FashionManager.Singleton.WearAvatarId;
                var avatar = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
                if (avatar != null)
                {
                    normalSkillId = avatar.NormalSkillId;

                    // The avatar list feeds fateSkillId, not combineId, which keeps the template's
                    // value. Each entry must parse as an int, or int.Parse throws FormatException.
                    string[] skillArray = avatar.FateCombinSkillIdList.Split(new char[] { ';' });
                    int level = HeroManager.Singleton.GetHeroProperty(heroData, 610);
                    fateSkillId = skillArray.Length >= level ? int.Parse(skillArray[level - 1]) : 0;
                }
            }
            

            // All rows are hidden first, and each SetData turns its row back on only when a
            // template is found.
            normalSkill.IsActive = false;
            bigSkill.IsActive = false;
            totalSkill.IsActive = false;
            normalSkill.SetData(normalSkillId);
            bigSkill.SetData(fateSkillId);
            totalSkill.SetData(combineId);
            // Refresh runs now and again 0.1 seconds later through GameUtils.DelayExcute.
            Refresh();
            
            GameUtils.DelayExcute(0.1f, Refresh);
        }
    }

    class UISkillItem :UIView
    {
        private SimpleLabel skillLabel;
        public UISkillItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            skillLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Skill");
        }

        public void SetData(int skillId)
        {
            var skillTemplate = SkillManager.Singleton.GetSkillTemplate(skillId);
            // A missing template hides the row and leaves its earlier text in place.
            IsActive = skillTemplate != null;

            if (skillTemplate == null)
            {
                Debug.LogWarning("this skillTemplate is null");
                return;
            }
            skillLabel.Title = string.Format("[{0}]", skillTemplate.Name);
            skillLabel.Content = skillTemplate.Desc;
        }

    }
}
