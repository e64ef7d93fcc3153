/*
 * A list entry for one VIP level button. OnData labels it with "VIP" followed by the int held in
 * Data. OnState switches the background sprite between a selected image and a normal image
 * whenever the selection changes.
 */
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class UIVipBtnItem : ListItem
    {
        private UILabel vipContent;
        private UISprite bgSprite;

        public UIVipBtnItem()
        {
            this.Load("Activitys/UIVipBtn");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.vipContent = this.FindChildComponent<UILabel>("Content");
            this.bgSprite = this.ViewRoot.GetComponentInChildren<UISprite>();
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is unboxed as an int, so any list that feeds this item must supply ints.
            // WindowVipWeekPack supplies 0 up to the maximum level.
            int viplv = (int)this.Data;
            this.vipContent.text = "VIP" + viplv;
        }

        protected override void OnState()
        {
            base.OnState();
            this.bgSprite.spriteName = this.IsSelected ? "icon_vip_f" : "icon_vip";
            // MakePixelPerfect resizes the sprite to the native size of whichever image was just
            // chosen.
            this.bgSprite.MakePixelPerfect();
        }
    }
}
