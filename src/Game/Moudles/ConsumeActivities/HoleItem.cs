/*
 * Clickable cell view for the treasure-hole board. It loads its prefab under the given parent and
 * shows a sprite chosen by the bound grid template's type. On click it toggles the hole-info
 * window with that template. SetGridData has to run before any click, because the click handler
 * reads the stored template.
 */
namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Template.Richman;
    using System;
    using UnityEngine;

    public class HoleItem : UIView
    {
        private UISprite blockTypeSprite;
        private RichmanGridTemplate gridTemplate;

        public HoleItem(Transform transform)
        {
            base.Load("ConsumeActivities/TreasureHole/HoleItem", null);
            base.ViewRoot.gameObject.transform.parent = transform;
        }

        private void OnClickedEvent(object sender, EventArgs e)
        {
            // Cells with GridType 0 open nothing; any other type passes the whole template to the
            // info window.
            if (gridTemplate.GridType != 0)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_HOLEINFO, gridTemplate);
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.blockTypeSprite = this.FindChildComponent<UISprite>("sprite_typeBlock", null);
            base.AddChildMouseClickEvent("Collider_block", new EventHandler<EventArgs>(this.OnClickedEvent));
        }

        public void SetGridData(RichmanGridTemplate template)
        {
            this.gridTemplate = template;
            if (this.gridTemplate != null)
            {
                // The sprite name comes from the type, e.g. GridType 3 gives "type_3". A null
                // template leaves the previous sprite in place.
                this.blockTypeSprite.spriteName = "type_" + this.gridTemplate.GridType;
            }
        }

        public void SetPosition(Vector3 pos)
        {
            base.ViewRoot.gameObject.transform.localPosition = pos;
        }
    }
}
