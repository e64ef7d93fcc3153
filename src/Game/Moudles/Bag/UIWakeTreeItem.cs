/*
 * Renders one cost entry of an awakening recipe: the item's frame and icon, a have/need count, and
 * either a progress line width or an arrow sprite. Callers fill it through one of the two SetData
 * overloads. They also register a click callback, which receives the AwakeCostItem from the latest
 * SetData call. Owned counts are read from ItemManager on each SetData call, so the label is only
 * as current as the last call.
 */
using System;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Object = System.Object;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.awake;
using static CSS;
namespace Assets.Scripts.Game.Moudles.Bag
{
    internal class UIWakeTreeItem : UIView
    {
        private Image itemImage;
        private UIPlus countLabel;
        private UISprite frameSprite;
        private UISprite hLineSprite;
        private UISprite arrowSprite;

        private Action<AwakeCostItem> onClickAction;
        /// <summary>
        /// Stays null until SetData runs, so a click before then passes null to the callback.
        /// </summary>
        private AwakeCostItem costItem;

        public UIWakeTreeItem(GameObject gameObject)
        {
            ViewRoot = gameObject;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = FindChildComponent<Image>("Icon");
            frameSprite = FindChildComponent<UISprite>("Frame");
            countLabel = FindChildComponent<UIPlus>("Count");
            hLineSprite = FindChildComponent<UISprite>("Sprite_HLine");
            arrowSprite = FindChildComponent<UISprite>("Sprite_Arrow");
            AddMouseClickEvent(ViewRoot, OnClickItem);

        }

        public void SetData(AwakeCostItem costItem, bool isCurrent = false, int width = 0)
        {
            this.costItem = costItem;
            AwakeItemTemplate costItemTemplate = ItemManager.Singleton.GetAwakeItemTemplate(costItem.ItemId);
            frameSprite.spriteName = ColorType.GetFrameByStar(costItemTemplate.Star);
            itemImage.Source = ResourcePath.GetItemImage(costItemTemplate.IconId.ToString());

            // The Unity object test is false for a missing or destroyed sprite, so prefabs without
            // Sprite_HLine skip this step. The width is applied only in progress mode.
            if (isCurrent && hLineSprite) //如果是进度表现
            {
                hLineSprite.width = width;
            }
            int count = ItemManager.Singleton.GetAwakeItemCountByTemplateId(costItem.ItemId);
            // Example: owning 2 of a required 5 shows "2/5" in red; owning 5 or more shows it in
            // white.
            countLabel.Text = string.Format("{0}/{1}",count,costItem.ItemCount);
            countLabel.Color = count < costItem.ItemCount ? Styles.STYLE_RED_Label : Styles.STYLE_WHITE_Label;
        }

        /// <summary>
        /// Fills the entry without progress mode, so the line width is left as it was. Then it
        /// picks the arrow sprite: states -1 and 1 use "line_3", and any other value uses "line_2".
        /// </summary>
        internal void SetData(AwakeCostItem costItem, int arrowState)
        {
            SetData(costItem, false, 0);
            if (arrowState == -1 || arrowState == 1)
            arrowSprite.spriteName = "line_3";
            else
            arrowSprite.spriteName = "line_2";
            // Resizes the sprite to the native size of the newly assigned image.
            arrowSprite.MakePixelPerfect();
        }

        public void SetCallBack(Action<AwakeCostItem> onAction)
        {
            onClickAction = onAction;
        }

        private void OnClickItem(Object sender, EventArgs e)
        {
            if (onClickAction != null)
                onClickAction(costItem);
        }
    }
}
