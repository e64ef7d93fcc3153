/*
 * Hosts the two opening-activity tabs: ContentServer on tab 0 and ContentWelfare on tab 1,
 * switched through a ToggleGroup. Each show or tab change hands the selected panel its group data
 * from ActivitysManager, which makes that panel request fresh data from the server.
 * SetTabFlagsState lights each tab's flag from the groups' receiveCount, and it runs on show and
 * on every GC_OPENSERVER_WELFARE_FLAG_UPDATE, which both panels send after a reward update.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 开服7日活动
    /// </summary>
    public class WindowOpenServer : UIWindow
    {
        private ContentServer contentServer;
        private ContentWelfare contentWelfare;
       ToggleGroup menuGroup;
        /*Tab标识*/
        private UISprite flag_openServer;
        private UISprite flag_welfare;
        /**当前选定标签*/
        private int SelectedIndex;
        public WindowOpenServer()
        {
            Load("Activitys/Window_OpenServer");
        }
        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            //内部窗口
            contentServer = new ContentServer(FindChild("ServerContent"));
            // Both panels wrap child objects of this window's prefab, so they must be built after
            // the window has loaded.
            contentWelfare = new ContentWelfare(FindChild("WelfareContent"));

            //菜单组
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // OnChanegMenu is the only place the panels are activated and given data, so a tab
            // change must go through it.
            menuGroup.OnChange += OnChanegMenu;

            //Tab标示
            flag_openServer = FindChildComponent<UISprite>("remindFlag_openServer");
            flag_welfare = FindChildComponent<UISprite>("remindFlag_welfare");
            ///充值按钮
            SimpleButton btnRecharge = FindChildComponent<SimpleButton>("SimpleButton_Recharge");
            btnRecharge.Label = Lang.GetValue(MoudleName.common, "btnRecharge");
            //按钮Label
            SimpleButton[] btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            // MenuGroup needs at least two SimpleButton children, labelled in hierarchy order.
            btns[0].Label = Lang.GetValue(MoudleName.activity, "openServerName1");
            btns[1].Label = Lang.GetValue(MoudleName.activity, "openServerName2");
            AddMouseClickEvent(btnRecharge.gameObject, OnRecharge);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RECEIVE_REWARD_SUCCEED, ShowSuccedTip);
            NotificationManager.Instance.Subscribe(NotificationType.GC_OPENSERVER_WELFARE_FLAG_UPDATE, SetTabFlagsState);
        }
        /// <summary>
        /// 当界面被显示出来
        /// </summary>
        protected override void OnShow()
        {
            // SelectedIndex starts at 0 and keeps the last tab across shows. When the group is
            // already on that index, OnChanegMenu is called directly so the panel still reloads;
            // otherwise only SelectIndex is assigned, and the reload depends on the OnChange
            // subscription.
            base.OnShow();

            //选定标签是当前标签切换
            if (menuGroup.SelectIndex == SelectedIndex)
            {
                //手动切换
                OnChanegMenu();
            }
            else
            {
                //自动切换
                menuGroup.SelectIndex = SelectedIndex;
            }
            // Flags are refreshed from the cached group data on every show, before any server
            // reply comes in.
            SetTabFlagsState();
        }
        /// <summary>
        /// 更改标签菜单
        /// </summary>
        private void OnChanegMenu()
        {
            // Saved here so the next OnShow reopens this same tab.
            SelectedIndex = menuGroup.SelectIndex;
            if (menuGroup.SelectIndex == 0)
            {
                contentServer.IsActive = true;
                contentWelfare.IsActive = false;
                ActivityGroupInfoData data = ActivitysManager.Singleton.GetBigGroupInfoData(ActivityType.openServer);
                contentServer.SetData(data);
            }
            else
            {
                contentServer.IsActive = false;
                contentWelfare.IsActive = true;
                ActivityGroupInfoData data = ActivitysManager.Singleton.GetBigGroupInfoData(ActivityType.welfare);
                // The welfare panel's buy button only runs OnWalfareBuy, which moves the player to
                // tab 0, where ContentServer does the actual purchase.
                contentWelfare.SetData(data, OnWalfareBuy);
            }
        }
        /// <summary>
        /// Tab红点标识设置
        /// </summary>
        /// <param name="eb"></param>
        public void SetTabFlagsState(MessageObject eb = null)
        {
            // Stops when either flag sprite is missing, so neither flag is touched.
            if (flag_openServer == null || flag_welfare == null)//活动关闭可能导致为空
            {
                return;
            }
            //开服竞赛红点
            ActivityGroupInfoData openServerGroup = ActivitysManager.Singleton.GetBigGroupInfoData(ActivityType.openServer);
            int kefuGain = PlayerModelLocator.Singleton.GetProperty((int)RoleProperties.PROMPT_BUY_FUND_STATE);//客服额外操作增加的可领取奖励次数
            // The player property is added to the claimable count, so receiveCount 0 with a
            // property value of 1 still lights the flag; a null group keeps it off.
            if (openServerGroup != null && openServerGroup.receiveCount + kefuGain > 0)
            {
                flag_openServer.gameObject.SetActive(true);
            }
            else
            {
                flag_openServer.gameObject.SetActive(false);
            }
            //开服福利红点
            ActivityGroupInfoData welfareGroup = ActivitysManager.Singleton.GetBigGroupInfoData(ActivityType.welfare);
            // The welfare flag depends only on receiveCount, and a null group hides it.
            if (welfareGroup != null && welfareGroup.receiveCount > 0)
            {
                flag_welfare.gameObject.SetActive(true);
            }
            else
            {
                flag_welfare.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 跳转充值界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecharge(object sender, EventArgs e)
        {
            // Opens the shop window with 1 as its argument.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SHOP, 1);
        }
        
        private void OnWalfareBuy()
        {
            // Assigning the index is left to OnChange and OnChanegMenu to swap the visible panel.
            menuGroup.SelectIndex = 0;
        }

        /// <summary>
        /// 领取奖励成功提示
        /// </summary>
        private void ShowSuccedTip(MessageObject eb)
        {
        }

        /// <summary>
        /// 当界面被移除时
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each panel holds its own notification subscriptions and releases them in its
            // OnDestroy.
            if (contentServer != null)
            {
                contentServer.Destroy();
            }
            if (contentWelfare != null)
            {
                contentWelfare.Destroy();
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RECEIVE_REWARD_SUCCEED, ShowSuccedTip);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_OPENSERVER_WELFARE_FLAG_UPDATE, SetTabFlagsState);
        }
    }
}
