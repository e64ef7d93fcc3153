/*
 * Help window that takes a HelpType in Data, looks up its help model, and lists each child entry
 * as a HelpCommonItem in a table inside a scroll view. Items are pooled across shows: existing
 * ones are reused and reactivated, new ones are created only when more are needed, and surplus
 * ones are hidden.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.HelpWindow
{
    class WindowCommonHelp : UIWindow
    {
        private UILabel titleLabel;
        private UITable table;
        private UIScrollView scrollView;
        /// <summary>
        /// Item pool kept for the window's lifetime; entries are hidden, never removed.
        /// </summary>
        private List<HelpCommonItem> itemList;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Close", OnClose);

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            itemList = new List<HelpCommonItem>();
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Data must be a boxed HelpType; any other value makes the cast throw.
            HelpType type = (HelpType) Data;
            HelpModel model = Help.Singleton.GetHelpModel(type);
            
            titleLabel.text = model.title;

            int index = 0;
            // Pool size before this show; for example, 5 pooled items and 3 children reuse items
            // 0-2 and hide 3-4, while 2 pooled items and 3 children create one new item.
            int count = itemList.Count;
            foreach (var childModel in model.childs)
            {
                HelpCommonItem item;
                if (index < count)
                {
                    item = itemList[index];
                    item.IsActive = true;
                }
                else
                {
                    item = new HelpCommonItem();
                    itemList.Add(item);

                    item.Show(table.transform);
                }
                item.SetData(childModel);
                index++;
            }

            for (; index < count; index++)
            {
                itemList[index].IsActive = false;
            }
            
            // Repositions now, then again after 0.1 seconds together with a scroll reset to the
            // start of the list.
            table.repositionNow = true;
            GameUtils.DelayExcute(0.1f, () =>
            {
                table.repositionNow = true;
                scrollView.ResetPosition();
            });
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
