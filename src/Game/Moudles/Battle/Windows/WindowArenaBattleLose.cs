/*
 * Arena defeat screen built on BaseBattleWindow. On each showing it reads the arena result from
 * ArenaModelLocator, rolls the experience bar and the silver and reputation counters up over
 * RollUpTime, and shows the doubled-reward mark when it applies. Closing queues the level-up
 * popup, whose callback reopens the arena window, before the base close hides this window and
 * leaves the battle.
 */
using System;
using UnityEngine;

using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Arena;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowArenaBattleLose : BaseBattleWindow
    {
        /// <summary>
        /// Shared duration for the experience bar and both counter tweens, and also the delay
        /// before the doubled reputation text appears.
        /// </summary>
        private const float RollUpTime = 2f;
        
        UIExpItem expItem;
        UILabel moneyLbl;
        UILabel reputationLbl;
        ArenaBattleResultNeedData battleResultNeedData;
        UISprite resDoubleLabel;

        int Money
        {
            set 
            {
                TweenLabelIntValue.Begin(moneyLbl.gameObject, RollUpTime, 0, value);
            }
        }

        int Reputation
        {
            set 
            {
                TweenLabelIntValue.Begin(reputationLbl.gameObject, RollUpTime, 0, value);
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The 114 is passed as the horizontal offset of the bar's content.
            expItem = new UIExpItem(this.FindChildComponent<Transform>("ExpItemParent"), 114f);
            moneyLbl = this.FindChildComponent<UILabel>("CoinValue");
            reputationLbl = this.FindChildComponent<UILabel>("ReputationValue");
            new UIPromoteMethodsItem(this.FindChildComponent<Transform>("PromoteMethodsParent"));
            resDoubleLabel = this.FindChildComponent<UISprite>("Label_ResDouble");
        }

        protected override void OnShow()
        {
            base.OnShow();

            battleResultNeedData = ArenaModelLocator.Instance.ArenaBattleResultNeed;

            expItem.RefreshBar(battleResultNeedData.ExpToAdd, RollUpTime, battleResultNeedData.OldLevel, battleResultNeedData.OldExp);
            resDoubleLabel.gameObject.SetActive(RaidModelLocator.Instance.isResDouble);
            Money = battleResultNeedData.SliverToAdd;

            // With doubled rewards, the counter rolls to half the total and, once the roll ends,
            // is replaced by "half x 2". A total of 30 shows 15 and then "15 x 2"; an odd 31 also
            // shows 15 because of integer division.
            if (RaidModelLocator.Instance.isResDouble)
            {
                Reputation = battleResultNeedData.ReputationToAdd / 2;
                GameUtils.DelayExcute(RollUpTime, delegate()
                {
                    // Guards against the label being gone by the time the delayed callback runs.
                    if (reputationLbl != null)
                    {
                        reputationLbl.text = string.Format("{0} x {1}", battleResultNeedData.ReputationToAdd / 2, 2);
                    }
                });
            }
            else
            {
                Reputation = battleResultNeedData.ReputationToAdd;
            }
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            // The popup is queued before the base close hides this window.
            Moudles.MainPlayer.WindowMainPlayerLevelUp.ShowLevelUp(true, () =>
            {
                WindowManager.ShowWindow(WindowType.WINDOW_ARENA, true);
            });

            base.OnClose(sender, e);
        }
    }
}
