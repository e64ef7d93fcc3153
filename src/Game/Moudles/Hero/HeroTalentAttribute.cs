/*
 * Lists a hero's talent skills, one per TalentSkill entry of the template, in a pool of
 * UITalentSkillItem rows under the base class's childTable; extra rows are hidden. A talent shows
 * as open when the hero's property 606 reaches its OpenLevel. Open and closed rows differ only in
 * the descLabel style. UITalentSkillItem also has a plain text overload, which
 * HeroWakeTalentAttribute uses for awakening talents.
 */
using System.Collections.Generic;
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
    class HeroTalentAttribute : HeroBaseAttribute
    {
        private List<UITalentSkillItem> itemList = new List<UITalentSkillItem>();
        public HeroTalentAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "talentTitle");
        }

        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            int index = 0;
            foreach (var skillTemp in heroTemplate.TalentSkill)
            {
                UITalentSkillItem skillItem;

                // Rows are created on demand and kept in itemList, so the pool only grows and
                // later calls reuse rows by index.
                if (index >= itemList.Count)
                {
                    skillItem = new UITalentSkillItem();
                    skillItem.Show(childTable.transform);
                    itemList.Add(skillItem);
                }
                else
                {
                    skillItem = itemList[index]; 
                    skillItem.IsActive = true;
                }

                // Without HeroData every talent is closed. E.g. a property 606 value of 30 opens
                // talents with OpenLevel 30 or less and leaves one at 40 closed.
                bool isOpen = heroData != null ? HeroManager.Singleton.GetHeroProperty(heroData, 606) >= skillTemp.OpenLevel : false;
                skillItem.SetData(skillTemp, isOpen);

                index++;
            }

            // Hide rows left over from a hero with more talents.
            for ( ; index < itemList.Count; index++)
            {
                UITalentSkillItem skillItem = itemList[index];
                skillItem.IsActive=false;
            }

            Refresh();
        }
    }
    class UITalentSkillItem : UIView
    {
        private SimpleLabel skillNameLabel;
        private UIPlus descLabel;
        public UITalentSkillItem()
        {
            Load("Hero/UITalentSkillItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            skillNameLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Skill");
            descLabel = FindChildComponent<UIPlus>("ContentLabel");
        }

        /// <summary>
        /// Content is the skill description followed by the localized "talentActive" text, with
        /// OpenLevel filled in.
        /// </summary>
        public void SetData(TalentSkillTemp talentSkillTemp, bool isOpen)
        {
            var passiveSkillTemplate = SkillManager.Singleton.GetSkillTemplate(talentSkillTemp.SkillId);
            // A missing template returns before any field changes, so the row keeps what it showed
            // last and stays visible.
            if (passiveSkillTemplate == null)
            {
                Debug.LogWarning("this passiveSkillTemplate is null");
                return;
            }
            skillNameLabel.Title = string.Format("[{0}]", passiveSkillTemplate.Name);
            skillNameLabel.Content = passiveSkillTemplate.Desc+Lang.GetValue(MoudleName.heroWindow, "talentActive", talentSkillTemp.OpenLevel);
            descLabel.Color = isOpen ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_GRAY_Label;
            
        }

        /// <summary>
        /// For rows without a skill template; the caller supplies the full title and description.
        /// </summary>
        public void SetData(string name,string desc, bool isOpen)
        {
            skillNameLabel.Title = name;
            skillNameLabel.Content = desc;
            descLabel.Color = isOpen ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_GRAY_Label;
        }
    }
}
