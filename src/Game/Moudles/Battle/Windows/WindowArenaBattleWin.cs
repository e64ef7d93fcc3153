/*
 * Arena victory screen: it plays the win effects; shows the star rating, rank change, experience,
 * silver and reputation; and lets the player flip reward cards. Data comes from ArenaModelLocator
 * on each showing and is passed to UIChooseCard, UIStarEvaluateItem and UIExpItem. OnShow sets
 * chooseCarded to false, and it turns true only when the cards report a finished flip; OnClose
 * ignores clicks until then. Once it is set, closing queues the level-up popup that leads back to
 * the arena, sends a sub-panel close notification and hides the window.
 */
using System;
using UnityEngine;

using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Arena;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowArenaBattleWin : BaseBattleWindow
    {
        private const float RollUpTime = 2f;
        
        UIStarEvaluateItem starEvaluateItem;
        UIExpItem expItem;
        ArenaBattleResultNeedData battleResultNeedData;
        UIChooseCard chooseCard;
        UILabel moneyLbl;
        UILabel reputationLbl;
        UILabel chooseCardTipLbl;
        UILabel chooseCardRewardLbl;
        UILabel rankFromLbl;
        UILabel rankToLbl;
        UISprite resDoubleLabel;
        bool chooseCarded = false; //如果确认了翻牌结果才可领取奖励,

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
            expItem = new UIExpItem(this.FindChildComponent<Transform>("ExpItemParent"), 114f);
            starEvaluateItem = new UIStarEvaluateItem(FindChild("StarEvaluateItem"));
            starEvaluateItem.SetShowVars(true, false, true);
            moneyLbl = this.FindChildComponent<UILabel>("CoinValue");
            reputationLbl = this.FindChildComponent<UILabel>("ReputationValue");
            chooseCardTipLbl = this.FindChildComponent<UILabel>("ChooseTip");
            chooseCardRewardLbl = this.FindChildComponent<UILabel>("ChooseReceiveLbl");
            rankFromLbl = this.FindChildComponent<UILabel>("RankFrom");
            rankToLbl = this.FindChildComponent<UILabel>("RankTo");
            chooseCard = new UIChooseCard(this.FindChildComponent<UIGrid>("ChooseItems"));
            // Subscribed once here, so the handler stays in place across showings.
            chooseCard.CardsFlipFinished += OnCardsFlipFinished;
            resDoubleLabel = this.FindChildComponent<UISprite>("Label_ResDouble");
        }

        void OnCardsFlipFinished()
        {
            // Without drop data the close gate is still opened, so closing is unblocked even when
            // nothing was won; only the choose prompt stays visible.
            if (battleResultNeedData == null
                || battleResultNeedData.DropInfo == null
                || battleResultNeedData.DropInfo.Count == 0)
            {
                chooseCarded = true;
                Assets.Scripts.Core.Utils.Logger.Log("not found DropInfo");
                return;
            }

            // Only the first drop is named, with a count of 1. Its name is coloured by the
            // reward's star grade and placed into the localized tip, which then replaces the
            // choose prompt.
            DropInfoData drop = battleResultNeedData.DropInfo[0];
            RewardData rewardData = new RewardData((RewardConstent.RewardType)drop.dropType, drop.dropTemplateId, 1);
            string rewardName = ColorType.GetColorByStar(rewardData.Star, rewardData.Name);
            chooseCardRewardLbl.text = Lang.GetValue(MoudleName.plunder, "battleTip", rewardName);
            chooseCarded = true;
            chooseCardTipLbl.enabled = false;
            chooseCardRewardLbl.enabled = true;
        }

        protected override void OnShow()
        {
            base.OnShow();

            PlayWinAni();
            // Reset on every showing, so each new result must be flipped before the window can
            // close.
            chooseCarded = false;
            chooseCardTipLbl.enabled = true;
            chooseCardRewardLbl.enabled = false;

            // Shown under its own current parent, that is, in place.
            chooseCard.Show(chooseCard.ViewRoot.transform.parent);


            battleResultNeedData = ArenaModelLocator.Instance.ArenaBattleResultNeed;

            chooseCard.Init(battleResultNeedData.DropInfo);
            starEvaluateItem.SetData((byte)battleResultNeedData.Star, RaidConstent.PveBattleType.Normal);

            // An OldRank of -1 shows a localized text instead of a number.
            rankFromLbl.text = battleResultNeedData.OldRank == -1 ?
                Lang.GetValue(MoudleName.arena, "arenaWeiShangBang") :
                battleResultNeedData.OldRank.ToString();

            rankToLbl.text = battleResultNeedData.NewRank.ToString();

            expItem.RefreshBar(battleResultNeedData.ExpToAdd, RollUpTime, battleResultNeedData.OldLevel, battleResultNeedData.OldExp);
            resDoubleLabel.gameObject.SetActive(RaidModelLocator.Instance.isResDouble);
            
            Money = battleResultNeedData.SliverToAdd;


            // Same doubling display as the defeat screen: the counter rolls to half, then after
            // RollUpTime reads "half x 2".
            if (RaidModelLocator.Instance.isResDouble)
            {
                Reputation = battleResultNeedData.ReputationToAdd / 2;
                GameUtils.DelayExcute(RollUpTime, delegate()
                {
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
            // Clicks before the flip finishes are ignored, and the window stays open.
            if (chooseCarded)
            {
                WindowMainPlayerLevelUp.ShowLevelUp(true,()=>
                {
                    WindowManager.ShowWindow(WindowType.WINDOW_ARENA, true);
                });
                
                NotificationManager.Instance.Notify(Constant.NotificationType.SUBPANEL_CLOSE, 5);
                base.OnClose(sender, e);
            }
        }
    }
}
