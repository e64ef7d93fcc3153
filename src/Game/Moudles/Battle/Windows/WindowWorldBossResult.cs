/*
 * Shows the world boss battle result when the window opens. It fills labels with the damage,
 * gongxun and feat values from WorldBossLocator.Instance and shows the lucky marker only when
 * lucky is set. It lists the lucky bonus drops followed by the kill bonus drops. The reward
 * strip's local position is cached once at init and restored on every show before any shift is
 * applied, so offsets from earlier shows don't add up. Closing the window opens the boss window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.WorldBoss;
using UnityEngine;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowWorldBossResult : BaseBattleWindow
    {
        private const float RollUpTime = 2.0f;
        /// <summary>
        /// Horizontal spacing per reward slot, used only to center a strip that holds fewer than
        /// MaxVisibleDropCount rewards.
        /// </summary>
        private const float RewardItemInterval = 130.0f;

        private const int MaxVisibleDropCount = 5;

        private UILabel damageLbl;
        private UILabel gongXunLbl;
        private UILabel zhanGongLbl;
        private UILabel isLuckyLbl;

        private DropInfosDisplay dropInfosDisplay;
        private Vector3 dropsPosCached;

        public WindowWorldBossResult()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            damageLbl = FindChildComponent<UILabel>("DamageValue");
            gongXunLbl = FindChildComponent<UILabel>("GongXunValue");
            zhanGongLbl = FindChildComponent<UILabel>("ZhanGongValue");
            isLuckyLbl = FindChildComponent<UILabel>("LuckLabel");
            dropInfosDisplay = new DropInfosDisplay(FindChild("Rewards"), true, true, RewardStyle.Normal, 108, true, false);
            // Baseline position of the reward strip; OnShow resets to it before re-centering.
            dropsPosCached = dropInfosDisplay.ViewRoot.transform.localPosition;
        }

        protected override void OnShow()
        {
            base.OnShow();
            dropInfosDisplay.ViewRoot.transform.localPosition = dropsPosCached;
            PlayWinAni();
            damageLbl.text = WorldBossLocator.Instance.damage.ToString();
            gongXunLbl.text   = WorldBossLocator.Instance.gongxun.ToString();
            zhanGongLbl.text    = WorldBossLocator.Instance.feat.ToString();
            isLuckyLbl.gameObject.SetActive(WorldBossLocator.Instance.lucky);
            // Lucky bonus drops come first, then kill bonus drops, in one list.
            List<DropInfoData> dropInfos = WorldBossLocator.Instance.luckyBonus.Concat(WorldBossLocator.Instance.killBonus).ToList();
            int normalCount = 0;
            if (dropInfos != null)
            {
                normalCount = dropInfos.Count;
                if (normalCount < MaxVisibleDropCount)
                {
                    // Shifts the strip right by half the width of the empty slots, e.g. 3 drops
                    // gives 130 * (5 - 3) * 0.5 = 130 units; 5 or more drops get no shift.
                    dropInfosDisplay.ViewRoot.transform.localPosition += Vector3.right * RewardItemInterval * (MaxVisibleDropCount - normalCount) * 0.5f;
                }
                dropInfosDisplay.Data = dropInfos.ToList();
            }

        }

        protected override void OnClose(object sender, EventArgs e)
        {
            base.OnClose(sender, e);
            // Leaving the result screen goes back to the boss window.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_BOSS, null);
        }
    }
}
