/*
 * Lets the player choose how many training runs to perform at once: 1, 5 or 10. OnShow reads the
 * player's VIP level, unlocks the five-run option from level 4 and the ten-run option from level
 * 5, and colours each status label green or red. A click on an unlocked option passes the count to
 * HeroDetailManager's SelectTrainTime callback, if one is set, and hides the window. A click on a
 * locked option only shows a tip and keeps the window open.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowSelectTrainTimes : UIWindow
    {
        private IconButton oneBtn;
        private IconButton fiveBtn;
        private IconButton tenBtn;
        private UIPlus oneOpenLabel;
        private UIPlus fiveOpenLabel;
        private UIPlus tenOpenLabel;
        private UILabel oneNameLabel;
        private UILabel fiveNameLabel;
        private UILabel tenNameLabel;
        private SimpleButton closeBtn;

        /// <summary>
        /// VIP thresholds; they also fill the trainVip text shown on a locked option.
        /// </summary>
        private const int vip4 = 4;
        private const int vip5 = 5;

        /// <summary>
        /// Computed in OnShow and checked on click, so they reflect the VIP level at the moment the
        /// window was shown.
        /// </summary>
        private bool isFive;
        private bool isTen;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            oneBtn = FindChildComponent<IconButton>("IconButton_One");
            fiveBtn = FindChildComponent<IconButton>("IconButton_Five");
            tenBtn = FindChildComponent<IconButton>("IconButton_Ten");
            oneOpenLabel = FindChildComponentByPath<UIPlus>("IconButton_One/Label_Open");
            fiveOpenLabel = FindChildComponentByPath<UIPlus>("IconButton_Five/Label_Open");
            tenOpenLabel = FindChildComponentByPath<UIPlus>("IconButton_Ten/Label_Open");
            oneNameLabel = FindChildComponentByPath<UILabel>("IconButton_One/Label_Name");
            fiveNameLabel = FindChildComponentByPath<UILabel>("IconButton_Five/Label_Name");
            tenNameLabel = FindChildComponentByPath<UILabel>("IconButton_Ten/Label_Name");
            closeBtn = FindChildComponent<SimpleButton>("SimpleButton_Close");

            // The single-run option has no requirement, so its status text is set once here, while
            // the five and ten options are refreshed on every show.
            oneOpenLabel.Text = Lang.GetValue(MoudleName.heroWindow, "trainSelect");
            oneNameLabel.text = Lang.GetValue(MoudleName.heroWindow, "trainCount", 1);
            fiveNameLabel.text = Lang.GetValue(MoudleName.heroWindow, "trainCount", 5);
            tenNameLabel.text = Lang.GetValue(MoudleName.heroWindow, "trainCount", 10);
            closeBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");

            AddMouseClickEvent(oneBtn.gameObject, OnClickOne);
            AddMouseClickEvent(fiveBtn.gameObject, OnClickFive);
            AddMouseClickEvent(tenBtn.gameObject, OnClickTen);
            AddMouseClickEvent(closeBtn.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            
            var level = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            // Example: VIP 4 unlocks five runs but not ten, so the ten option shows the trainVip
            // text with 5 in red.
            isFive = level >= vip4;
            fiveOpenLabel.Color = isFive ? Styles.STYLE_GREEN_Label : Styles.STYLE_RED_Label;
            fiveOpenLabel.Text = isFive ? Lang.GetValue(MoudleName.heroWindow, "trainSelect") : Lang.GetValue(MoudleName.heroWindow, "trainVip", vip4);
            isTen = level >= vip5;
            tenOpenLabel.Color = isTen ? Styles.STYLE_GREEN_Label : Styles.STYLE_RED_Label;
            tenOpenLabel.Text = isTen ? Lang.GetValue(MoudleName.heroWindow, "trainSelect") : Lang.GetValue(MoudleName.heroWindow, "trainVip", vip5);
        }

        private void OnClickOne(object sender, EventArgs e)
        {
            // The count is delivered before the window hides.
            OnSelect(1);
            Hide();
        }

        private void OnClickFive(object sender, EventArgs e)
        {
            if (!isFive)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "vipLimitTip"));
                return;
            }
            OnSelect(5);
            Hide();
        }

        private void OnClickTen(object sender, EventArgs e)
        {
            if (!isTen)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "vipLimitTip"));
                return;
            }
            OnSelect(10);
            Hide();
        }

        private void OnSelect(int times)
        {
            // With no callback registered the choice is dropped, but the click handlers still hide
            // the window.
            if (HeroDetailManager.Singleton.SelectTrainTime != null)
            {
                HeroDetailManager.Singleton.SelectTrainTime(times);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
