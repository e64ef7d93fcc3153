/*
 * Runs a plunder against a chosen target and plays back its outcome. OnShow takes the target id
 * from Data, disables the close and confirm buttons, starts level-up caching, sends the plunder
 * request and shows a loading state. When the server's multi-result notification arrives, the
 * handler records whether any attempt won a fragment and starts ResultEffect. ResultEffect adds
 * rows one at a time and stops at the first success. Only after playback does it enable the
 * buttons, re-request plunder info and set the result flag. Closing then runs the level-up display
 * and, if no fragment was won, toggles the treasure window.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    internal class WindowPlunderResult : UIWindow
    {
        private UIList resultList;
        private UIScrollView scrollView;
        private UIGrid grid;
        private IconButton closeBtn;
        private SimpleButton okBtn;
        /// <summary>
        /// Set from the latest result list; read by OnClose to decide whether to toggle the
        /// treasure window.
        /// </summary>
        private bool isGetChip = false;
        /// <summary>
        /// False from the start of a request until ResultEffect finishes; drives the enabled and
        /// gray state of both buttons.
        /// </summary>
        private bool isFinish = false;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.resultList = base.FindChildComponent<UIList>("ResultList");
            // Each row is a UIResultItem showing one plunder attempt.
            this.resultList.Initialize<UIResultItem>(5);
            this.scrollView = this.resultList.GetComponentInChildren<UIScrollView>();
            this.grid = this.resultList.GetComponentInChildren<UIGrid>();
            this.closeBtn = base.FindChildComponent<IconButton>("IconButton_Close");
            this.okBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Finish");
            this.okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            UIView.AddMouseClickEvent(this.closeBtn.gameObject, new EventHandler<EventArgs>(this.OnClose));
            UIView.AddMouseClickEvent(this.okBtn.gameObject, new EventHandler<EventArgs>(this.OnClose));
            // Paired with the UnSubscribe in OnDestroy, so the handler stays attached for the
            // window's whole lifetime.
            NotificationManager.Instance.Subscribe(NotificationType.GC_PLUNDER_MORE_RESULT, new NotificationManager.MsgCallback(this.GC_PLUNDER_MORE_RESULT));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PLUNDER_MORE_RESULT, new NotificationManager.MsgCallback(this.GC_PLUNDER_MORE_RESULT));
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Showing without Data sends nothing and leaves the previous results and button state
            // as they were.
            if (base.Data != null)
            {
                this.isFinish = false;
                this.closeBtn.isEnable = this.isFinish;
                this.okBtn.isEnabled = this.isFinish;
                StyleManager.Singleton.SetObjectGray(this.closeBtn.gameObject, !this.isFinish);
                // Data must be a boxed int; any other type throws an InvalidCastException here.
                int roleUUID = (int) base.Data;
                // Paired with WindowMainPlayerLevelUp.ShowLevelUp in OnClose, which runs only
                // after the results have been viewed.
                WindowMainPlayerLevelUp.StartCacheData();
                PlunderCGMessage.CG_START_PLUNDERING(roleUUID);
                // The list stays hidden until results arrive, so old rows are not shown under the
                // loading state.
                this.resultList.gameObject.SetActive(false);
                base.SetLoading(true, 5, true, false);
            }
        }

        private void GC_PLUNDER_MORE_RESULT(MessageObject eb)
        {
            base.SetLoading(false, 5, true, false);
            // MsgValue must be a List<PlunderDropInfoData>, one entry per attempt.
            List<PlunderDropInfoData> data = (List<PlunderDropInfoData>) eb.MsgValue;
            // Stops at the first attempt with a fragment, sets isGetChip and calls AddChip with
            // that debris id and 1. A list with no fragment leaves isGetChip false, and an empty
            // list leaves it unchanged. For example, debris values [0, 0, 7] give two false
            // passes, then true and AddChip(7, 1).
            foreach (PlunderDropInfoData info in data)
            {
                if (info.debris != 0)
                {
                    this.isGetChip = true;
                    PlunderManager.Singleton.AddChip(info.debris, 1);
                    break;
                }
                this.isGetChip = false;
            }
            this.resultList.gameObject.SetActive(true);
            // The full list is passed, but ResultEffect shows rows only up to and including the
            // first success.
            base.StartCoroutine(this.ResultEffect(data));
        }

        private IEnumerator ResultEffect(List<PlunderDropInfoData> plunderDropInfos)
        {
            // Grows by one entry per step and is set as the provider again each time, so rows
            // appear one at a time.
            List<PlunderDropInfoData> shownInfos = new List<PlunderDropInfoData>();
            int index = 0;
            this.scrollView.contentPivot = UIWidget.Pivot.Top;
            this.resultList.gameObject.SetActive(true);
            foreach (PlunderDropInfoData info in plunderDropInfos)
            {
                // The first two rows are anchored to the top; from the third row onward content is
                // anchored to the bottom, keeping the newest row in view.
                if (index == 2)
                {
                    this.scrollView.contentPivot = UIWidget.Pivot.Bottom;
                }
                shownInfos.Add(info);
                this.resultList.SetDataProvider<PlunderDropInfoData>(shownInfos, false, true);
                this.grid.repositionNow = true;
                this.scrollView.ResetPosition();
                // The short wait gives the grid frames to apply repositionNow before the second
                // ResetPosition measures the new layout.
                yield return new WaitForSeconds(0.1f);
                this.scrollView.ResetPosition();
                // A success ends playback right after its row, matching the break in the
                // notification handler, so later attempts are never shown.
                if (info.debris != 0)
                {
                    break;
                }
                index++;
                // One-second pause after each failed row, including the last one, before the next
                // row or the finishing steps.
                yield return new WaitForSeconds(1f);
            }
            // Reached after the last row or the first success; until this point the player cannot
            // close the window.
            this.isFinish = true;
            this.closeBtn.isEnable = this.isFinish;
            this.okBtn.isEnabled = this.isFinish;
            StyleManager.Singleton.SetObjectGray(this.closeBtn.gameObject, !this.isFinish);
            // Plunder info is re-requested and PlunderManager's result flag raised only once
            // playback has ended.
            PlunderCGMessage.CG_REQ_PLUNDER_INFO();
            PlunderManager.Singleton.IsPlunderResult = true;
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
            // The level-up display runs first; the treasure window is toggled only inside its
            // callback, and only when no fragment was won.
            WindowMainPlayerLevelUp.ShowLevelUp(true, delegate {
                if (!this.isGetChip)
                {
                    WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASURE, null);
                }
            });
        }
    }
}
