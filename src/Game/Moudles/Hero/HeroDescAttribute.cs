/*
 * A detail-window section that shows a hero template's description under a title looked up with
 * Lang.GetValue. OnInitComponents binds the description label, and SetData writes the template's
 * Desc into it and then calls the inherited Refresh.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroDescAttribute : HeroBaseAttribute
    {
        private UILabel descLabel;

        public HeroDescAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "descTitle");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
        }

        public void SetData(HeroTemplate heroTemplate)
        {
            descLabel.text = heroTemplate.Desc;
            Refresh();
        }
    }
}
