/*
 * Runs the mail window. Each time it is shown, it turns on a loading indicator and asks the server
 * for the mail list. When the list reply or a delete-success notice arrives, it rebuilds the
 * visible list for the selected tab from MailModelLocator. The tab index in menuGroup chooses
 * between the full mail list, which is sorted with the model's comparer, and lists filtered by
 * mail type. The chosen list becomes the data provider of a UIList of UIMailItem rows. The two
 * notification subscriptions made in OnInitComponents are removed in OnDestroy.
 */
namespace Assets.Scripts.Game.Moudles.EMail
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 邮件窗口
    /// </summary>
    public class WindowMail : UIWindow
    {
        #region 变量定义
        #region 邮件列表
        /// <summary>
        /// Rows are UIMailItem instances; the contents are replaced by OnMenuChanged whenever a tab
        /// changes or a server notice arrives.
        /// </summary>
        private Assets.Scripts.Game.Widget.UIList mailList;
        #endregion
        
        #region 菜单切换
        /// <summary>
        /// Tab index 0 shows all mail, 1 system mail and 2 battle mail; any other index falls to
        /// the else branch in OnMenuChanged and shows MAIL_TYPE_SNS mail.
        /// </summary>
        private Assets.Scripts.Game.Widget.ToggleGroup menuGroup;
        #endregion

        #region 标题
        private UILabel titleLabel;
        #endregion

        #region 邮件标签按钮
        /// <summary>
        /// Tab buttons in the same order as the menuGroup indices; their localized labels are set
        /// in OnInitComponents.
        /// </summary>
        private Assets.Scripts.Game.Widget.SimpleButton SimpleButton_0;
        private Assets.Scripts.Game.Widget.SimpleButton SimpleButton_1;
        private Assets.Scripts.Game.Widget.SimpleButton SimpleButton_2;
        private Assets.Scripts.Game.Widget.SimpleButton SimpleButton_3;
        #endregion
        #endregion

        #region UEvent
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.mail, "titleLabel");

            SimpleButton_0 = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("SimpleButton_0");
            SimpleButton_1 = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("SimpleButton_1");
            SimpleButton_2 = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("SimpleButton_2");
            SimpleButton_3 = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("SimpleButton_3");
            SimpleButton_0.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.mail, "btnAll");
            SimpleButton_1.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.mail, "btnSystem");
            SimpleButton_2.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.mail, "btnFight");
            SimpleButton_3.Label = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.mail, "btnCommunication");


            mailList = this.FindChildComponent<Assets.Scripts.Game.Widget.UIList>("MailList");
            mailList.Initialize<UIMailItem>(6);
            menuGroup = this.FindChildComponent<Assets.Scripts.Game.Widget.ToggleGroup>("MenuGroup");
            // The handler is attached before the first selection is assigned, so a change event
            // raised by that assignment already reaches OnMenuChanged.
            menuGroup.OnChange += OnMenuChanged;
            menuGroup.SelectIndex = 0;

            AddChildMouseClickEvent("Button_Close", OnClose);
            // Both handlers are removed in OnDestroy with the same method groups, so the subscribe
            // and unsubscribe pairs must stay in step.
            NotificationManager.Instance.Subscribe(NotificationType.GC_MAIL_LIST, OnMailList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_DEL_MAIL_SUCCESS, OnDelMailSuccess);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mailList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_MAIL_LIST, OnMailList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DEL_MAIL_SUCCESS, OnDelMailSuccess);
        }
        #endregion

        #region 消息回调
        /// <summary>
        /// Only re-reads the model for the current tab; the window itself never removes the deleted
        /// entry from its list.
        /// </summary>
        private void OnDelMailSuccess(MessageObject eb)
        {
            OnMenuChanged();
        }

        private void OnMailList(MessageObject eb)
        {
            // Ends the loading state that OnShow started with the same second argument.
            SetLoading(false, 5);
            OnMenuChanged();
        }
        #endregion

        protected override void OnShow()
        {
            base.OnShow();
            // Every show starts loading and sends a fresh list request; OnMailList ends the
            // loading state when the reply arrives.
            SetLoading(true, 5);
            Assets.Scripts.Game.Message.Message.MailCGMessage.CG_MAIL_LIST();
        }

        #region 切换菜单
        /// <summary>
        /// Each branch reads the model again rather than caching. A null list leaves the previous
        /// data provider in place, so the old rows stay visible. Only the "all" tab sorts, and it
        /// sorts the model's own list in place, which changes the order other readers of MailInfos
        /// see. The filtered lists are passed on in the order GetInfosByType returns them.
        /// </summary>
        private void OnMenuChanged()
        {
            if (menuGroup.SelectIndex == 0)
            {
                List<MailInfoData> saveData = MailModelLocator.Instance.MailInfos;
                if (saveData != null)
                {
                    saveData.Sort(MailModelLocator.Instance.MailInfoCompare);
                }

                if (saveData != null)
                {
                    mailList.SetDataProvider(saveData);
                }
            }
            else if (menuGroup.SelectIndex == 1)
            {
                List<MailInfoData> saveData = MailModelLocator.Instance.GetInfosByType(MailType.MAIL_TYPE_SYSTEM);

                if (saveData != null)
                {
                    mailList.SetDataProvider(saveData);
                }
            }
            else if (menuGroup.SelectIndex == 2)
            {
                List<MailInfoData> saveData = MailModelLocator.Instance.GetInfosByType(MailType.MAIL_TYPE_BATTLE);

                if (saveData != null)
                {
                    mailList.SetDataProvider(saveData);
                }
            }
            else
            {
                List<MailInfoData> saveData = MailModelLocator.Instance.GetInfosByType(MailType.MAIL_TYPE_SNS);

                if (saveData != null)
                {
                    mailList.SetDataProvider(saveData);
                }
            }
        }
        #endregion

        #region 关闭
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
        #endregion
    }
}
