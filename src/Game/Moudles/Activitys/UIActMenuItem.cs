/*
 * Renders one entry of the activity menu list: its icon, a reminder flag and a highlight for the
 * selected entry. OnData reads an ActivityData, and OnState follows the list's selection.
 */
using UnityEngine;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    class UIActMenuItem : ListItem
    {
        private Image itemImage;
        private UISprite selectSprite;
        private UISprite remindFlag;


        public UIActMenuItem()
            : base()
        {
            Load("Activitys/UIActMenuItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = this.FindChildComponent<Image>("Image_Icon");
            selectSprite = this.FindChildComponent<UISprite>("Sprite_Select");
            remindFlag = this.FindChildComponent<UISprite>("RemindFlag");
        }


        protected override void OnData()
        {
            base.OnData();

            ActivityData menuData = Data as ActivityData;
            // An icon value of 1 is replaced by 100000 before the icon path is built; other values
            // are used as they are.
            itemImage.Source = ResourcePath.GetActivityIcon(menuData.icon == 1 ? 100000 : menuData.icon);

            // The flag shows only while remindCount is positive; zero or negative hides it.
            if (menuData.remindCount > 0)
            {
                this.remindFlag.gameObject.SetActive(true);
            }
            else
            {
                this.remindFlag.gameObject.SetActive(false);
            }
        }

        protected override void OnState()
        {
            base.OnState();
            // Runs on selection changes, so the highlight tracks IsSelected.
            selectSprite.gameObject.SetActive(this.IsSelected);
        }
    }
}
