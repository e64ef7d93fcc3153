/*
 * The main window listing consume activities from ActivityModelLocator in a wrap-content list, and
 * the entry point that opens the selected one. On show, and on each GC_CONSUME_ACTIVITY or
 * GC_CONSUME_ACTIVITY_UPDATE_STATE notification, it sorts the shared list in place and binds it
 * again. SortList uses extraInfo as a temporary sort key: open activities go above closed ones,
 * and the one last entered goes above all. Selecting a row enables the entry button only for open
 * states. Entering checks the player level and opens the activity's own window.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowConsumeActivities : UIWindow
    {
        private SimpleButton entryButton;
        private UILabel titleLabel;
        private MyWrapContent wrapContent;
        private UISprite effSprite;
        
        public WindowConsumeActivities()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            entryButton = FindChildComponent<SimpleButton>("Entry_Btn");
            entryButton.Label = Lang.GetValue(MoudleName.consumeActivity, "entrybtnLab");
            titleLabel = FindChildComponent<UILabel>("Label_title");
            titleLabel.text = Lang.GetValue(MoudleName.consumeActivity, "title");
            wrapContent = FindChildComponent<MyWrapContent>("Wrap Content");
            // The wrap content calls OnSelect whenever the selection changes, and that keeps the
            // button and effect in step.
            wrapContent.OnSelect = this.OnSelect;
            effSprite = FindChildComponent<UISprite>("UIEffect");
            effSprite.transform.localScale = new UnityEngine.Vector3(1.6f, 1.5f);

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("IconButton_Help", OnHelp);
            AddChildMouseClickEvent("Entry_Btn", OnEntryHandle);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The handler ignores its message and only reads the model locator, so it can be
            // called directly with null.
            initConsumeActivity(null);

            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY", initConsumeActivity);
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", initConsumeActivity);
        }

        private void initConsumeActivity(MessageObject eb)
        {
            // The sort reorders the shared list itself. OnEntryHandle and isOpen index that same
            // list with SelectIndex, and that works only because the list and the wrap content
            // stay in the same order.
            SortList(ActivityModelLocator.Instance.consumeActivityList);
            wrapContent.SetData<ConsumeActivityInfoData, UIConsumeActivitesItem>(ActivityModelLocator.Instance.consumeActivityList);
        }

        private void SortList(List<ConsumeActivityInfoData> consumeList)
        {
            // Key pass: states 1 and 2 get key "2" and every other state gets "1".
            foreach (ConsumeActivityInfoData a in consumeList)
            {
                // An event marked "3" when it was entered is skipped by the key pass, so it keeps
                // its mark. A "3" key sorts above the "2" keys.
                if (a.extraInfo == "3")
                {
                    continue;
                }
                if (a.state == 1 || a.state == 2)
                {
                    a.extraInfo = "2";
                }
                else
                {
                    a.extraInfo = "1";
                }
            }
            consumeList.Sort(AutoCompare);
            // Every key is reset to "1" after sorting, so the "3" mark from OnEntryHandle affects
            // only one sort. Example: A(type 1, state 0), B(type 2, state 1), C(type 3, state 2,
            // just entered). The keys are 1, 2 and 3, giving C, B, A. The next sort keys B and C
            // both as 2 and orders them by type, giving B, C, A.
            foreach (ConsumeActivityInfoData a in consumeList)
            {
                a.extraInfo = "1";
            }
        }

        /// <summary>
        /// Orders by key descending, then by activityType ascending, and returns 0 only when both
        /// match. Inside SortList every key is "1", "2" or "3", so int.Parse succeeds.
        /// </summary>
        public static int AutoCompare(ConsumeActivityInfoData left, ConsumeActivityInfoData right)
        {
            int Lvalue = int.Parse(left.extraInfo);
            int Rvalue = int.Parse(right.extraInfo);
            if (Lvalue > Rvalue)
            {
                return -1;
            }
            else if (Lvalue < Rvalue)
            {
                return 1;
            }
            else
            {
                int LAcitivityType = left.activityType;
                int RAcitivityType = right.activityType;
                if (LAcitivityType < RAcitivityType)
                {
                    return -1;
                }
                else if (LAcitivityType > RAcitivityType)
                {
                    return 1;
                }
                return 0;
            }
        }

        private void OnEntryHandle(object sender, EventArgs e)
        {
            ConsumeActivityInfoData acitivityData = ActivityModelLocator.Instance.consumeActivityList[wrapContent.SelectIndex];
            // Below the open level, nothing is marked and a bubble shows the required level.
            if (PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL) >= acitivityData.openLevel)
            {
                // The entered activity is marked before its window opens, so the next sort, for
                // example after an update notification, puts it first.
                acitivityData.extraInfo = "3";
                int activityType = ActivityModelLocator.Instance.consumeActivityList[wrapContent.SelectIndex].activityType;
                // Types 1, 2 and 3 each open their own window. Any other type is still marked but
                // opens nothing.
                switch (activityType)
                {
                    case 1:
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_WISHINGTREE, null);
                        break;
                    case 2:
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_TREASUREHOLE, null);
                        break;
                    case 3:
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_ROTARYTABLE, null);
                        break;
                }
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.consumeActivity, "needLv", acitivityData.openLevel));
            }
        }

        private void OnSelect()
        {
            bool enabled = isOpen(wrapContent.SelectIndex);
            entryButton.isEnabled = enabled;
            effSprite.gameObject.SetActive(enabled);
        }

        private bool isOpen(int index)
        {
            int length = ActivityModelLocator.Instance.consumeActivityList.Count;
            // An index at or past the end counts as closed, so the button is disabled when nothing
            // valid is selected.
            if (length > index)
            {
                ConsumeActivityInfoData data = ActivityModelLocator.Instance.consumeActivityList[index];
                if (data.state == 1 || data.state == 2)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.consumeActivites);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Removing the subscriptions on hide stops a hidden window from sorting and binding
            // the list again.
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY", initConsumeActivity);
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", initConsumeActivity);
        }
    }
}
