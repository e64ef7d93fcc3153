/*
 * Preview window that lists every talent enhance of one avatar with its unlock state. OnShow feeds
 * the enhance list from FashionManager into a list of UIFashionPreviewItem rows and shows the
 * owned item's current enhance level.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class WindowFashionPreview : UIWindow
    {
        private UIList list;
        private SimpleLabel leveLabel;

        public WindowFashionPreview()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            list = FindChildComponent<UIList>("List");
            list.Initialize<UIFashionPreviewItem>(7);
            leveLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Level");

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.fashion, "enhancePreview");
            leveLabel.Title = Lang.GetValue(MoudleName.fashion, "currentEnhanceLevel");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // The cast requires Data to be a boxed int avatar id. The owned item data for that id
            // is read for the level label, and each row reads it too.
            int avatarId = (int)Data;
            list.SetDataProvider(FashionManager.Singleton.GetTanlentEnhanceListById(avatarId), true, true);
            CommonItemData commonItemData = FashionManager.Singleton.GetCommomItemData(avatarId);
            leveLabel.Content = commonItemData.level.ToString();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
