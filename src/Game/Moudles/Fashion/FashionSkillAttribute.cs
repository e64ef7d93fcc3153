/*
 * Shows the skill section of the fashion detail panel through three skill slots found under the
 * view root. Only the normal and big slots are filled; the total slot is hidden at init. SetData
 * picks the big skill from a semicolon-separated list on the avatar template, indexed by the
 * hero's fate level, then refreshes once immediately and once after a short delay.
 */
using UnityEngine;
using System;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class FashionSkillAttribute : HeroBaseAttribute
    {
        private UISkillItem normalSkill;
        private UISkillItem bigSkill;
        private UISkillItem totalSkill;

        public FashionSkillAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            normalSkill = new UISkillItem(FindChild("Skill_Normal"));
            bigSkill = new UISkillItem(FindChild("Skill_Big"));
            totalSkill = new UISkillItem(FindChild("Skill_Total"));
            // The total slot stays hidden, because SetData never fills it.
            totalSkill.IsActive = false;

            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "skillTitle");
        }

        public void SetData(AvatarItemTemplate avatarItemTemplate, HeroData playerData)
        {
            int skillIndex = HeroManager.Singleton.GetHeroProperty(playerData, Constant.RoleProperties.HERO_FATE_LEVEL);
            string[] bigSkills = avatarItemTemplate.FateCombinSkillIdList.Split(';');

            normalSkill.SetData(avatarItemTemplate.NormalSkillId);
            // The fate level is used 1-based here. For example, with fate level 2 and a list
            // "1001;1002;1003", bigSkills[1] gives 1002. The chosen entry must parse as an int.
            bigSkill.SetData(int.Parse(bigSkills[skillIndex - 1]));

            Refresh();
            //点击后需要延迟一帧再刷新，否则显示异常
            GameUtils.DelayExcute(0.1f, Refresh);
        }
    }
}
