/*
 * Base window for a hero attribute panel with a title and a table of child rows. Whenever the
 * table repositions, the two background sprites are resized to fit the table's content, and
 * subclasses fill the table and call Refresh.
 */
using Assets.Scripts.Core.World.UI;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroBaseAttribute : UIWindow
    {
        protected UILabel titleLabel;
        protected UITable childTable;
        private Transform childTrans;

        private UISprite bg1Sprite;
        private UISprite bg2Sprite;

        /// <summary>
        /// Spacing values used by OnReposition: the gap below the inner background and the space
        /// above it within the outer one.
        /// </summary>
        private int gap12 = 15;
        private int startBg2 = 50;


        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            childTable = FindChildComponent<UITable>("ChildTable");

            // The table is optional; without it neither Refresh nor the resize hook does anything.
            if (childTable != null)
            {
                childTrans = childTable.transform;
                childTable.onReposition = OnReposition;
            }

            bg1Sprite = FindChildComponent<UISprite>("Sprite_Bg1");
            bg2Sprite = FindChildComponent<UISprite>("Sprite_Bg2");
        }

        protected void Refresh()
        {
            if (childTable != null) childTable.Reposition();
        }

        private void OnReposition()
        {
            // For example, content 200 high gives bg2 a height of 225 and bg1 a height of 50 + 225
            // + 15 = 290.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(childTrans);

            bg2Sprite.height = (int) bounds.size.y + 25;
            bg1Sprite.height = startBg2 + bg2Sprite.height + gap12;
        }
    }
}
