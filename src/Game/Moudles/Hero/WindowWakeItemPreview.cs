/*
 * Shows a preview list of awakening entries for one hero. OnShow expects Data to be a HeroData,
 * reads its awake id property and asks HeroAwakeManager for the matching preview list. That list
 * fills the UIWakePreviewItem rows. The confirm and close buttons both hide the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowWakeItemPreview : UIWindow
    {
        private UIList list;
        private SimpleButton closeBtn;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakePreview");
            list = FindChildComponent<UIList>("List");
            list.Initialize<UIWakePreviewItem>(5);
            closeBtn = FindChildComponent<SimpleButton>("SimpleButton_Close");
            closeBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(closeBtn.gameObject, OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // A direct cast: Data of any other type throws InvalidCastException, and null yields a
            // null heroData that is passed on to GetHeroProperty.
            var heroData = (HeroData) Data;
            var awake = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_AWAKE_ID);
            var preview = HeroAwakeManager.Singleton.GetAwakePreviewList(awake);
            list.SetDataProvider(preview, true, true);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
