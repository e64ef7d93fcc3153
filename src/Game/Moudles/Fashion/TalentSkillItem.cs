/*
 * Builds one talent row for the fashion panels by loading its own prefab. The row is filled either
 * from an enhance template, through the skill it points to, or from a plain name and description.
 * In both cases the description colour marks whether the talent is unlocked: yellow when open,
 * gray when not.
 */
using UnityEngine;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class TalentSkillItem : UIView
    {
        private SimpleLabel skillNameLabel;
        private UIPlus descLabel;

        public TalentSkillItem()
        {
            // The prefab is loaded as soon as the item is constructed. Callers such as
            // FashionTalentAttribute then parent it with Show.
            Load("Fashion/UITalentSkillItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            skillNameLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Skill");
            descLabel = FindChildComponent<UIPlus>("ContentLabel");
        }

        public void SetData(AvatarEnhanceTemplate avatarEnhanceTemplate, bool isOpen)
        {
            SkillTemplate skillTemplate = SkillManager.Singleton.GetSkillTemplate(avatarEnhanceTemplate.SkillId);
            // When the skill is unknown, the row keeps whatever text and colour it had before,
            // including on a reused pooled row.
            if (skillTemplate == null)
            {
                Debug.LogWarning("this AvatarEnhanceTemplate is null");
                return;
            }

            skillNameLabel.Title = string.Format("[{0}]", skillTemplate.Name);
            // The content is the skill description followed by the localized unlock tip, formatted
            // with the required enhance level.
            skillNameLabel.Content = skillTemplate.Desc + Lang.GetValue(MoudleName.fashion, "openLevelTip", avatarEnhanceTemplate.EnhanceLevel);
            descLabel.Color = isOpen ? CSS.Styles.STYLE_YELLOW_TEXT1_Label : CSS.Styles.STYLE_GRAY_Label;
        }

        /// <summary>
        /// Overload for rows whose text does not come from a skill template.
        /// </summary>
        public void SetData(string name, string desc, bool isOpen)
        {
            skillNameLabel.Title = name;
            skillNameLabel.Content = desc;
            descLabel.Color = isOpen ? CSS.Styles.STYLE_YELLOW_TEXT1_Label : CSS.Styles.STYLE_GRAY_Label;
        }
    }
}
