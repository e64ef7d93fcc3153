/*
 * Shows the stat bonuses from awakening in four UISelfAttrItem rows, named once at init from
 * PropertiesType keys 301, 302, 304 and 306. SetData takes the list HeroAwakeManager returns for
 * the hero's uuid and assigns it by position.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroWakeSkillAttribute : HeroBaseAttribute
    {
        private UISelfAttrItem hpItem;
        private UISelfAttrItem attackItem;
        private UISelfAttrItem phyDefense;
        private UISelfAttrItem magicDefense;

        public HeroWakeSkillAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeAttrTitle");
            hpItem = new UISelfAttrItem(FindChild("SelfAttr_Hp"));
            attackItem = new UISelfAttrItem(FindChild("SelfAttr_Attack"));
            phyDefense = new UISelfAttrItem(FindChild("SelfAttr_PhyDefense"));
            magicDefense = new UISelfAttrItem(FindChild("SelfAttr_MagicDefense"));

            hpItem.Name = PropertiesType.GetNameByKey(301);
            attackItem.Name = PropertiesType.GetNameByKey(302);
            phyDefense.Name = PropertiesType.GetNameByKey(304);
            magicDefense.Name = PropertiesType.GetNameByKey(306);
        }

        public void SetData(HeroData heroData)
        {
            // heroData must be non-null. The list must hold at least four values: index 0 goes to
            // hpItem, 1 to attackItem, 2 to phyDefense and 3 to magicDefense. A shorter list makes
            // the indexing throw ArgumentOutOfRangeException.
            List<int> wakeAttrs = HeroAwakeManager.Singleton.GetHeroWakeAttrs(heroData.uuid);
            hpItem.Value=wakeAttrs[0];
            attackItem.Value = wakeAttrs[1];
            phyDefense.Value = wakeAttrs[2];
            magicDefense.Value = wakeAttrs[3];
        }
    }
}
