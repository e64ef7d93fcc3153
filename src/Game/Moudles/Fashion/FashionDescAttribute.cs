/*
 * Shows the description section of the fashion detail panel. It binds to an existing view root,
 * takes its title from the hero window's language table, and fills a single label from the avatar
 * item template.
 */
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class FashionDescAttribute : HeroBaseAttribute
    {
        private UILabel descLabel;

        public FashionDescAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "descTitle");

            descLabel = FindChildComponent<UILabel>("Label_Desc");
        }

        public void SetData(AvatarItemTemplate avatarItemTemplate)
        {
            // Refresh runs after the label is set, so whatever it recomputes sees the new
            // description.
            descLabel.text = avatarItemTemplate.Desc;
            Refresh();
        }
    }
}
