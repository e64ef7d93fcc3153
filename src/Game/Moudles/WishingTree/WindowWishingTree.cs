/*
 * Drives the wishing-tree activity window. When shown, it asks the server for the tree state, and
 * from then on it updates itself only from server notifications delivered through
 * NotificationManager. GC_WISH_TREE_INFO fills the apple-tree panel and starts the countdown, and
 * GC_WISH_TREE_INFO_RECEIVE_STATE switches to the ranking result panel and stops the countdown.
 * Pick, refresh and package-count messages patch the panel and the red, yellow and blue apple
 * counters. Points and apple counts are also written into the shared WishTreeLocator, which the
 * exchange window reads, and every handler relies on OnInitComponents having already found the
 * labels and panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.WishingTree.Panel;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace  Assets.Scripts.Game.Moudles.WishingTree{
    
    /// <summary>
    /// 许愿树界面
    /// </summary>
    public class WindowWishingTree : UIWindow
    {
        //活动时间
        private SimpleLabel activeEndTimeLabel;
        private UILabel goldLabel;
        private SimpleLabel selfCoinLabel;
        private SimpleLabel selfRankLabel;
        private UILabel appleRedLabel;
        private UILabel appleYellowLabel;
        private UILabel appleBlueLabel;
        private PanelAppleTree panelAppleTree;
        private PanelWishingTreeResult panelResult;
        private SimpleButton meritoriousBtn;

        /// <summary>
        /// Key under which the countdown is registered with TimerManager; OnDestroy removes the
        /// timer by this same key.
        /// </summary>
        private string activityWishTreeClockTimeId = "WISHTREECTIVITYENDTIME1";
        private SimpleButton rankBtn;
        /// <summary>
        /// Created by the first GC_WISH_TREE_INFO and restarted by later ones, so the update and
        /// complete handlers are attached only once.
        /// </summary>
        private TimerClock activityBattleTimeClock;

        public WindowWishingTree()
        {
        }
            
        /// <summary>
        /// Finds child widgets by name, creates both panels hidden and subscribes to the server
        /// messages for the window's whole lifetime; OnDestroy holds the matching unsubscribes.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            activeEndTimeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_TimeActivity");
            activeEndTimeLabel.Title = Lang.GetValue(MoudleName.wishTree,"activityTime");

            goldLabel = FindChildComponent<UILabel>("EnergyLabel");
            selfCoinLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Coin");
            selfRankLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Rank");
            appleRedLabel = FindChildComponent<UILabel>("UILabel_Red");
            appleYellowLabel = FindChildComponent<UILabel>("UILabel_Yellow");
            appleBlueLabel = FindChildComponent<UILabel>("UILabel_Blue");
            meritoriousBtn = FindChildComponent<SimpleButton>("SimpleButton_Meritorious");
            rankBtn = FindChildComponent<SimpleButton>("SimpleButton_Rank");

            selfCoinLabel.Title = Lang.GetValue(MoudleName.wishTree, "point");
            selfRankLabel.Title = Lang.GetValue(MoudleName.wishTree, "rank");

            // Both panels start hidden, and whichever of the info or receive-state messages
            // arrives decides which one is shown.
            panelAppleTree = new PanelAppleTree(FindChild("InfoPanel"));
            panelAppleTree.IsActive = false;
            panelResult = new PanelWishingTreeResult(FindChild("RankPanel"));
            panelResult.IsActive = false;

            AddMouseClickEvent(meritoriousBtn.gameObject,OnAppleExchangleHandler);
            AddMouseClickEvent(rankBtn.gameObject,OnRankHandler);

            AddChildMouseClickEvent("IconButton_Close", OnCloseHandler);

            NotificationManager.Instance.Subscribe("GC_WISH_TREE_INFO",GC_WISH_TREE_INFO);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_INFO_RECEIVE_STATE",GC_WISH_TREE_INFO_RECEIVE_STATE);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_PICK",GC_WISH_TREE_PICK);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_INFO_OVER",GC_WISH_TREE_INFO_OVER);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_REFRESH",GC_WISH_TREE_REFRESH);
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_PACKAGE_NUMBERS",GC_WISH_TREE_PACKAGE_NUMBERS);
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE",GC_CONSUME_ACTIVITY_RANK_CHANGE);
        }

        /// <summary>
        /// The rank update payload is not read here; the labels are redrawn from the common data
        /// last stored in WishTreeLocator.
        /// </summary>
        void GC_CONSUME_ACTIVITY_RANK_CHANGE(MessageObject eb)
        {
            setUIData(WishTreeLocator.Instance.wishTreePoint);
        }

        /// <summary>
        /// Sends a new info request, so a state change reloads the whole window through
        /// GC_WISH_TREE_INFO.
        /// </summary>
        void GC_WISH_TREE_STATE_CHANGED(MessageObject eb)
        {
            WishtreeCGMessage.CG_WISH_TREE_INFO();
        }

        protected override void OnShow()
        {
            base.OnShow();
            WishtreeCGMessage.CG_WISH_TREE_INFO();
            // Added on each show and removed in OnCloseHandler, unlike the other subscriptions,
            // which live until OnDestroy.
            NotificationManager.Instance.Subscribe("GC_WISH_TREE_STATE_CHANGED",GC_WISH_TREE_STATE_CHANGED);
        }

        /// <summary>
        /// Payload order is common data, package list, exchange cost, refresh cost, maximum picks
        /// and picks done. The handler shows the tree panel, hides the result panel and starts the
        /// countdown from the common data's leftTime.
        /// </summary>
        void GC_WISH_TREE_INFO(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;

            WishTreeLocator.Instance.wishTreePoint = (WishTreeCommonData)args[0];
            setUIData(WishTreeLocator.Instance.wishTreePoint);

            List<WishTreePackageData> packageData = (List<WishTreePackageData>)args[1];

            int exChangeCost = (int)args[2];
            int refreshCost = (int)args[3];

            int maxPickCount = (int) args[4];
            int pickCount = (int)args[5];
            panelResult.IsActive = false;
            panelAppleTree.IsActive = true;
            panelAppleTree.setTreeData(packageData);
            panelAppleTree.setBtnData(exChangeCost,refreshCost,maxPickCount,pickCount);

            // Reusing the existing clock keeps OnUpdate and OnComplete attached only once, because
            // only the branch that creates the clock adds the handlers.
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Start(WishTreeLocator.Instance.wishTreePoint.leftTime);
            }
            else
            {
                activityBattleTimeClock = TimerManager.Instance.Add(activityWishTreeClockTimeId, WishTreeLocator.Instance.wishTreePoint.leftTime);
                activityBattleTimeClock.OnUpdate += OnUpdateActivityHandler;
                activityBattleTimeClock.OnComplete += OnCompleteActivityHandler;
            }
            activeEndTimeLabel.gameObject.SetActive(true);
        }

        void GC_WISH_TREE_INFO_RECEIVE_STATE(MessageObject eb)  //当时间到结束，此协议返回
        {
            object[] args = (object[])eb.MsgValue;

            // Payload is the common data followed by the rank list; the window switches to the
            // result panel, stops the countdown and hides the time label.
            WishTreeLocator.Instance.wishTreePoint = (WishTreeCommonData)args[0];
            setUIData(WishTreeLocator.Instance.wishTreePoint);
            panelResult.IsActive = true;
            panelAppleTree.IsActive = false;

            List<ConsumeActivityRankInfoData> rankList = (List<ConsumeActivityRankInfoData>)args[1];

            panelResult.setUIData(rankList);
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
            }
            activeEndTimeLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Redraws gold, points, rank and the three apple counters, and copies the package counts
        /// into WishTreeLocator so the exchange window shows the same numbers. A rank of 0 or below
        /// shows the no-rank text, so rank 3 shows "3" and rank 0 shows the text. bluePackage is
        /// stored as copperApple.
        /// </summary>
        private void setUIData(WishTreeCommonData  wishTreeData)
        {
            goldLabel.text = PlayerModelLocator.Singleton.TotalGold+"";
            selfCoinLabel.Content = wishTreeData.point + "";
            selfRankLabel.Content = wishTreeData.rank > 0 ? wishTreeData.rank + "" : Lang.GetValue(MoudleName.worldboss, "norank");
            WishTreeLocator.Instance.redApple = wishTreeData.redPackage;
            WishTreeLocator.Instance.goldApple = wishTreeData.goldPackage;
            WishTreeLocator.Instance.copperApple = wishTreeData.bluePackage;
            appleRedLabel.text = "x" + wishTreeData.redPackage;
            appleYellowLabel.text = "x" + wishTreeData.goldPackage;
            appleBlueLabel.text = "x" + wishTreeData.bluePackage;
        }

        /// <summary>
        /// Only stops the clock when the countdown ends; the panels are not switched here.
        /// </summary>
        private void OnCompleteActivityHandler()
        {
            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
            }
        }

        /// <summary>
        /// Shows the clock's LeftTime formatted by DataTypeHelper.formatDay, not the float passed
        /// to the handler.
        /// </summary>
        private void OnUpdateActivityHandler(float obj)
        {
            if (activeEndTimeLabel != null)
            {
                activeEndTimeLabel.Content = DataTypeHelper.formatDay(activityBattleTimeClock.LeftTime, false);
            }
        }

        /// <summary>
        /// Payload is an error code, then the package list, costs and pick counts in the same order
        /// as GC_WISH_TREE_INFO, each shifted by one index. An error code of 0 returns before
        /// anything else is read, and any other value applies the refresh.
        /// </summary>
        void GC_WISH_TREE_REFRESH(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;
            byte errorCode = (byte) args[0];
            if (errorCode == 0) return;

            List<WishTreePackageData> packageList = (List<WishTreePackageData>)args[1];

            int exChangeCost = (int)args[2];
            int refreshCost = (int)args[3];

            int maxPickCount = (int)args[4];
            int pickCount = (int)args[5];

            // Button data and gold change at once, but the tree contents are replaced only after
            // the coroutine's delay.
            StartCoroutine(setWaitRefresh(packageList));

            panelAppleTree.setBtnData(exChangeCost, refreshCost, maxPickCount, pickCount);

            goldLabel.text = PlayerModelLocator.Singleton.TotalGold + "";
        }

        IEnumerator setWaitRefresh(List<WishTreePackageData> packageList)
        {
            // After the 1.2 second wait, setRefresh runs on the panel and is then followed by the
            // new package list.
            yield return new WaitForSeconds(1.2f);
            panelAppleTree.setRefresh();
            panelAppleTree.setTreeData(packageList);
        }

        /// <summary>
        /// Payload is an error code, a per-slot state list, common data, then the two costs and two
        /// pick counts. Counters and buttons are refreshed before setPickResult receives the state
        /// list.
        /// </summary>
        void GC_WISH_TREE_PICK(MessageObject eb)
        {
            object[] args = (object[])eb.MsgValue;
            byte errorCode = (byte)args[0];

            List<int> stateList = (List<int>)args[1];

            WishTreeLocator.Instance.wishTreePoint = (WishTreeCommonData)args[2];
            setUIData(WishTreeLocator.Instance.wishTreePoint);
            int exChangeCost = (int)args[3];
            int refreshCost = (int)args[4];

            int maxPickCount = (int)args[5];
            int pickCount = (int)args[6];

            panelAppleTree.setBtnData(exChangeCost, refreshCost, maxPickCount, pickCount);
            panelAppleTree.setPickResult(stateList);
        }

        void GC_WISH_TREE_INFO_OVER(MessageObject eb)
        {
            // Shows the activity-end text from the worldboss module as a bubble and then hides the
            // window.
            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.worldboss, "activityEnd"));
            Hide();
        }

        /// <summary>
        /// args[0] selects which apple counter to set and args[1] is its new count: 22 sets red, 23
        /// sets yellow (goldApple) and 24 sets blue (copperApple), while any other value changes
        /// nothing. The exchange window handles the same message with the same mapping.
        /// </summary>
        void GC_WISH_TREE_PACKAGE_NUMBERS(MessageObject eb)  //许愿树包物品数量
        {
            object[] args = (object[])eb.MsgValue;
            int resultState = (int)args[0];
            int packageSum = (int)args[1];

            switch (resultState)
            {
                case 22:
                    WishTreeLocator.Instance.redApple = packageSum;
                    appleRedLabel.text = "x" + packageSum;
                    break;

                case 23:
                    WishTreeLocator.Instance.goldApple = packageSum;
                    appleYellowLabel.text = "x" + packageSum;
                    break;

                case 24:
                    WishTreeLocator.Instance.copperApple = packageSum;
                    appleBlueLabel.text = "x" + packageSum;
                    break;
            }
        }

        private void OnRankHandler(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREERANK,1);

        }

        private void OnAppleExchangleHandler(object sender, EventArgs e)
        {
          WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREEEXCHANGE);
        }

        /// <summary>
        /// Closing returns to the consume-activities window, stops the countdown and removes the
        /// state-changed subscription added in OnShow.
        /// </summary>
        private void OnCloseHandler(object sender, EventArgs e)
        {
            Hide();
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CONSUMEACTIVITIES) ;

            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
            }

            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_STATE_CHANGED",GC_WISH_TREE_STATE_CHANGED);
        }

        /// <summary>
        /// Stops the timer and removes it by its id, clears and destroys both panels, then removes
        /// every subscription made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (activityBattleTimeClock != null)
            {
                activityBattleTimeClock.Stop();
                TimerManager.Instance.Remove(activityWishTreeClockTimeId);
            }

            if (panelAppleTree != null)
            {
                panelAppleTree.Clear();
                panelAppleTree.Destroy();
            }

            if(panelResult != null)
            {
                panelResult.Clear();
                panelResult.Destroy();
            }
            

            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_INFO",GC_WISH_TREE_INFO);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_INFO_RECEIVE_STATE",GC_WISH_TREE_INFO_RECEIVE_STATE);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_PICK", GC_WISH_TREE_PICK);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_INFO_OVER", GC_WISH_TREE_INFO_OVER);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_REFRESH",GC_WISH_TREE_REFRESH);
            NotificationManager.Instance.UnSubscribe("GC_WISH_TREE_PACKAGE_NUMBERS",GC_WISH_TREE_PACKAGE_NUMBERS);
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE",GC_CONSUME_ACTIVITY_RANK_CHANGE);
        }






    }
}
