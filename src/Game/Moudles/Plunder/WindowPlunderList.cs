/*
 * Lists the players that can be plundered for one treasure template and shows the player's
 * protection time and endurance. OnData takes the template id from Data, hides the list and sends
 * CG_LOOT_DEBRIS. The GC_CANLOOT_ROLELIST reply then shows the list filled with
 * PlunderRoleInfoData rows. The change button repeats that request and starts a named cooldown
 * clock that disables the button until it completes. The protection time follows the
 * PLUNDER_AVOID_CLOCK timer and the buff add and remove notifications.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using System;

    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using static CSS;

    using UnityEngine;

    internal class WindowPlunderList : UIWindow
    {
        private SimpleLabel timeLabel;
        private SimpleLabel haveLabel;
        private SimpleLabel costLabel;
        private SimpleButton changeBtn;
        private UIList playerList;

        private TimerClock aviodClock;
        /// <summary>
        /// Cooldown clock for the change button, registered under clockId.
        /// </summary>
        private TimerClock fClock;

        /// <summary>
        /// False while the change cooldown runs; it drives the button's enabled state and gray
        /// style.
        /// </summary>
        private bool isFinish;

        /// <summary>
        /// Set by OnChange so that the next list reply shows the matching-success bubble once.
        /// </summary>
        private bool isChanged;

        private int templateId;

        private string clockId = "X_Enemy_Change_Time";

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            timeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ProtectTime");
            haveLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Have");
            costLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Cost");
            changeBtn = FindChildComponent<SimpleButton>("SimpleButton_Change");

            playerList = FindChildComponent<UIList>("PlayerList");
            playerList.Initialize<UIPlayerItem>(6);

            timeLabel.Title = Lang.GetValue(MoudleName.plunder, "protectTime");
            haveLabel.Title = Lang.GetValue(MoudleName.plunder, "haveEndurance");
            costLabel.Title = Lang.GetValue(MoudleName.plunder, "costEndurance");

            changeBtn.Label = Lang.GetValue(MoudleName.plunder, "btnChange");

            AddMouseClickEvent(changeBtn.gameObject, OnChange);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_CANLOOT_ROLELIST, GC_CANLOOT_ROLELIST);
            NotificationManager.Instance.Subscribe("GC_BUFF_ADD" + 1, UpdateAvoidTime);
            NotificationManager.Instance.Subscribe("GC_BUFF_REMOVE" + 1, RemoveAvoidTime);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The cooldown clock is held by TimerManager, so it is removed here rather than left
            // running after the window goes away.
            TimerManager.Instance.Remove(clockId);
            if (aviodClock != null)
            {
                // The protection clock is fetched from TimerManager by name and is not removed
                // here, so only this window's handlers are detached from it.
                aviodClock.OnUpdate -= OnUpdateHandler;
                aviodClock.OnComplete -= OnCompleteHandler;
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CANLOOT_ROLELIST, GC_CANLOOT_ROLELIST);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_ADD" + 1, UpdateAvoidTime);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_REMOVE" + 1, RemoveAvoidTime);
        }

        protected override void OnData()
        {
            base.OnData();

            if (Data == null)
            {
                return;
            }
            templateId = (int)Data;
            // The list stays hidden until GC_CANLOOT_ROLELIST delivers rows for this template.
            playerList.gameObject.SetActive(false);
            PlunderCGMessage.CG_LOOT_DEBRIS(templateId);

            haveLabel.Content = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE).ToString();
            costLabel.Content = PlunderManager.Singleton.PlunderNeedCost.ToString();
            aviodClock = TimerManager.Instance.Get("PLUNDER_AVOID_CLOCK");
            
            if (aviodClock != null)
            {
                // Removing before adding keeps one handler of each kind when OnData runs again on
                // the same clock.
                aviodClock.OnUpdate -= OnUpdateHandler;
                aviodClock.OnComplete -= OnCompleteHandler;
                aviodClock.OnUpdate += OnUpdateHandler;
                aviodClock.OnComplete += OnCompleteHandler;
                timeLabel.Content = aviodClock.LeftTimeString;
            }
            else
            {
                // No protection clock means no protection, so the time label is hidden.
                OnCompleteHandler();
            }
        }

        void UpdateAvoidTime(MessageObject eb = null)
        {
            timeLabel.IsActive = true;
            // The clock is fetched again because the buff notification may have created it after
            // OnData ran.
            aviodClock = TimerManager.Instance.Get("PLUNDER_AVOID_CLOCK");
            timeLabel.Content = aviodClock.LeftTimeString;
        }

        void RemoveAvoidTime(MessageObject eb = null)
        {
            // Removes the named protection timer, which UIPlayerItem also looks up, then hides the
            // label.
            TimerManager.Instance.Remove("PLUNDER_AVOID_CLOCK");
            OnCompleteHandler();
        }

        protected override void OnShow()
        {
            base.OnShow();

            haveLabel.Content = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE).ToString();
        }

        void OnUpdateHandler(float obj)
        {
            timeLabel.Content = aviodClock.LeftTimeString;
        }

        void OnCompleteHandler()
        {
            timeLabel.IsActive = false;
        }

        void GC_CANLOOT_ROLELIST(MessageObject eb)
        {
            playerList.gameObject.SetActive(true);
            // The reply carries the row list directly in MsgValue.
            var data = (System.Collections.Generic.List<PlunderRoleInfoData>)eb.MsgValue;
            playerList.SetDataProvider(data, true, true);

            if (isChanged)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.plunder, "matchingSuccess"), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                isChanged = false;
            }
        }

        void UpdateHandler(float obj)
        {
            changeBtn.Label = fClock.LeftTimeString;
        }

        void CompleteHandler()
        {
            // Handlers are detached from the finished clock, because OnChange attaches fresh ones
            // to each new clock it creates.
            fClock.OnUpdate -= UpdateHandler;
            fClock.OnComplete -= CompleteHandler;
            changeBtn.Label = Lang.GetValue(MoudleName.plunder, "btnChange");
            isFinish = true;
            changeBtn.isEnabled = isFinish;
            StyleManager.Singleton.SetObjectGray(changeBtn.gameObject, !isFinish);
        }


        void OnChange(object sender, EventArgs e)
        {
            // The new request goes out first, and the list stays hidden until its reply arrives.
            PlunderCGMessage.CG_LOOT_DEBRIS(templateId);
            playerList.gameObject.SetActive(false);
            isFinish = false;
            changeBtn.isEnabled = isFinish;
            StyleManager.Singleton.SetObjectGray(changeBtn.gameObject, !isFinish);
            var time = 6;

            // Any earlier cooldown clock with this id is removed before a new one is added.
            TimerManager.Instance.Remove(clockId);
            fClock = TimerManager.Instance.Add(clockId, time, -1, 1, 1000);
            fClock.OnUpdate += UpdateHandler;
            fClock.OnComplete += CompleteHandler;
            // Marks the next list reply as the answer to a change request.
            isChanged = true;
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
