/*
 * Shows a hero's hp, attack, physical defense and magic defense in named rows; a hero with data
 * gets its values from HeroManager, while without hero data the rows fall back to the template's
 * initial values, or 0 when the template is also null.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroSelfAttribute : HeroBaseAttribute
    {
        private UISelfAttrItem hpItem;
        private UISelfAttrItem attackItem;
        private UISelfAttrItem phyDefense;
        private UISelfAttrItem magicDefense;

        public HeroSelfAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            // titleLabel is set up by the base class's OnInitComponents, so the base call must run
            // first.
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "attrubeTitle");

            hpItem = new UISelfAttrItem(FindChild("SelfAttr_Hp"));
            attackItem = new UISelfAttrItem(FindChild("SelfAttr_Attack"));
            phyDefense = new UISelfAttrItem(FindChild("SelfAttr_PhyDefense"));
            magicDefense = new UISelfAttrItem(FindChild("SelfAttr_MagicDefense"));

            hpItem.Name = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            attackItem.Name = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            phyDefense.Name = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
            magicDefense.Name = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);
        }

        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            // A null heroData selects template mode; template values are cast to int, while
            // HeroManager values are shown as returned.
            bool tempMode = heroData == null;
            hpItem.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitHp) : HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            attackItem.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitAtk) : HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            phyDefense.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitPhyDef) : HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
            magicDefense.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitMagDef) : HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);
        }
    }

    /// <summary>
    /// One name and value row bound to the Label_SelfAttName and Label_SelfAttrValue children of
    /// its root.
    /// </summary>
    class UISelfAttrItem : UIView
    {
        private UILabel nameLabel;
        private UILabel valueLabel;

        public UISelfAttrItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = FindChildComponent<UILabel>("Label_SelfAttName");
            valueLabel = FindChildComponent<UILabel>("Label_SelfAttrValue");
        }

        public string Name
        {
            get
            {
                return nameLabel.text;
            }
            set
            {
                nameLabel.text = value;
            }
        }

        /// <summary>
        /// Write-only; any value is shown through its ToString form.
        /// </summary>
        public object Value
        {
            set
            {
                valueLabel.text = value.ToString();
            }
        }
    }
}
