/*
 * Recharge window with a VIP tab, a charge tab and a header that shows VIP level progress. The tab
 * comes from the data passed when the window is opened, clamped to 0 or 1. ChangeView toggles the
 * two contents, moves the header and refreshes it. RefreshUi rebuilds the header from player
 * properties and also handles three property-change notifications. Those subscriptions are added
 * on each show and removed on close and on destroy.
 */
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Game.Moudles.Recharge
{
    public class WindowRecharge : UIWindow
    {
        ContentVip contentVip;
        ContentReCharge contentReCharge;
        UILabel glodValueLabel;
        UILabel nextLevelValueLabel;
        UILabel curVipLevelLabel;
        UINormalProgressBar normalProgress;
        UISprite goldIcon;
        UILabel tipLabel2;
        GameObject vipConent;
        GameObject maxVipConent;

        GameObject topContent;
        /// <summary>
        /// 0 selects the VIP tab and 1 the charge tab. It is reset to 0 on close, so a later
        /// opening without data starts on the VIP tab.
        /// </summary>
        int defaultSelectIndex;

        public WindowRecharge() { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            topContent = FindChild("TopContent");
            AddChildMouseClickEvent("Sprite_Exit", OnClose);

            contentVip = new ContentVip(FindChild("VipContent"));
            contentVip.OnChange = ChangeView;

            contentReCharge = new ContentReCharge(FindChild("ChargeContent"));
            contentReCharge.OnChange = ChangeView;

            glodValueLabel = FindChildComponent<UILabel>("GlodValueLabel");
            goldIcon = FindChildComponent<UISprite>("GlodIcon");
            tipLabel2 = FindChildComponent<UILabel>("TipLabel2");
            nextLevelValueLabel = FindChildComponent<UILabel>("LevelValueLabel");
            curVipLevelLabel = FindChildComponent<UILabel>("VipLevelLabel");
            normalProgress = FindChildComponent<UINormalProgressBar>("NormalProgressBar");
            vipConent = FindChild("VipLevelContent");
            maxVipConent = FindChild("MaxVipLevelContent");
            maxVipConent.gameObject.SetActive(false);

            // Runs a first refresh on the VIP tab before any window data is known.
            ChangeView(0);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (contentVip != null)
            {
                contentVip.Destroy();
            }
            if (contentReCharge != null)
            {
                contentReCharge.Destroy();
            }
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL, RefreshUi);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_TOTAL_CHARGE_POINT, RefreshUi);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_VIP_UP_POINT, RefreshUi);
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data != null)
            {
                int tag = (int)Data;
                // Clamps any int to 0 or 1: -3 gives 0, 5 gives 1. Data that is not a boxed int
                // throws an InvalidCastException at the cast.
                defaultSelectIndex = Math.Min(1, Math.Max(0, tag));
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each notification name is the prefix joined with a property constant. All three feed
            // the same RefreshUi.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL, RefreshUi);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_TOTAL_CHARGE_POINT, RefreshUi);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_VIP_UP_POINT, RefreshUi);
            // Applies the tab chosen from OnData, or the one kept from the last opening.
            ChangeView(defaultSelectIndex);
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
            // The unsubscribes mirror OnShow, so closing and reopening does not attach RefreshUi
            // twice.
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL, RefreshUi);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_TOTAL_CHARGE_POINT, RefreshUi);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_VIP_UP_POINT, RefreshUi);
            defaultSelectIndex = 0;
        }

        void ChangeView(int type)
        {
            if (type == 0)
            {
                contentVip.IsActive = true;
                contentReCharge.IsActive = false;
                // The header sits at y 15 on the VIP tab and at y 10 on the charge tab.
                topContent.transform.localPosition = new Vector3(0, 15, 0);
            }
            else
            {
                contentVip.IsActive = false;
                contentReCharge.IsActive = true;
                topContent.transform.localPosition = new Vector3(0, 10, 0);
            }

            RefreshUi();
            // Only when the platform SDK type is caldadortwMycard does each tab switch also
            // request balance information from the server.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwMycard)
            {
                ChargeCGMessage.CG_REFRESH_MYCARD_BALLANCE_INFO();
            }
        }

        /// <summary>
        /// The optional argument lets this serve both as a notification handler and as a direct
        /// call.
        /// </summary>
        public void RefreshUi(MessageObject eb = null)
        {
            int curLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            // The returned template's Id counts as the top VIP level. A null result takes the last
            // branch, which hides both header blocks.
            VipLevelTemplate vipLevelTemplate = ActivitysManager.Singleton.GetMaxVipTemplate(curLevel);

            if (vipLevelTemplate != null)
            {
                // A first guess that the progress branch overwrites with the clamped next level.
                nextLevelValueLabel.text = "VIP"+(curLevel + 1);

                // Reaching the top Id swaps the progress block for the max-level block.
                if (curLevel == vipLevelTemplate.Id)
                {
                    vipConent.gameObject.SetActive(false);
                    maxVipConent.gameObject.SetActive(true);
                    curVipLevelLabel.text = "VIP" + curLevel;
                }
                else
                {
                    vipConent.gameObject.SetActive(true);
                    maxVipConent.gameObject.SetActive(false);
                    // Example: level 3 with top Id 10 gives next level 4. The result never exceeds
                    // the top Id.
                    int nextLevel = Math.Min(curLevel + 1, vipLevelTemplate.Id);
                    VipLevelTemplate nextTemplate = ActivitysManager.Singleton.GetVipLevelTemplate(nextLevel);
                    if (nextTemplate != null)
                    {
                        int needTota = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_VIP_UP_POINT);
                        int curTota = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_TOTAL_CHARGE_POINT);

                        // The amount still to charge is the level-up points minus the charged
                        // total: needing 500 with 320 charged shows 180, and the bar shows 320 of
                        // 500.
                        glodValueLabel.text = (needTota - curTota).ToString();
                        nextLevelValueLabel.text = "VIP" + (nextTemplate.Id);
                        SetTipLabelPosition();

                        curVipLevelLabel.text = "VIP" + curLevel;

                        normalProgress.CurrentValue = curTota;
                        normalProgress.MaxValue = needTota;
                    }
                }

                // The VIP content follows the current level whenever a top template exists.
                contentVip.UpdateView(curLevel);
            }
            else
            {
                vipConent.gameObject.SetActive(false);
                maxVipConent.gameObject.SetActive(false);
                contentVip.Clear();
            }
        }

        void SetTipLabelPosition()
        {
            //获得金钱后需要调整位置
            goldIcon.transform.localPosition = new Vector3(glodValueLabel.transform.localPosition.x + glodValueLabel.localSize.x, goldIcon.transform.localPosition.y, 0);
            tipLabel2.transform.localPosition = new Vector3(goldIcon.transform.localPosition.x + goldIcon.localSize.x, tipLabel2.transform.localPosition.y, 0);
            nextLevelValueLabel.transform.localPosition = new Vector3(tipLabel2.transform.localPosition.x + tipLabel2.localSize.x, nextLevelValueLabel.transform.localPosition.y, 0);
        }
    }
}
