/*
 * Provides the list row for awakening items, using the same Bag/Item_Bag prefab as the ordinary
 * item row. OnInitComponents binds the widgets and sets the button caption once. OnData fills the
 * name, colour, description, count, icon and frame from the awake-item template looked up by
 * templateId. The frame opens the acquisition-source window for that item, and the button opens
 * the break window; both use the templateId.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Moudles.Bag
{
    class UIAwakeItem : ListItem
    {
        private Image iconImage;
        private UISprite frameSprite;
        private SimpleButton useBtn;
        private UIPlus namePlus;
        private UILabel itemCountLabel;
        private UILabel descLabel;

        private AwakeItemMsgInfoData awakeItemMsgInfo;


        public UIAwakeItem()
        {
            Load("Bag/Item_Bag");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconImage = FindChildComponent<Image>("Image_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            useBtn = FindChildComponent<SimpleButton>("SimpleButton_Use");
            namePlus = FindChildComponent<UIPlus>("Label_Name");
            itemCountLabel = FindChildComponent<UILabel>("Label_LeftCount");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            // Every awake row shows the same caption, so it is set once here rather than per data
            // as ItemBag does.
            useBtn.Label = Lang.GetValue(MoudleName.bag,"btnWakeBreak");
            UIView.AddMouseClickEvent(frameSprite.gameObject, OnClickItem);
            UIView.AddMouseClickEvent(useBtn.gameObject, OnClickBreak);
        }

        protected override void OnData()
        {
            base.OnData();
            awakeItemMsgInfo = Data as AwakeItemMsgInfoData;
            // The template is only used for display and is not stored. The click handlers need
            // nothing but awakeItemMsgInfo.templateId.
            var template = ItemManager.Singleton.GetAwakeItemTemplate(awakeItemMsgInfo.templateId);
            namePlus.Text = template.Name;
            namePlus.Color = ColorType.GetColorByStar(template.Star);
            descLabel.text = template.Desc;
            itemCountLabel.text = awakeItemMsgInfo.count.ToString();
            iconImage.Source = ResourcePath.GetItemImage(template.IconId.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
        }

        private void OnClickItem(object sender, EventArgs e)
        {
            // Uses the AwakeItem reward type, so the source lookup is for an awakening item rather
            // than an ordinary item with the same id.
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.AwakeItem, awakeItemMsgInfo.templateId,0);
        }

        private void OnClickBreak(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WAKEITEM_BREAK,awakeItemMsgInfo.templateId);
        }
    }
}
