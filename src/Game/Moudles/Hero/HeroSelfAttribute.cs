using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Legacy;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message.Sender;
using Assets.Scripts.Game.Moudles.EnemySelect;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Wrapper;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// Panel showing the hero's four base stats: HP, attack, physical defence and magic defence.
    /// </summary>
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

            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "attrubeTitle");

            hpItem = new UISelfAttrItem(FindChild("SelfAttr_Hp"));
            attackItem = new UISelfAttrItem(FindChild("SelfAttr_Attack"));
            phyDefense = new UISelfAttrItem(FindChild("SelfAttr_PhyDefense"));
            magicDefense = new UISelfAttrItem(FindChild("SelfAttr_MagicDefense"));

            hpItem.Name = PropertiesType.GetNameByKey(PropertiesType.HERO_MAX_HP);
            attackItem.Name = PropertiesType.GetNameByKey(PropertiesType.HERO_ATTACK);
            phyDefense.Name = PropertiesType.GetNameByKey(PropertiesType.HERO_PHY_DEF);
            magicDefense.Name = PropertiesType.GetNameByKey(PropertiesType.HERO_MAG_DEF);
        }

        /// <summary>
        /// A null heroData puts the panel in template mode, showing the template's Init values cast
        /// to int. If heroTemplate is also null, every value is 0. Otherwise the values come from
        /// the live hero properties.
        /// </summary>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            bool tempMode = heroData == null;
            hpItem.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitHp) : HeroManager.Singleton.GetHeroProperty(heroData, PropertiesType.HERO_MAX_HP);
            attackItem.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitAtk) : HeroManager.Singleton.GetHeroProperty(heroData, PropertiesType.HERO_ATTACK);
            phyDefense.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitPhyDef) : HeroManager.Singleton.GetHeroProperty(heroData, PropertiesType.HERO_PHY_DEF);
            magicDefense.Value = tempMode == true ? (int)(heroTemplate == null ? 0 : heroTemplate.InitMagDef) : HeroManager.Singleton.GetHeroProperty(heroData, PropertiesType.HERO_MAG_DEF);
        }
    }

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
        /// Write-only. Any value is shown through ToString, and a null value throws.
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
