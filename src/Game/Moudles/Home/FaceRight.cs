/*
 * Drives the right-hand panel of the home screen, with a mail button and a task button. A
 * GC_HAS_NEW_MAIL notification raises the mail button's new-mail marker, and opening the mail
 * window clears it. Two task reminder flags combine into one marker on the task button, and each
 * change is also passed to the task window's tabs when that window exists.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Task;
using Assets.Scripts.Game.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class FaceRight : UIWindow
    {
        private UIWithNewFlagBtnItem mailItem;
        private UISprite remindFlagTask;
        /// <summary>
        /// Kept as separate flags so the single task marker stays shown while either kind still
        /// needs attention.
        /// </summary>
        private bool task_daily;
        private bool task_achievement;

        public FaceRight(GameObject rightObj)
        {
            this.ViewRoot = rightObj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            mailItem = new UIWithNewFlagBtnItem(FindChild("Mail", null));
            mailItem.ItemClicked += new Action(OnMail);
            AddChildMouseClickEvent("Task", OnTask);
            remindFlagTask = this.FindChildComponentByPath<UISprite>("Task/RemindFlag");
            // Hidden at start; only SetTaskFlagState shows it again.
            remindFlagTask.gameObject.SetActive(false);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HAS_NEW_MAIL, OnHasNewMailHandler);
        }

        private void OnHasNewMailHandler(MessageObject eb)
        {
            this.mailItem.ShowNewFlag(true);
        }

        private void OnTask(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_TASK;
        }

        private void OnMail()
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_MAIL;
            // Opening the mail window counts as seeing the mail, so the new-mail marker is
            // cleared.
            this.mailItem.ShowNewFlag(false);
        }

        public void SetTaskFlagState(int index, bool state)
        {
            // Index 0 sets the daily flag and 1 the achievement flag; any other index changes
            // neither but still refreshes the marker and is passed on to the task window.
            switch (index)
            {
                case 0:
                    task_daily = state;
                    break;
                case 1:
                    task_achievement = state;
                    break;
            }

            // For example, SetTaskFlagState(0, false) while the achievement flag is true keeps the
            // marker visible.
            remindFlagTask.gameObject.SetActive(task_daily || task_achievement);

            WindowTask windowTask = (WindowTask)WindowManager.GetWindow(WindowType.WINDOW_TASK);
            // GetWindow can return null when there is no task window yet, and then only this
            // panel's marker is updated.
            if (windowTask != null)
            {
                windowTask.SetTaskTabFlagState(index, state);
            }

        }
    }
}
