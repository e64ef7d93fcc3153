/*
 * Main fashion window with four tabs driven by a ToggleGroup: fashion, level up, recast and check.
 * Each tab owns a content panel, and the first three also share one ContentFashionInfo panel
 * passed into their Show, while the check tab hides it. OnSelectMenu is the one place that
 * switches tabs: it hides every panel, then shows the selected one. OnShow forces tab 0 each time
 * the window opens and enables the level up and recast tabs only when FashionManager reports an
 * owned fashion.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class WindowFashion : UIWindow
    {
        private ToggleGroup menuGroup;
        private SimpleButton[] btns;

        private ContentFashionInfo contentInfo;
        private ContentFashion contentFashion;
        private ContentLevelUp contentLevelUp;
        private ContentRecast contentRecast;
        private ContentCheck contentCheck;

        public WindowFashion()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            IsDisableRenderUIByOnHide = false;
            IsRenderUIByOnShow = true;

            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnSelectMenu;
            // Buttons are taken in child order, so the first four must be the fashion, level up,
            // recast and check tabs, matching the SelectIndex values used in OnSelectMenu.
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            btns[0].Label = Lang.GetValue(MoudleName.fashion, "btnFashion");
            btns[1].Label = Lang.GetValue(MoudleName.fashion, "btnLevelUp");
            btns[2].Label = Lang.GetValue(MoudleName.fashion, "btnRecast");
            btns[3].Label = Lang.GetValue(MoudleName.fashion, "btnCheck");

            // All content panels are built once under the window root and reused across shows;
            // OnDestroy destroys them.
            contentInfo = new ContentFashionInfo(ViewRoot.transform);
            contentFashion = new ContentFashion(ViewRoot.transform);
            contentLevelUp = new ContentLevelUp(ViewRoot.transform);
            contentRecast = new ContentRecast(ViewRoot.transform);
            contentCheck = new ContentCheck(ViewRoot.transform);

            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // When tab 0 is already selected, assigning 0 again may not raise OnChange, so the tab
            // is rebuilt by calling OnSelectMenu directly. Otherwise, changing the index drives
            // OnSelectMenu through the OnChange handler.
            if (menuGroup.SelectIndex == 0)
            {
                OnSelectMenu();
            }
            else
            {
                menuGroup.SelectIndex = 0;
            }

            // Level up and recast need an owned fashion; the fashion and check tabs stay enabled.
            btns[1].isEnabled = btns[2].isEnabled = FashionManager.Singleton.IsHaveFashion;
        }

        private void OnSelectMenu()
        {
            // Every panel is hidden first, so only the selected tab's panel is visible after the
            // switch.
            contentInfo.Hide();
            contentFashion.Hide();
            contentLevelUp.Hide();
            contentRecast.Hide();
            contentCheck.Hide();

            int selectIndex = menuGroup.SelectIndex;

            contentFashion.IsActive = selectIndex == 0;
            contentLevelUp.IsActive = selectIndex == 1;
            contentRecast.IsActive = selectIndex == 2;
            contentCheck.IsActive = selectIndex == 3;
            // The shared info panel is visible for tabs 0 to 2 and hidden for the check tab.
            contentInfo.IsActive = (selectIndex != 3);

            switch(menuGroup.SelectIndex)
            {
                case 0:
                    contentFashion.Show(contentInfo);
                    break;
                case 1:
                    contentLevelUp.Show(contentInfo);
                    break;
                case 2:
                    contentRecast.Show(contentInfo);
                    break;
                case 3:
                    contentCheck.Show();
                    break;
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Closing goes through JumpUIManager instead of hiding this window directly.
            JumpUIManager.Singleton.Jump(-1, 3800, -1);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            contentInfo.Destroy();
            contentFashion.Destroy();
            contentLevelUp.Destroy();
            contentRecast.Destroy();
            contentCheck.Destroy();
        }

        protected override void OnHide()
        {
            base.OnHide();

            // Hiding the window also hides every content panel, whichever tab was open.
            contentInfo.Hide();
            contentFashion.Hide();
            contentLevelUp.Hide();
            contentRecast.Hide();
            contentCheck.Hide();
        }
    }
}
