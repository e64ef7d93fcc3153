/*
 * A selectable day tab in the seven-day event window's day list. It shows the sub-group name and
 * disables clicks and greys the whole tab when the day is not clickable. A reminder flag appears
 * while the day still has rewards to receive. The background sprite and label colour follow the
 * selection state.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
    class UISevenDayItem : ListItem
    {
        private UISprite bgSprite;
        private UIPlus itemNameLabel;
        private UISprite remindFlag;
  

        public UISevenDayItem()
        {
            Load("SevenDay/UISevenDayItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bgSprite = FindChildComponent<UISprite>("Sprite_ItemBg");
            itemNameLabel = FindChildComponent<UIPlus>("Label_ItemName");
            remindFlag = FindChildComponent<UISprite>("RemindFlag");

        }

        protected override void OnData()
        {
            base.OnData();
            // Data is a CarnivalSubGroupInfoData, the value that the day list holds for this tab.
            var data = Data as CarnivalSubGroupInfoData;

            itemNameLabel.Text = data.name;
            // Turning off the collider stops the tab from being selected, and greying shows that
            // it is locked.
            ViewRoot.GetComponent<Collider>().enabled = data.clickable;
            StyleManager.Singleton.SetObjectGray(ViewRoot, !data.clickable);
            // receiveCount counts rewards still to be received. For example, 2 shows the flag and
            // 0 hides it.
            bool hasFlag = data.receiveCount > 0 ? true : false;
            remindFlag.gameObject.SetActive(hasFlag);
        }

        protected override void OnState()
        {
            base.OnState();
            bgSprite.spriteName = IsSelected ? "tab_left_focus" : "tab_left_grey";
            itemNameLabel.Color = IsSelected ? CSS.Styles.STYLE_TABDOWN_Label : CSS.Styles.STYLE_TABUP_Label;
        }
    }
}
