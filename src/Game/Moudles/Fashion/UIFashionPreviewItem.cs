/*
 * List item for the enhance preview window. The list binds each row to an AvatarEnhanceTemplate,
 * and the row shows that talent's skill name and description. Whether the talent is unlocked is
 * judged against the level of the player's owned copy of the avatar, fetched from FashionManager
 * on each bind.
 */
using UnityEngine;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class UIFashionPreviewItem : ListItem
    {
        private UILabel nameLabel;
        private UIPlus descLabel;

        public UIFashionPreviewItem()
        {
            Load("Fashion/UIFashionPreviewItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = FindChildComponent<UILabel>("Label_Name");
            descLabel = FindChildComponent<UIPlus>("Label_Desc");
        }

        protected override void OnData()
        {
            base.OnData();

            // Data is expected to be an AvatarEnhanceTemplate. The owned item data for its avatar
            // is then read directly, so the row relies on that data being present.
            AvatarEnhanceTemplate avatarEnhanceTemplate = Data as AvatarEnhanceTemplate;
            CommonItemData commonItemData = FashionManager.Singleton.GetCommomItemData(avatarEnhanceTemplate.AvatarId);

            // For example, an owned level of 4 against an EnhanceLevel of 5 gives a gray, locked
            // row.
            bool isOpen = commonItemData.level >= avatarEnhanceTemplate.EnhanceLevel;
            SkillTemplate skillTemplate = SkillManager.Singleton.GetSkillTemplate(avatarEnhanceTemplate.SkillId);
            // With no skill template, the labels keep their previous contents.
            if(skillTemplate != null)
            {
                nameLabel.text = string.Format("[{0}]", skillTemplate.Name);
                descLabel.Text = skillTemplate.Desc + Lang.GetValue(MoudleName.fashion, "openLevelTip", avatarEnhanceTemplate.EnhanceLevel);
                descLabel.Color = isOpen ? CSS.Styles.STYLE_YELLOW_TEXT1_Label : CSS.Styles.STYLE_GRAY_Label;
            }
        }
    }
}
