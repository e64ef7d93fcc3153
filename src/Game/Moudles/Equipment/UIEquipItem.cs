/*
 * List row for an owned equipment instance, loaded from the UIEquipmentItem prefab. OnData takes a
 * CommonItemData and draws the shared visuals with the instance, so the star strip can appear. It
 * also shows the level, which hero wears the item, the level-scaled attributes in two aligned
 * columns, and the refine level. The row click and the upgrade button both open the detail view
 * for the same cached item and template, differing only in the mode value passed.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Hero;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class UIEquipItem : UIEquipBaseItem
    {
        private UILabel levelLabel;
        /// <summary>
        /// The owner text. Its container, userObj, is hidden when no hero wears the item.
        /// </summary>
        private UILabel userLabel;
        private UnityEngine.GameObject userObj;
        /// <summary>
        /// Attribute names go in the left column and values in the right, so each line of one
        /// matches the same line of the other.
        /// </summary>
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;
        private UILabel refineLabel;
        private SimpleButton upBtn;
        private CommonItemData commonItemData;
        private EquipItemTemplate equipItemTemplate;
        public UIEquipItem()
        {
            Load("Equipment/UIEquipmentItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            userLabel = FindChildComponent<UILabel>("Label_User");
            userObj = FindChild("User");
            attrLeftLabel = FindChildComponent<UILabel>("Label_AttLeft");
            attrRightLabel = FindChildComponent<UILabel>("Label_AttRight");
            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");
            upBtn = FindChildComponent<SimpleButton>("SimpleButton_Up");
            upBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnUpgrade"); 
            AddMouseClickEvent(ViewRoot, OnClickItem);
            AddMouseClickEvent(upBtn.gameObject, OnClickUp);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is expected to be a CommonItemData.
            commonItemData = Data as CommonItemData;
            equipItemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(commonItemData.templateId);
            SetData(equipItemTemplate, false, commonItemData);
            levelLabel.text = commonItemData.level.ToString();
            //装备归属
            HeroData heroData = EquipManager.Singleton.GetHeroWearEquip(commonItemData);
            userObj.SetActive(heroData != null);
            if (heroData != null)
            {
                var template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                // The owner name is built from the hero's improve level, its template name and
                // whether it is the player hero, then coloured by the hero template's star.
                var isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData); 
                var improveLevel = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_IMPROVE_LEVEL);
                userLabel.text = Lang.GetValue(MoudleName.equipWindow, "clothing", ColorType.GetColorByStar(template.Star, HeroManager.Singleton.GetHeroName(improveLevel, template.Name, isPlayerHero)));
            }
            //属性
            var attrDic = EquipManager.Singleton.GetEquipLevelAttrs(commonItemData.level, equipItemTemplate);
            // Both columns are cleared first because the loop appends to them, and recycled rows
            // would otherwise keep earlier text.
            attrLeftLabel.text = string.Empty; attrRightLabel.text = string.Empty;
            int index = 0; 
            int count = attrDic.Count;
            foreach (var item in attrDic)
            {
                attrLeftLabel.text += PropertiesType.GetNameByKey(item.Key) + ":";
                attrRightLabel.text += PropertiesType.GetAttrValue(item.Key, item.Value);
                // A newline goes after every entry except the last. Two attributes give
                // "Atk:\nDef:" on the left and "100\n50" on the right.
                if (index < count - 1)
                {
                    attrLeftLabel.text += "\n"; 
                    attrRightLabel.text += "\n";
                }
                ++index;
            }
            //洗练等级
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", commonItemData.refineLevel); 
        }

        private void OnClickItem(object sender, System.EventArgs e)
        {
            // Mode 0 is used for a plain row click.
            EquipDetailManager.Singleton.OpenEquipDetail(commonItemData, equipItemTemplate, 0);
        }

        private void OnClickUp(object sender, System.EventArgs e)
        {
            // The upgrade button passes mode 1 for the same item and template.
            EquipDetailManager.Singleton.OpenEquipDetail(commonItemData, equipItemTemplate, 1);
        }
    }
}
