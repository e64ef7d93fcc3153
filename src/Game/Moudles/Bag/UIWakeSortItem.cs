/*
 * Shows one awakening item as a clickable slot. SetData looks up the item's template by id to
 * choose the star-based frame and the icon, and shows the down arrow only on the current slot.
 * SetCallBack stores a position that is passed back on click. Callers make both calls for each
 * slot; the view keeps no list of its own.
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
namespace Assets.Scripts.Game.Moudles.Bag
{
    class UIWakeSortItem : UIView
    {
        private Image itemImage;
        private UISprite frameSprite;
        private UISprite arrowSprite;

        private Action<int> onClickAction;
        private int index;

        public UIWakeSortItem(GameObject gameObject)
        {
            ViewRoot = gameObject;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = FindChildComponent<Image>("Icon");
            frameSprite = FindChildComponent<UISprite>("Frame");
            arrowSprite = FindChildComponent<UISprite>("Sprite_Down");
            // The whole root object is the click target, so a tap anywhere on the slot reports the
            // stored index.
            AddMouseClickEvent(ViewRoot, OnClickItem);
        }
        
        /// <summary>
        /// The index is returned unchanged; for example, SetCallBack(handler, 2) makes a click call
        /// handler(2).
        /// </summary>
        public void SetCallBack(Action<int> onAction, int index)
        {
            onClickAction = onAction;
            this.index = index;
        }

        public void SetData(int costId, bool isCurrent)
        {
            AwakeItemTemplate costItemTemplate = ItemManager.Singleton.GetAwakeItemTemplate(costId);
            frameSprite.spriteName = ColorType.GetFrameByStar(costItemTemplate.Star);
            itemImage.Source = ResourcePath.GetItemImage(costItemTemplate.IconId.ToString());
            arrowSprite.gameObject.SetActive(isCurrent);  
        }
        
        private void OnClickItem(Object sender, EventArgs e)
        {
            // If no callback has been registered, a click does nothing.
            if (onClickAction != null)
                onClickAction(index);
        }
    }
}
