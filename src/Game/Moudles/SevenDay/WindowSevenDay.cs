/*
 * Shows the seven-day carnival event. There is a day list, a row of category tabs for the chosen
 * day, and either a task list or the half-price panel. Opening the window requests all groups and
 * shows a loading state until GC_CARNIVAL_GROUP arrives. That handler fills the days, selects the
 * newest reachable day and starts the activity and reward countdowns. Choosing a day either reuses
 * the cached per-day lists from CarnivalManager or requests them. GC_SUB_GROUP_CARNIVALS then
 * builds the tabs, with half price always last. GC_CARNIVAL_UPDATE patches single task rows and
 * refreshes the reminder flags.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
    class WindowSevenDay : UIWindow
    {
        private SimpleLabel activityEndTimeLabel;
        private SimpleLabel rewardEndTimeLabel;
        private UIList dayList;
        private ToggleGroup menuGroup;
        private SimpleButton[] menuBtns;
        private UIList taskList;
        private ContentHalfPrice halfPriceContent;
        /// <summary>
        /// Id of the selected day's sub-group. It is used to look up and request that day's
        /// carnival lists.
        /// </summary>
        private int selectDay;
        /// <summary>
        /// Position of the selected day in the day list. It indexes subGroupInfo when a reward
        /// count is decremented.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// Index of the last day in the leading run of clickable days. The day list is reset to it
        /// on hide.
        /// </summary>
        private int newIndex;

        /// <summary>
        /// Category key mapped to that category's carnivals for the selected day. It is null until
        /// the day's data is cached.
        /// </summary>
        private Dictionary<int, List<CarnivalInfo>> dayInfoDict;
        /// <summary>
        /// Tab keys in button order. These are the dictionary keys plus the half-price key at the
        /// end. Null while a day's data is being requested.
        /// </summary>
        private List<int> keys;
        private TimerClock activityClock;
        private string activityClockId = "SevenDayActivity";
        private TimerClock rewardClock;
        private string rewardClockId = "SevenDayReward";

        /// <summary>
        /// Server timestamp of the previous open. 0 means the window has not been opened yet.
        /// </summary>
        private long lastOpenTimes;
        private bool isSecondDay;

        /// <summary>
        /// One reminder flag per category tab. They are filled in the same order as menuBtns.
        /// </summary>
        private UISprite[] remindFlags = new UISprite[4];

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            activityEndTimeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ActivityEndTime");
            rewardEndTimeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_RewardEndTime");

            dayList = FindChildComponent<UIList>("DayList");
            // The day list is hidden until server data arrives in GC_CARNIVAL_GROUP.
            dayList.Initialize<UISevenDayItem>(7);
            dayList.onChange += OnChangeDay;
            dayList.gameObject.SetActive(false);

            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnSelectMenu;
            menuBtns = menuGroup.GetComponentsInChildren<SimpleButton>();
            for (int i = 0; i < menuBtns.Length; i++)
            {
                // The flag names are expected to run remindFlag_0, remindFlag_1, and so on,
                // matching the button order.
                remindFlags[i] = FindChildComponent<UISprite>("remindFlag_" + i);
                remindFlags[i].gameObject.SetActive(false);
            }

            taskList = FindChildComponent<UIList>("TaskList");
            taskList.Initialize<UISevenActivitesItem>(8);

            halfPriceContent = new ContentHalfPrice(FindChild("Content_HalfPrice"));
            halfPriceContent.IsActive = false;


            activityEndTimeLabel.Title = Lang.GetValue(MoudleName.activity,"activityEndTime");
            rewardEndTimeLabel.Title = Lang.GetValue(MoudleName.activity, "rewardEndTime");

            AddChildMouseClickEvent("IconButton_Help", OnClickHelp);
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CARNIVAL_GROUP, GC_CARNIVAL_GROUP);
            NotificationManager.Instance.Subscribe(NotificationType.GC_SUB_GROUP_CARNIVALS, GC_SUB_GROUP_CARNIVALS);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CARNIVAL_UPDATE, GC_CARNIVAL_UPDATE);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            halfPriceContent.Destroy();
            TimerManager.Instance.Remove(activityClockId);
            TimerManager.Instance.Remove(rewardClockId);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CARNIVAL_GROUP, GC_CARNIVAL_GROUP);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SUB_GROUP_CARNIVALS, GC_SUB_GROUP_CARNIVALS);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CARNIVAL_UPDATE, GC_CARNIVAL_UPDATE);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The response arrives as GC_CARNIVAL_GROUP, which clears the loading state.
            CarnivalCGMessage.CG_ALL_GROUP_CARNIVALS();
            SetLoading(true);


            // On a later open, if TimeUtils.IsSecondDay reports true for the previous timestamp,
            // the cached per-day lists in sevenDict are cleared. The next day selection then
            // fetches fresh data.
            if (lastOpenTimes != 0)
            {
                isSecondDay = TimeUtils.IsSecondDay(lastOpenTimes);
                if (isSecondDay)
                {
                    CarnivalModelLocator.Instance.sevenDict.Clear();
                }
            }
            lastOpenTimes = TimeUtils.GetServerTimeStampNow;
        }

        private void GC_CARNIVAL_GROUP(MessageObject eb)
        {
            SetLoading(false);

            CarnivalBigGroupInfoData data = CarnivalManager.Singleton.GetBigGroupInfoData(CarnivalManager.CarnivalType.SevenDay);

            dayList.gameObject.SetActive(true);
            dayList.SetDataProvider(data.subGroupInfo);
            // Counts the leading clickable days and stops at the first locked one. Example:
            // clickable T,T,T,F,... gives index 2. If the first day is locked, index stays -1.
            int index = -1;
            foreach (CarnivalSubGroupInfoData o in data.subGroupInfo)
            {
                if (!o.clickable)
                {
                    break;
                }
                index++;
            }

            newIndex = index;
            dayList.SelectedIndex = newIndex;


            // This handler runs on every show and after the activity timer completes. Old handlers
            // are detached first so the labels are not updated twice.
            if (activityClock != null)
            {
                activityClock.OnUpdate -= OnActivityUpdate;
                activityClock.OnComplete -= OnActivityComplete;
            }
            // Remaining time in milliseconds. The timer takes seconds, so 90000 ms becomes 90 s.
            long activityLeftTime = data.endTime - TimeUtils.GetServerTimeStampNow;
            if (activityLeftTime <= 0)
            {
                activityEndTimeLabel.IsActive = false;
            }
            else
            {
                activityClock = TimerManager.Instance.Add(activityClockId, activityLeftTime * 0.001f);
                activityEndTimeLabel.IsActive = true;
                activityEndTimeLabel.Content = DataTypeHelper.formatDay(activityClock.LeftTime, true);
                activityClock.OnUpdate += OnActivityUpdate;
                activityClock.OnComplete += OnActivityComplete;
            }


            if (rewardClock != null)
            {
                rewardClock.OnUpdate -= OnRewardUpdate;
                rewardClock.OnComplete -= OnRewardComplete;
            }
            long rewardLeftTime = data.rewardEndTime - TimeUtils.GetServerTimeStampNow;
            // Once the reward period has passed, the window hides immediately.
            if (rewardLeftTime <= 0)
            {
                OnRewardComplete();
            }
            else
            {
                rewardClock = TimerManager.Instance.Add(rewardClockId, rewardLeftTime * 0.001f);
                rewardEndTimeLabel.IsActive = true;
                rewardEndTimeLabel.Content = DataTypeHelper.formatDay(rewardClock.LeftTime, true);
                rewardClock.OnUpdate += OnRewardUpdate;
                rewardClock.OnComplete += OnRewardComplete;
            }
        }

        private void OnActivityUpdate(float obj)
        {
            activityEndTimeLabel.Content = DataTypeHelper.formatDay(activityClock.LeftTime, true);
        }

        private void OnActivityComplete()
        {
            activityEndTimeLabel.IsActive = false;
            // When the activity ends, cached day lists are dropped and all groups are requested
            // again. The day list then refreshes with the new clickable state.
            CarnivalModelLocator.Instance.sevenDict.Clear();
            CarnivalCGMessage.CG_ALL_GROUP_CARNIVALS();
        }

        private void OnRewardUpdate(float obj)
        {
            rewardEndTimeLabel.Content = DataTypeHelper.formatDay(rewardClock.LeftTime, true);
        }

        private void OnRewardComplete()
        {
            rewardEndTimeLabel.IsActive = false;
            Hide();
        }

        private void GC_CARNIVAL_UPDATE(MessageObject eb)
        {
            // The payload is an object array of carnival id, progress value and status. The row is
            // found by linear search over the current task list.
            object[] o = (object[])eb.MsgValue;
            int carnivalId = (int)o[0];
            int carnivalValue = (int)o[1];
            short status = (short)o[2];
            int index = 0;
            foreach (CarnivalInfo info in taskList.DataProvider)
            {
                if (info.carnivalId == carnivalId)
                {
                    // Only the first destination's progress is updated. The row is then redrawn at
                    // its current position.
                    info.destInfos[0].destGotNum = carnivalValue;
                    info.carnivalStatus = status;
                    taskList.UpdateItemData(index, info);
                    if (status == (short)CarnivalManager.STATE_FINISH)
                    {
                        WindowPrizeTip.OpenPrizeTip(info.carnivalRewardId);
                    }
                    break;
                }
                index++;
            }

            // ClickReceiveBtn marks that this update came from a receive click. The selected day's
            // pending count is decremented once, and then the flag is reset.
            if (CarnivalManager.Singleton.ClickReceiveBtn)
            {
                SetSevenDayCountData();
                CarnivalManager.Singleton.ClickReceiveBtn = false;
            }

            TabsFlagState();
        }

        private void SetSevenDayCountData()
        {
            CarnivalBigGroupInfoData data = CarnivalManager.Singleton.GetBigGroupInfoData(CarnivalManager.CarnivalType.SevenDay);
            List<CarnivalSubGroupInfoData> curCarnivalSubGroupInfoDatas = data.subGroupInfo;
            // Relies on selectedIndex still matching this day's position in subGroupInfo.
            CarnivalSubGroupInfoData curCarnivalSubGroupInfoData = curCarnivalSubGroupInfoDatas[selectedIndex];
            if (curCarnivalSubGroupInfoData != null)
            {
                curCarnivalSubGroupInfoData.receiveCount--;
                // Example: receiveCount 1 becomes 0. The day list is then re-bound so its tab
                // hides the reminder flag.
                if (curCarnivalSubGroupInfoData.receiveCount <= 0)
                {
                    dayList.SetDataProvider(data.subGroupInfo);
                }
            }
        }


        private void TabsFlagState()
        {
            if (dayInfoDict == null)
            {
                return;
            }
            // Walks the same dictionary that produced the tab keys, so flag i lines up with tab i.
            // The half-price tab, appended last, never gets a flag here.
            List<int> keys = new List<int>(dayInfoDict.Keys);
            int index = 0;
            foreach(int key in keys)
            {
                List<CarnivalInfo> carnivalList = dayInfoDict[key];
                bool hasFlag = false;
                foreach (CarnivalInfo info in carnivalList)
                {
                    // A tab is flagged if any of its carnivals is in the receivable state.
                    if(info.carnivalStatus == (short)CarnivalManager.STATE_RECIVE)
                    {
                        hasFlag = true;
                        break;
                    }
                }
                remindFlags[index].gameObject.SetActive(hasFlag);
                index++;
            }
          
        }

        private void OnChangeDay()
        {
            selectDay = (dayList.SelectedItem as CarnivalSubGroupInfoData).id;
            selectedIndex = dayList.SelectedIndex;
            // If the day is cached, the same builder runs immediately. Otherwise keys is cleared
            // so OnSelectMenu shows nothing until the server responds.
            dayInfoDict = CarnivalManager.Singleton.GetDayInfoDict(selectDay);
            if (dayInfoDict == null)
            {
                keys = null;
                CarnivalCGMessage.CG_SUB_GROUP_CARNIVALS(selectDay);
            }
            else
            {
                GC_SUB_GROUP_CARNIVALS(null);
            }
        }


        private void GC_SUB_GROUP_CARNIVALS(MessageObject eb)
        {
            dayInfoDict = CarnivalManager.Singleton.GetDayInfoDict(selectDay);
            if (dayInfoDict == null)
            {
                return;
            }

            keys = new List<int>(dayInfoDict.Keys);
            // Half price is a pseudo-category without a list in dayInfoDict. It is always the last
            // tab.
            keys.Add((int)CarnivalManager.SevenType.halfPrice);
            int list_index = 0;
            int n = menuBtns.Length;
            // Labels one button per key. Keys beyond the number of buttons get no button, and the
            // loop below hides any leftover buttons.
            for (int i = 0; i < keys.Count; i++)
            {
                if (list_index < n)
                {
                    menuBtns[list_index].IsActive = true;
                    menuBtns[list_index].Label = CarnivalManager.Singleton.GetSevenActivityName((CarnivalManager.SevenType)keys[list_index]);

                }
                list_index++;
            }
            for (; list_index < n; list_index++)
            {
                menuBtns[list_index].IsActive = false;
            }

            // An out-of-range or unset tab index falls back to the first tab. Otherwise the
            // current tab stays selected and its content is rebuilt directly for the new day.
            if (menuGroup.SelectIndex == -1 || menuGroup.SelectIndex >= keys.Count)
            {
                menuGroup.SelectIndex = 0;
            }
            else
            {
                OnSelectMenu();
            }
            TabsFlagState();
        }

        private void OnSelectMenu()
        {
            //隐藏掉两个面板
            taskList.gameObject.SetActive(false);
            halfPriceContent.IsActive = false;

            if (keys == null || keys.Count == 0)
            {
                return;
            }


            // Selecting the half-price tab shows that panel for the chosen day. Any other key
            // shows its carnival list.
            int key = keys[menuGroup.SelectIndex];
            CarnivalManager.Singleton.CurrentSevenType = (CarnivalManager.SevenType)key;
            if(CarnivalManager.Singleton.CurrentSevenType == CarnivalManager.SevenType.halfPrice)
            {
                halfPriceContent.IsActive = true;
                halfPriceContent.SetData(selectDay);
            }
            else
            {
                taskList.gameObject.SetActive(true);
                List<CarnivalInfo> infoList = dayInfoDict[key];

                // Sorts the cached list in place, so the stored order for this category changes
                // too.
                infoList.Sort(CarnivalManager.Sort);
                taskList.SetDataProvider(infoList);
            }
        }


        private void OnClickHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SEVEN_DAY_HELP);
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Resets the selection so the next open starts on the newest reachable day rather than
            // the last one viewed.
            if (dayList.SelectedIndex != newIndex)
            {
                dayList.SelectedIndex = newIndex;
            }
        }



    }
}
