/*
 * Builds and runs an activity hub window with a menu list on one side and a child window for the
 * selected activity in a centre panel. Showing the window sends CG_ALLACTIVITY_GROUPS, and the
 * GC_ALLACTIVITY_GROUPS reply rebuilds the menu. The rebuild takes fixed entries gated by
 * IsCloseActivity and counted from RemindFlagManager.ActivityDic, then server group infos and
 * unexpired limited-time activities, then sorts them. Selecting an item maps its activityType to a
 * child window that is created once and reused. Public methods let other code push new red-dot
 * counts into menu items and refresh the tab flags of the active child window.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Daily;
using Assets.Scripts.Game.Moudles.MonthCard;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class WindowActivitys : UIWindow
    {
        /// <summary>
        /// Holds at most one child window per concrete type, because OpenChildWindow reuses an
        /// existing instance of the same type instead of creating another. Every window here is
        /// destroyed in OnDestroy.
        /// </summary>
        private List<UIWindow> windowList;
        /// <summary>
        /// Child windows are parented under this panel's transform, and their panel depth is
        /// adjusted relative to this panel's depth.
        /// </summary>
        private UIPanel childPanel;
        private int childPanelDepth;
        private Transform centerTrans;
        private UIList activityList;

        /// <summary>
        /// Data provider for activityList, so an index in this list is also the item index passed
        /// to UpdateItemData. It is cleared and refilled on every GC_ALLACTIVITY_GROUPS reply.
        /// </summary>
        private List<ActivityData> activitys = new List<ActivityData>();
        /// <summary>
        /// Group entries that made it into the menu, keyed by activityId, used to skip repeated ids
        /// within one rebuild.
        /// </summary>
        private Dictionary<int, ActivityData> dynamicActivitys = new Dictionary<int, ActivityData>();

        /// <summary>
        /// Receive counts for server groups 2 and 3. Group 3 has no menu entry, so its count is
        /// added into entry 2. This dictionary is not cleared between rebuilds; values are only
        /// overwritten.
        /// </summary>
        private Dictionary<int, int> OpenServerGroupDict = new Dictionary<int, int>();

        /// <summary>
        /// The menu entry built for group 2, kept so its remindCount can be recombined after all
        /// group infos are read.
        /// </summary>
        private ActivityData openServerData;
        /// <summary>
        /// Shown until the first child window is created, then hidden.
        /// </summary>
        private UITexture background;

        public WindowActivitys()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            windowList = new List<UIWindow>();

            background = FindChildComponent<UITexture>("MainBackground");

            childPanel = FindChildComponent<UIPanel>("ChildWindows");
            centerTrans = childPanel.transform;

            activityList = FindChildComponent<UIList>("ActivityList");
            // Item renderer type is UIActMenuItem; the menu is filled later through
            // SetDataProvider.
            activityList.Initialize<UIActMenuItem>(10);
            // Every selection change routes to OnActivityHandler, which opens the matching child
            // window.
            activityList.onChange += OnActivityHandler;

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // Paired with the UnSubscribe in OnDestroy; the handler rebuilds the menu whenever the
            // group list arrives.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ALLACTIVITY_GROUPS, GC_ALLACTIVITY_GROUPS);

            // The loading state stays on until GC_ALLACTIVITY_GROUPS calls SetLoading(false, ...).
            SetLoading(true, 5, true, true);
        }

        protected override void OnShow()
        {
            base.OnShow();
            RemindFlagManager.Singleton.OpenToShowGMActivityFlag();
            // Each show re-requests the groups, so the menu is rebuilt from fresh server data
            // rather than kept from the last show.
            ActivityCGMessage.CG_ALLACTIVITY_GROUPS();
        }

        private void GC_ALLACTIVITY_GROUPS(MessageObject eb)
        {
            // Ends the loading state begun in OnInitComponents.
            SetLoading(false, 5, true, false);
            //清空动态活动数据
            activitys.Clear();
            dynamicActivitys.Clear();

            // Fixed entries are added first and group entries second; the order in the list only
            // matters until the sort below.
            AddStaticActivity();
            AddDynamicActivity();

            // The sort must come before SetDataProvider so that item indexes in the UI match
            // indexes in activitys.
            activitys.Sort(SortByFlag);

            activityList.SetDataProvider(activitys);

            int index = 0;

            // Data, when set, is read as an activityType to preselect. Example: with the sorted
            // types [10005, 8, 100] and Data = 100, the loop stops at index 2.
            if (Data != null)
            {
                int ctiveType = (int) Data;
                foreach (ActivityData listActivity in activitys)
                {
                    if (listActivity.activityType == ctiveType)
                    {
                        activityList.SelectedIndex = index;
                        // The scroll is deferred by 0.11 seconds, presumably so the list has laid
                        // out its items first. The lambda captures index after the loop has
                        // stopped changing it.
                        GameUtils.DelayExcute(0.11f, () => { activityList.MoveToIndex = index; });
                        break;
                    }
                    ++index;
                }
                // index reaches activitys.Count only when no entry matched, and the first item is
                // then selected instead.
                if (index >= activitys.Count)
                {
                    activityList.SelectedIndex = 0;
                }
            }
            else
            {
                activityList.SelectedIndex = 0;
            }

        }

        //排序活动：有红点的优先，其余按类型逆序（类型小于100的排在前面）
        private int SortByFlag(ActivityData first, ActivityData second)
        {
            // Items with a positive remindCount sort ahead of items whose count is not positive.
            // When both are in the same group, the order falls through to the type comparison.
            int firstFlag = first.remindCount;
            int secondFlag = second.remindCount;

            if (firstFlag > 0 && secondFlag == 0)
            {
                return -1;
            }
            if (secondFlag > 0 && firstFlag == 0)
            {
                return 1;
            }

            // Types below 100 are lifted by 1000 and the result is sorted descending. Example:
            // types 8, 100 and 10005 give keys 1008, 100 and 10005, so the order is 10005, 8, 100.
            int firstType = first.activityType < 100 ? first.activityType + 1000 :first.activityType;
            int secondType = second.activityType < 100 ? second.activityType + 1000 : second.activityType;
            //逆序排序
            if (firstType < secondType)
            {
                return 1;
            }

            if (firstType > secondType)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Applies a red-dot count change for activity type prop. The method first refreshes the
        /// active child window's tabs, then the matching menu item. The null checks let it run
        /// before OnInitComponents has created windowList and activityList.
        /// </summary>
        public void OnPropertyChangeToChangeFlag(int prop,int count)
        {
            // Types 100 and 101 both belong to WindowDaily, so a change to either refreshes that
            // window's tab flags, but only while it is the active child.
            if(prop==101 || prop==100)
            {
                //设置子窗口状态
                if (windowList != null)
                {
                    foreach (var window in windowList)
                    {
                        if (window is WindowDaily && window.IsActive)
                        {
                            WindowDaily wd = (WindowDaily)window;
                            wd.SetDailyTabFlagState();
                            break;
                        }
                    }
                }

            }
            if(prop==107) //vip每日礼包
            {
                if (windowList != null)
                {
                    foreach (var window in windowList)
                    {
                        if (window is WindowVipGiftPack && window.IsActive)
                        {
                            WindowVipGiftPack wvp = (WindowVipGiftPack)window;
                            wvp.SetDailyGiftRemindFlagState();
                            break;
                        }
                    }
                }
            }
            // 设置主界面状态
            foreach (ActivityData activityData in activitys)
            {
                //每日登陆和在线领奖统一通过100刷新红点
                if (prop == 101 || prop == 100)
                {
                    // There is no menu entry of type 101, so for prop 100 or 101 the count
                    // parameter is ignored. The type-100 entry is recomputed as the sum of the
                    // stored counts for 100 and 101, each included only if that activity is not
                    // closed.
                    if (activityData.activityType == 100)
                    {
                        int totalCount = 0;
                        if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101) &&
                            !ActivitysManager.Singleton.IsCloseActivity(101))
                        {
                            totalCount += RemindFlagManager.Singleton.ActivityDic[101];
                        }
                        if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100) &&
                            !ActivitysManager.Singleton.IsCloseActivity(100))
                        {
                            totalCount += RemindFlagManager.Singleton.ActivityDic[100];
                        }
                        activityData.remindCount = totalCount;
                        if (activityList != null)
                        {
                            int index = activitys.IndexOf(activityData);
                            activityList.UpdateItemData(index, activityData);
                        }
                        // Leaves the loop after the type-100 entry, so the generic match below is
                        // never reached for props 100 and 101.
                        break;
                    }
                }
                // For any other prop, the first entry whose activityType equals prop takes count
                // directly. If no entry matches, only the child windows above are refreshed.
                if (activityData.activityType == prop)
                {
                    activityData.remindCount = count;
                    if (activityList != null)
                    {
                        int index = activitys.IndexOf(activityData);
                        activityList.UpdateItemData(index, activityData);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Group 3 has no menu entry of its own, so its count is folded into entry 2. Both branches
        /// rewrite OpenServerGroupDict and recompute the sum; key 2 must already be set by
        /// AddDynamicActivity, and a missing key 3 counts as 0.
        /// </summary>
        public void OnReceiveCountChangeToZero(int activityId,int count)
        {
            foreach (ActivityData activityData in activitys)
            {
                if(activityData.ActivityId == activityId)
                {
                    activityData.remindCount = count;
                    // For group 2, the raw count just assigned is replaced by the combined value.
                    // Example: count 1, stored group-3 count 2 and player property 934 equal to 1
                    // give remindCount 4.
                    if (activityData.ActivityId == 2)
                    {
                        int level = PlayerModelLocator.Singleton.GetProperty(934);
                        OpenServerGroupDict[2] = count;
                        activityData.remindCount =OpenServerGroupDict[2] + (OpenServerGroupDict.ContainsKey(3) ? OpenServerGroupDict[3] : 0) + level;
                    }
                    int index = activitys.IndexOf(activityData);
                    activityList.UpdateItemData(index, activityData,false);
                    break;
                }
                else if(activityId==3&&activityData.ActivityId==2)
                {
                    int level = PlayerModelLocator.Singleton.GetProperty(934);
                    OpenServerGroupDict[3] = count;
                    // Key 2 is present here, because entry 2 exists only after AddDynamicActivity
                    // has stored key 2. Key 3 was set on the line above.
                    activityData.remindCount = OpenServerGroupDict[2] + OpenServerGroupDict[3] + level;
                    int index = activitys.IndexOf(activityData);
                    activityList.UpdateItemData(index, activityData, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the open-server count after property 934 changes; a missing key 3 counts as 0.
        /// </summary>
        public void OnChangeOpenServerReceiveCount()
        {
            foreach (ActivityData activityData in activitys)
            {
                if (activityData.ActivityId == 2)
                {
                    int level = PlayerModelLocator.Singleton.GetProperty(934);
                    // The key 2 lookup relies on the same rule: an entry with ActivityId 2 exists
                    // only after key 2 has been stored.
                    activityData.remindCount =OpenServerGroupDict[2] + (OpenServerGroupDict.ContainsKey(3) ? OpenServerGroupDict[3] : 0) + level;
                    int index = activitys.IndexOf(activityData);
                    activityList.UpdateItemData(index, activityData, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes the tab flags of WindowOpenServer only when it is the active child; inactive
        /// or never-opened instances are left alone.
        /// </summary>
        public void SetOpenServerTabFlagChange()
        {
            if (windowList != null)
            {
                foreach (var window in windowList)
                {
                    if (window is WindowOpenServer && window.IsActive)
                    {
                        WindowOpenServer wvp = (WindowOpenServer) window;
                        wvp.SetTabFlagsState(null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stored red-dot counts for the fixed activity types; a type absent from
        /// ActivityDic counts as 0. It then adds a menu entry for each type that is not closed.
        /// </summary>
        private void AddStaticActivity()
        {
            int dailyFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(100, out dailyFlagCount);
            }
            int normalDownloadFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(101,
                    out normalDownloadFlagCount);
            }
            int tonqueFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(102))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(102, out tonqueFlagCount);
            }
            int caiShenFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(104))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(104, out caiShenFlagCount);
            }
            int vipFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(107))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(107, out vipFlagCount);
            }
            int moonCardFlagCount = 0;
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(103))
            {
                RemindFlagManager.Singleton.ActivityDic.TryGetValue(103, out moonCardFlagCount);
            }
            // Entry 100 represents both 100 and 101. When both are open, their counts are summed.
            // When only 100 is open, it shows just the daily count. When 100 is closed, no entry
            // is added, even if 101 is open.
            if (!ActivitysManager.Singleton.IsCloseActivity(100) &&
                 !ActivitysManager.Singleton.IsCloseActivity(101))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "dailySighTitle"), 100, 900013, dailyFlagCount + normalDownloadFlagCount));
            }
            else if (!ActivitysManager.Singleton.IsCloseActivity(100) &&
                 ActivitysManager.Singleton.IsCloseActivity(101))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "dailySighTitle"), 100, 900013, dailyFlagCount));
            }

            if (!ActivitysManager.Singleton.IsCloseActivity(102))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "tongqueName"), 102, 900020, tonqueFlagCount));
            }

            if (!ActivitysManager.Singleton.IsCloseActivity(103))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "monthCardName"), 103, 900027, moonCardFlagCount));
            }

            if (!ActivitysManager.Singleton.IsCloseActivity(107))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "vipPack"), 107, 900002, vipFlagCount));
            }

            if (!ActivitysManager.Singleton.IsCloseActivity(104))
            {
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "caishenName"), 104, 900026, caiShenFlagCount));
            }

            if (!ActivitysManager.Singleton.IsCloseActivity(105))
            {
                // The gift-code entry always starts with a remindCount of 0.
                activitys.Add(new ActivityData(Lang.GetValue(MoudleName.activity, "giftKeyName"), 105, 900012, 0));
            }
        }

        /// <summary>
        /// Turns server group infos into menu entries, folds group 3 into group 2's count, and then
        /// appends unexpired limited-time activities.
        /// </summary>
        private void AddDynamicActivity()
        {
            List<ActivityGroupInfoData> activeGroups = ActivitysManager.Singleton.GetAllGroupInfo();

            foreach (ActivityGroupInfoData info in activeGroups)
            {
                // 过滤重复id
                if (dynamicActivitys.ContainsKey(info.activityId))
                {
                    // Only ids that were actually added to the menu are recorded, so a repeated id
                    // whose activity is closed, or a repeated group 3, is processed again.
                    continue;
                }

                ActivityData data = null;

                // First recharge takes its count from RemindFlagManager.ActivityDic rather than
                // from info.receiveCount.
                if (info.activityId == 8)
                {
                    int firstChargeFlag = 0;
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(8))
                    {
                        RemindFlagManager.Singleton.ActivityDic.TryGetValue(8, out firstChargeFlag);
                    }
                    data = new ActivityData(Lang.GetValue(MoudleName.activity, "firstRechargeName"), 8, 900019, firstChargeFlag);
                }
                else if (info.activityId == 2)
                {
                    //开服活动
                    if (OpenServerGroupDict.ContainsKey(2))
                    {
                        OpenServerGroupDict[2] = info.receiveCount;   
                    }
                    else
                    {
                        OpenServerGroupDict.Add(2, info.receiveCount);
                    }

                    data = new ActivityData(info.title, 2, 900010, info.receiveCount);
                    // Kept so the combined count can be written after the loop, once group 3 may
                    // also have been read.
                    openServerData = data;
                }
                else if (info.activityId == 3)
                {
                    //战力排行
                    if (OpenServerGroupDict.ContainsKey(3))
                    {
                        OpenServerGroupDict[3] = info.receiveCount;
                    }
                    else
                    {
                        OpenServerGroupDict.Add(3, info.receiveCount);
                    }
                    // Group 3 only stores its count and adds nothing to the menu.
                    continue;
                }
                else if (info.activityId == 4)
                {
                    data = new ActivityData(info.title, 4, 900006, info.receiveCount);
                }
                else if (info.activityId == 5)
                {
                    data = new ActivityData(info.title, 5, 900021, info.receiveCount);
                }
                else if (info.activityId == 6)
                {
                    data = new ActivityData(info.title, 6, 900021, info.receiveCount);
                }
                else if (info.activityId == 7)
                {
                    // Group 7 keeps type 7 for the handler switch but uses the icon sent with the
                    // group info.
                    data = new ActivityData(info.title, 7, info.icon, info.receiveCount);
                }
                else if(info.activityId > 10000 && RemindFlagManager.Singleton.GMflagShow)
                {
                    //GM活动
                    //有gm活动红点且活动开启，领取中心班数量+1(默认为0，不加1)
                    data = new ActivityData(info.title, info.activityId, info.icon, info.receiveCount+1);
                }
                else
                {
                    data = new ActivityData(info.title, info.activityId, info.icon, info.receiveCount);
                }

                // ActivityId is what the default branch of OnActivityHandler and the open-server
                // count methods match on; activityType alone is not enough for GM groups.
                data.ActivityId = info.activityId;//添加活动id
                 
                // Closed groups are built but dropped, and they are not recorded in
                // dynamicActivitys.
                if (!ActivitysManager.Singleton.IsCloseActivity(data.ActivityId))
                {
                    activitys.Add(data);
                    dynamicActivitys.Add(info.activityId, data);
                }
            }

            // The combined count is written only when both groups are known. Example: a group-2
            // receiveCount of 1, a group-3 count of 2 and property 934 equal to 0 give 3.
            // Otherwise entry 2 keeps its own receiveCount.
            if (openServerData != null && OpenServerGroupDict.ContainsKey(2) && OpenServerGroupDict.ContainsKey(3))
            {
                int level = PlayerModelLocator.Singleton.GetProperty(934);
                openServerData.remindCount = OpenServerGroupDict[2] + OpenServerGroupDict[3] + level;
            }

            List<LimitActivityInfoData> limits = ActivityModelLocator.Instance.limitActivity;
            if (limits != null && limits.Count > 0)
            {
                foreach (LimitActivityInfoData info in limits)
                {
                    // Limited activities whose end timestamp has passed by server time are
                    // skipped.
                    if (info.endTimeLong > TimeUtils.GetServerTimeStampNow)
                    {
                        // Limited types 1 to 5 map to menu types 108 to 112. Any other type keeps
                        // 0, and IsCloseActivity(0) then decides whether it is added.
                        int activityType = 0;
                        switch (info.activityType)
                        {
                                case 1://战将突破双倍资源
                                    activityType = 108;
                                    break;
                                case 2://天将突破双倍资源
                                    activityType = 109;
                                    break;
                                case 3://神将突破双倍资源
                                    activityType = 110;
                                    break;
                                case 4://蜀国强化双倍资源
                                    activityType = 111;
                                    break;
                                case 5://吴国强化双倍资源
                                    activityType = 112;
                                    break;
                        }
                        if (!ActivitysManager.Singleton.IsCloseActivity(activityType))
                        {
                            activitys.Add(new ActivityData(info.title, activityType, info.icon, 0));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the child window for the selected item's activityType. Any type not listed falls
        /// to the default branch, which resolves the window data by ActivityId.
        /// </summary>
        private void OnActivityHandler()
        {
            ActivityData data = activityList.SelectedItem as ActivityData;

            int type = data.activityType;
            switch (type)
            {
                case 100:
                    
                        OpenChildWindow<WindowDaily>();
                    break;

                case 102:
                    
                        OpenChildWindow<WindowTongQueTai>();
                    break;

                case 103:
                    OpenChildWindow<WindowMonthCard>();
                    break;

                case 107:
                    
                        OpenChildWindow<WindowVipGiftPack>();
                    break;
                

                case 104:
                    
                        OpenChildWindow<WindowYingCaiShen>();
                    break;

                // The five double-resource types share WindowResDouble and pass back the original
                // limited type, 1 to 5, as the show argument.
                case 108:
                    //战将突破双倍资源
                    OpenChildWindow<WindowResDouble>(1);
                    break;

                case 109:
                    //天将突破双倍资源
                    OpenChildWindow<WindowResDouble>(2);
                    break;

                case 110:
                    //神将突破双倍资源
                    OpenChildWindow<WindowResDouble>(3);
                    break;

                case 111:
                    //蜀国强化双倍资源
                    OpenChildWindow<WindowResDouble>(4);
                    break;

                case 112:
                    //吴国强化双倍资源
                    OpenChildWindow<WindowResDouble>(5);
                    break;

                case 8:
                    
                        OpenChildWindow<WindowFirstRecharge>();
                    break;
                case 105:
                    OpenChildWindow<WindowCdKey>();
                    break;
                case 4:
                    OpenChildWindow<WindowShare>();
                    break;
                case 6:
                    OpenChildWindow<WindowNewPerson>();
                    break;
                case 5:
                    
                        OpenChildWindow<WindowSpreadWelfare>();
                    break;
                case 2:
                    
                        OpenChildWindow<WindowOpenServer>();
                    break;

                case 7:
                    OpenChildWindow<WindowLuckyMoney>();
                    break;

                default:
                    // If no group info exists for this id, the selection opens nothing.
                    ActivityGroupInfoData activityData = ActivitysManager.Singleton.GetBigGroupInfoData(data.ActivityId);
                    if (activityData == null)
                    {
                        return;
                    }
                    OpenChildWindow<WindowCommonActivity>(activityData);
                    //活动开启GM提示消失
                    if (type > 10000 && RemindFlagManager.Singleton.GMflagShow)
                    {
                        //已经显示GMflag
                        if (!RemindFlagManager.Singleton.GMactivityIds.Contains(type))
                        {
                            // The first time a GM activity (id above 10000) is opened while
                            // GMflagShow is on, this removes the +1 that AddDynamicActivity added.
                            // Recording the id in GMactivityIds keeps it from happening twice.
                            data.remindCount--;
                            activityList.UpdateItemData(activityList.SelectedIndex,data,false);
                            RemindFlagManager.Singleton.GMactivityIds.Add(type);
                        }
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Shows the child window of type T with data, reusing an existing instance when there is
        /// one. Every other child is marked inactive, which is what the IsActive checks in the flag
        /// methods rely on.
        /// </summary>
        private void OpenChildWindow<T>(params object[] data) where T : UIWindow, new ()
        {
            bool isSameChildWindow = false;
            foreach (UIWindow uiWindow in windowList)
            {
                if ((uiWindow is T))
                {
                    uiWindow.IsActive = true;
                    // A reused window is shown again with the new arguments, and its depth is
                    // readjusted against childPanel.
                    uiWindow.Show(centerTrans, data);
                    GameUtils.AdjustPanelDepth(uiWindow.ViewRoot, childPanel.depth);
                    isSameChildWindow = true;
                }
                else
                {
                    uiWindow.IsActive = false;
                }
            }

            // Only the creation path below hides the background, so it stays visible until some
            // child window has been created.
            if (isSameChildWindow)
            {
                return;
            }

            // Existing children were already set inactive in the loop above, so the new window is
            // the only active one.
            T window = new T();
            windowList.Add(window);
            window.Show(centerTrans, data);

            GameUtils.AdjustPanelDepth(window.ViewRoot, childPanel.depth);
            this.background.gameObject.SetActive(false);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            // Hiding keeps the child windows and the subscription; both are released only in
            // OnDestroy.
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Destroys every child window this window created.
            foreach (UIWindow window in windowList)
            {
                if (window != null)
                {
                    window.Destroy();
                }
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ALLACTIVITY_GROUPS, GC_ALLACTIVITY_GROUPS);
            // Clearing the recorded GM ids lets the next window instance apply the one-time GM
            // count decrement again.
            RemindFlagManager.Singleton.GMactivityIds.Clear();
        }
    }
}
