/*
 * Shows a window where the player picks one of three patrol types (normal, middle, most), each
 * locked behind a VIP level read from its Lingdi patrol template. Open stores the caller's
 * callback in a static field and toggles the window. Each OnShow refreshes the button labels and
 * the three isVip flags against the player's current VIP level. A click on an unlocked type
 * invokes the stored callback with that type and hides the window, while the close controls only
 * hide it.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class WindowSelectPartolWay : Core.World.UI.UIWindow
    {
        /// <summary>
        /// Static so that Open, which has no instance, can hand the callback to the shown window;
        /// it stays set after hiding and is replaced by the next Open.
        /// </summary>
        static Action<LingDiManager.PatrolType> SelectCompleted;

        public WindowSelectPartolWay()
            : base()
        {
        }

        /// <summary>
        /// 打开选择窗体
        /// </summary>
        public static void Open(Action<LingDiManager.PatrolType> selectCompleted)
        {
            SelectCompleted = selectCompleted;
            // The callback is assigned before the toggle so it is already in place when a
            // selection is made.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SELECT_PARTOL_WAY);
        }

        /// <summary>
        /// Set only by SetButtonType during OnShow; while false, the matching click handler ignores
        /// clicks.
        /// </summary>
        bool isVipNormal = false;
        bool isVipMiddle = false;
        bool isVipMost = false;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            AddChildMouseClickEvent("IconButton_Normal", OnNormal);
            AddChildMouseClickEvent("IconButton_Middle", OnMiddle);
            AddChildMouseClickEvent("IconButton_Most", OnMost);

            // Two controls, a labelled simple button and an icon button, both lead to OnClose.
            var btnClose = FindChildComponent<SimpleButton>("SimpleButton_Close");
            btnClose.Label = Lang.GetValue(MoudleName.common, "btnClose");
            AddMouseClickEvent(btnClose.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // 初始化按钮显示
            SetButtonType("IconButton_Normal", LingDiManager.PatrolType.normal);
            SetButtonType("IconButton_Middle", LingDiManager.PatrolType.middle);
            SetButtonType("IconButton_Most", LingDiManager.PatrolType.most);
        }

        /// <summary>
        /// 设置类型按钮
        /// </summary>
        private void SetButtonType(string btnName, LingDiManager.PatrolType type)
        {
            var btn = FindChildComponent<IconButton>(btnName);
            var labelDesc = FindChildComponentByPath<UILabel>(string.Format("{0}/Label_Desc", btnName));
            var labelOpen = FindChildComponentByPath<UILabel>(string.Format("{0}/Label_Open", btnName));
            var template = LingDiManager.Singleton.GetLingdiPatrolTemplate(type);
            // The interval is divided by 60 before formatting, e.g. a PatrolInterval of 1800 is
            // shown as 30.
            labelDesc.text = Lang.GetValue(MoudleName.lingdi, "giveTime", template.PatrolInterval / 60);
            // A limit of 0 gives an empty Label_Open; otherwise the text names the required VIP
            // level, and the branches below clear it again once that level is reached.
            labelOpen.text = template.VipLevelLimit == 0 ? string.Empty : Lang.GetValue(MoudleName.lingdi, "openVipLevel", template.VipLevelLimit);

            var vipLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);

            // 普通
            if (type == LingDiManager.PatrolType.normal)
            {
                // Example: with VipLevelLimit 3, VIP level 2 disables the button and keeps the
                // requirement text, while VIP level 3 enables it and clears the text.
                isVipNormal = vipLevel >= template.VipLevelLimit;
                btn.isEnable = isVipNormal;
                labelOpen.text = isVipNormal ? string.Empty : labelOpen.text;
            }
            // 一般
            else if (type == LingDiManager.PatrolType.middle)
            {
                isVipMiddle = vipLevel >= template.VipLevelLimit;
                btn.isEnable = isVipMiddle;
                labelOpen.text = isVipMiddle ? string.Empty : labelOpen.text;
            }
            // 高级
            else if (type == LingDiManager.PatrolType.most)
            {
                isVipMost = vipLevel >= template.VipLevelLimit;
                btn.isEnable = isVipMost;
                labelOpen.text = isVipMost ? string.Empty : labelOpen.text;
            }
        }

        #region 鼠标事件方法

        /// <summary>
        /// 点击普通按钮
        /// </summary>
        private void OnNormal(object sender, EventArgs e)
        {
            // This flag guards the selection on top of btn.isEnable: a click on a locked type
            // returns without invoking the callback or hiding.
            if (!isVipNormal) return;

            OnSelect(LingDiManager.PatrolType.normal);
        }

        /// <summary>
        /// 点击一般按钮
        /// </summary>
        private void OnMiddle(object sender, EventArgs e)
        {
            if (!isVipMiddle) return;

            OnSelect(LingDiManager.PatrolType.middle);
        }

        /// <summary>
        /// 点击高级按钮
        /// </summary>
        private void OnMost(object sender, EventArgs e)
        {
            if (!isVipMost) return;

            OnSelect(LingDiManager.PatrolType.most);
        }

        /// <summary>
        /// 选择巡逻方式
        /// </summary>
        private void OnSelect(LingDiManager.PatrolType type)
        {
            // The callback runs before Hide, and the window hides even when no callback was given.
            if (SelectCompleted != null) SelectCompleted.Invoke(type);
            Hide();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        #endregion
    }
}
