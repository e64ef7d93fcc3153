/*
 * Drives the cross-server score war window. When shown it asks the server for score info and win
 * bonuses, then redraws from notifications that answer those requests or report changes.
 * GC_CROSS_SCORE_INFO fills in score and rank and hands up to three opponents to the fixed
 * UIScoreWarItem slots. While the shared activity info has state 1, it also runs a countdown timer
 * whose id comes from the score war model. Buttons open the rank, reward, shop, help and
 * buy-challenge windows, or send a free or paid refresh request. OnAttachEvent and OnDetachEvent
 * subscribe and unsubscribe the same eight notifications, and detaching also removes the countdown
 * timer.
 */
namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Template.cross;
    using Assets.Scripts.Game.Template.vip;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class WindowScoreWar : UIWindow
    {
        public WindowScoreWar()
        {
        }

        /// <summary>
        /// Used when the countdown ends and when the activity is not in state 1: it clears the time
        /// text and hides the endHideObj group.
        /// </summary>
        private void CompleteClock()
        {
            this.leftTimeLabel.text = string.Empty;
            this.endHideObj.SetActive(false);
        }

        /// <summary>
        /// payload holds a category and a rank, and only category 4 is handled. The rank is stored
        /// in the score war model; a negative rank shows the localized arenaWeiShangBang text
        /// instead of a number.
        /// </summary>
        private void GC_CONSUME_ACTIVITY_RANK_UPDATE(MessageObject eb)
        {
            object[] payload = (object[]) eb.MsgValue;
            int category = (int) payload[0];
            int rank = (int) payload[1];
            if (category == 4)
            {
                Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.myRank = rank;
                this.selfRankLabel.Content = (rank >= 0) ? rank.ToString() : Lang.GetValue(MoudleName.arena, "arenaWeiShangBang", new object[0]);
            }
        }

        /// <summary>
        /// A state change only sends the score info request again. The GC_CROSS_SCORE_INFO handler
        /// then rebuilds the slots and decides whether the countdown runs.
        /// </summary>
        private void GC_CONSUME_ACTIVITY_UPDATE_STATE(MessageObject eb = null)
        {
            CrossCGMessage.CG_CROSS_SCORE_INFO();
        }

        private void GC_CROSS_SCORE_INFO(MessageObject eb)
        {
            // payload holds score, rank and the opponent list, in that order. A negative rank
            // shows the arenaWeiShangBang text, as in the rank update handler.
            object[] payload = (object[]) eb.MsgValue;
            int score = (int) payload[0];
            int rank = (int) payload[1];
            List<CrossScoreCharMsgInfoData> challengeList = (List<CrossScoreCharMsgInfoData>) payload[2];
            this.currScoreLabel.Content = score.ToString();
            this.selfRankLabel.Content = (rank >= 0) ? rank.ToString() : Lang.GetValue(MoudleName.arena, "arenaWeiShangBang", new object[0]);
            this.UpdateChallengePlayer(challengeList);
            ConsumeActivityInfoData consumeActivityInfoData = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.consumeActivityInfoData;
            // Any earlier countdown is removed by its id before a new one is added, so repeated
            // replies leave a single timer under that id.
            if (this.leftClock != null)
            {
                TimerManager.Instance.Remove(Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.scoreWarClockId);
            }
            if ((consumeActivityInfoData != null) && (consumeActivityInfoData.state == 1))
            {
                this.endHideObj.SetActive(true);
                // The end time minus the server time is treated as milliseconds and multiplied by
                // 0.001 to give the timer's seconds, so 90000 left becomes 90. UpdateClock is also
                // called once right away, so the label is filled before the first tick.
                long millisecondsLeft = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.activityEndTime - TimeUtils.GetServerTimeStampNow;
                this.leftClock = TimerManager.Instance.Add(Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.scoreWarClockId, (double) (((float) millisecondsLeft) * 0.001f), -1.0, 1, 0x3e8);
                this.leftClock.OnUpdate += new Action<float>(this.UpdateClock);
                this.leftClock.OnComplete += new Action(this.CompleteClock);
                this.UpdateClock(0f);
            }
            else
            {
                this.CompleteClock();
            }
        }

        /// <summary>
        /// The allowance comes from the VipLevelTemplate looked up by player property 0x1a2. The
        /// buy window opens only while purchases made are below that allowance; with an allowance
        /// of 5 and 5 bought, the used-up bubble shows instead.
        /// </summary>
        private void OnAddChallengeCount(object sender, EventArgs e)
        {
            int totalBuyChallengeTimes = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.totalBuyChallengeTimes;
            int property = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(0x1a2);
            VipLevelTemplate vipLevelTemplate = ActivitysManager.Singleton.GetVipLevelTemplate(property);
            int crossBattleAttackBuytTimes = vipLevelTemplate.CrossBattleAttackBuytTimes;
            int num4 = crossBattleAttackBuytTimes - totalBuyChallengeTimes;
            if (num4 > 0)
            {
                WindowManager.ToggleView(WindowType.WINDOW_BUY_CHALLENGECOUNT, null);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.scoreWar, "buyChallUseFinish", new object[0]));
            }
        }

        /// <summary>
        /// Closing works by making the challenge window the current window rather than hiding this
        /// one directly.
        /// </summary>
        private void OnClickClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE;
        }

        private void OnClickHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_COMMON_HELP, HelpType.scoreWar);
        }

        private void OnClickRank(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SCOREWAR_RANK, null);
        }

        private void OnClickReward(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SCOREWAR_REWARD, null);
        }

        private void OnClickShop(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SCOREWAR_SHOP, null);
        }

        protected override void OnDetachEvent()
        {
            base.OnDetachEvent();
            NotificationManager.Instance.UnSubscribe("GC_CROSS_SCORE_INFO", new NotificationManager.MsgCallback(this.GC_CROSS_SCORE_INFO));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CROSS_REFRESH_CHALLENGE_TIMES, new NotificationManager.MsgCallback(this.UpdateChallengeCount));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CROSS_UPDATE_REFRESH_TIMES, new NotificationManager.MsgCallback(this.UpdateRefreshCount));
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_CROSS_MEDAL, new NotificationManager.MsgCallback(this.UpdateHonor));
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", new NotificationManager.MsgCallback(this.GC_CONSUME_ACTIVITY_UPDATE_STATE));
            NotificationManager.Instance.UnSubscribe("GC_CROSS_SCORE_WIN_BONUS", new NotificationManager.MsgCallback(this.UpdateRewardFlag));
            NotificationManager.Instance.UnSubscribe("GC_CROSS_SCORE_GAIN_BONUS_SUCC", new NotificationManager.MsgCallback(this.UpdateRewardFlag));
            NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", new NotificationManager.MsgCallback(this.GC_CONSUME_ACTIVITY_RANK_UPDATE));
            if (this.leftClock != null)
            {
                TimerManager.Instance.Remove(Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.scoreWarClockId);
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            RaidUIManager.Instance.Init();
            base.IsRenderUIByOnShow = true;
            UILabel label = base.FindChildComponent<UILabel>("Label_Title");
            this.leftTimeLabel = base.FindChildComponent<UILabel>("Label_LeftTime");
            this.currScoreLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_Score");
            this.selfRankLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_SelfRank");
            this.selfHonorLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_SelfHonor");
            this.selfPowerLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_SelfPower");
            this.challengeCountLabel = base.FindChildComponent<UILabel>("Label_ChallengeCount");
            this.refreshCountLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_RefreshCount");
            this.costGoldLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_CostGold");
            this.refreshBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Refresh");
            this.rewardFlagSprite = base.FindChildComponent<UISprite>("Sprite_RewardFlag");
            this.endHideObj = base.FindChild("EndHide", null);
            this.scoreItemList = new List<UIScoreWarItem>();
            // Exactly three slots are made, bound to the children Top1 to Top3.
            // UpdateChallengePlayer fills them in this order and ignores any opponents beyond the
            // third.
            for (int i = 1; i <= 3; i++)
            {
                UIScoreWarItem item = new UIScoreWarItem();
                item.Show(base.FindChild("Top" + i, null).transform);
                this.scoreItemList.Add(item);
            }
            label.text = Lang.GetValue(MoudleName.scoreWar, "warTitle", new object[0]);
            this.refreshBtn.Label = Lang.GetValue(MoudleName.scoreWar, "btnRefresh", new object[0]);
            this.currScoreLabel.Title = Lang.GetValue(MoudleName.scoreWar, "currentScoreTitle", new object[0]);
            this.selfRankLabel.Title = Lang.GetValue(MoudleName.scoreWar, "selfRankTitle", new object[0]);
            this.selfHonorLabel.Title = Lang.GetValue(MoudleName.scoreWar, "selfHonorTitle", new object[0]);
            this.selfPowerLabel.Title = Lang.GetValue(MoudleName.unique, "mySelfPower", new object[0]);
            this.refreshCountLabel.Title = Lang.GetValue(MoudleName.scoreWar, "freeRefreshCount", new object[0]);
            this.costGoldLabel.Title = Lang.GetValue(MoudleName.scoreWar, "costTitle", new object[0]);
            UIView.AddMouseClickEvent(this.refreshBtn.gameObject, new EventHandler<EventArgs>(this.OnRefresh));
            base.AddChildMouseClickEvent("Sprite_Challenge", new EventHandler<EventArgs>(this.OnAddChallengeCount));
            base.AddChildMouseClickEvent("IconButton_Reward", new EventHandler<EventArgs>(this.OnClickReward));
            base.AddChildMouseClickEvent("IconButton_Rank", new EventHandler<EventArgs>(this.OnClickRank));
            base.AddChildMouseClickEvent("IconButton_Shop", new EventHandler<EventArgs>(this.OnClickShop));
            base.AddChildMouseClickEvent("IconButton_Help", new EventHandler<EventArgs>(this.OnClickHelp));
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClickClose));
        }

        /// <summary>
        /// The slots stay hidden, with their effects cleared, until the score info reply arrives.
        /// The reward flag and countdown group are hidden the same way, while honor and power are
        /// read straight from local player properties.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            CrossCGMessage.CG_CROSS_SCORE_INFO();
            CrossCGMessage.CG_CROSS_SCORE_WIN_BONUS();
            foreach (UIScoreWarItem item in this.scoreItemList)
            {
                item.IsActive = false;
                item.Clear();
            }
            this.rewardFlagSprite.gameObject.SetActive(false);
            this.endHideObj.SetActive(false);
            this.UpdateHonor(null);
            this.selfPowerLabel.Content = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER).ToString();
        }

        protected override void OnAttachEvent()
        {
            base.OnAttachEvent();
            NotificationManager.Instance.Subscribe("GC_CROSS_SCORE_INFO", new NotificationManager.MsgCallback(this.GC_CROSS_SCORE_INFO));
            NotificationManager.Instance.Subscribe(NotificationType.GC_CROSS_REFRESH_CHALLENGE_TIMES, new NotificationManager.MsgCallback(this.UpdateChallengeCount));
            NotificationManager.Instance.Subscribe(NotificationType.GC_CROSS_UPDATE_REFRESH_TIMES, new NotificationManager.MsgCallback(this.UpdateRefreshCount));
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_CROSS_MEDAL, new NotificationManager.MsgCallback(this.UpdateHonor));
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", new NotificationManager.MsgCallback(this.GC_CONSUME_ACTIVITY_UPDATE_STATE));
            NotificationManager.Instance.Subscribe("GC_CROSS_SCORE_WIN_BONUS", new NotificationManager.MsgCallback(this.UpdateRewardFlag));
            NotificationManager.Instance.Subscribe("GC_CROSS_SCORE_GAIN_BONUS_SUCC", new NotificationManager.MsgCallback(this.UpdateRewardFlag));
            NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", new NotificationManager.MsgCallback(this.GC_CONSUME_ACTIVITY_RANK_UPDATE));
        }

        /// <summary>
        /// A free refresh is sent while any remain. Otherwise the price is the cost template at the
        /// index of refreshes already bought: with 2 bought and 5 templates, the confirm dialog
        /// shows templates[2].CostYuanBao and sends the refresh on confirm. Once purchases reach
        /// the template count, the click does nothing.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
            if (Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.leftRefreshTimes > 0)
            {
                CrossCGMessage.CG_CROSS_SCORE_REFRESH();
            }
            else
            {
                List<CrossRefreshCostTemplate> crossRefreshCostTemplates = CrossScoreWarManager.Singleton.GetCrossRefreshCostTemplates();
                int totalBuyRefreshTimes = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.totalBuyRefreshTimes;
                if (totalBuyRefreshTimes < crossRefreshCostTemplates.Count)
                {
                    GameUtils.CostGoldConfirmDelegate confirmAction = delegate () {
                        CrossCGMessage.CG_CROSS_SCORE_REFRESH();
                    };
                    GameUtils.CostGoldConfirm(Lang.GetValue(MoudleName.gamealertConfirm, "specialShopDes", new object[] { crossRefreshCostTemplates[totalBuyRefreshTimes].CostYuanBao }), Lang.GetValue(MoudleName.shop, "smBtnRefresh", new object[0]), confirmAction);
                }
            }
        }

        private void UpdateChallengeCount(MessageObject eb = null)
        {
            this.challengeCountLabel.text = Lang.GetValue(MoudleName.scoreWar, "todayChallengeCount", new object[] { Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.leftChallengeTimes });
        }

        /// <summary>
        /// isFirstChallange stays true only if no opponent is marked challenged, and it is passed
        /// to every slot as the refresh flag. Slot i shows challengeList[i]; with two opponents the
        /// third slot is hidden.
        /// </summary>
        private void UpdateChallengePlayer(List<CrossScoreCharMsgInfoData> challengeList)
        {
            int challengeCount = challengeList.Count;
            int index = 0;
            bool isFirstChallange = true;
            foreach (CrossScoreCharMsgInfoData data in challengeList)
            {
                if (data.challenged)
                {
                    isFirstChallange = false;
                    break;
                }
            }
            foreach (UIScoreWarItem item in this.scoreItemList)
            {
                if (index < challengeCount)
                {
                    item.IsActive = true;
                    item.SetData(challengeList[index], index, isFirstChallange);
                }
                else
                {
                    item.IsActive = false;
                }
                index++;
            }
        }

        /// <summary>
        /// Reads leftClock, so it must only be called after GC_CROSS_SCORE_INFO has created the
        /// timer, either directly there or from the timer's own update event.
        /// </summary>
        private void UpdateClock(float p = 0)
        {
            this.leftTimeLabel.text = Lang.GetValue(MoudleName.scoreWar, "endTimeTitle", new object[] { this.leftClock.LeftTimeString });
        }

        private void UpdateHonor(MessageObject eb = null)
        {
            this.selfHonorLabel.Content = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_CROSS_MEDAL).ToString();
        }

        /// <summary>
        /// Uses the same price rule as OnRefresh: it shows the free count while any remain, else
        /// the next cost template's price. When the templates are null or all have been bought, the
        /// refresh button is disabled and grayed.
        /// </summary>
        private void UpdateRefreshCount(MessageObject eb = null)
        {
            int leftRefreshTimes = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.leftRefreshTimes;
            bool flag = true;
            if (leftRefreshTimes > 0)
            {
                this.refreshCountLabel.IsActive = true;
                this.costGoldLabel.IsActive = false;
                this.refreshCountLabel.Content = leftRefreshTimes.ToString();
            }
            else
            {
                this.refreshCountLabel.IsActive = false;
                List<CrossRefreshCostTemplate> crossRefreshCostTemplates = CrossScoreWarManager.Singleton.GetCrossRefreshCostTemplates();
                int totalBuyRefreshTimes = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.totalBuyRefreshTimes;
                if ((crossRefreshCostTemplates != null) && (totalBuyRefreshTimes < crossRefreshCostTemplates.Count))
                {
                    this.costGoldLabel.IsActive = true;
                    this.costGoldLabel.Content = crossRefreshCostTemplates[totalBuyRefreshTimes].CostYuanBao.ToString();
                }
                else
                {
                    this.costGoldLabel.IsActive = false;
                    flag = false;
                }
            }
            this.refreshBtn.isEnabled = flag;
            StyleManager.Singleton.SetObjectGray(this.refreshBtn.gameObject, !flag);
        }

        /// <summary>
        /// Starts from all achievement ids and drops those in getRewardIds. It shows the flag if
        /// any remaining template has an AchievementVal no higher than curWinCount; a win count of
        /// 3 with an unclaimed goal of 3 shows it.
        /// </summary>
        private void UpdateRewardFlag(MessageObject eb)
        {
            bool hasReward = false;
            List<int> crossScoreAchievementList = CrossScoreWarManager.Singleton.GetCrossScoreAchievementList();
            foreach (int rewardId in Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.getRewardIds)
            {
                crossScoreAchievementList.Remove(rewardId);
            }
            foreach (int achievementId in crossScoreAchievementList)
            {
                CrossScoreAchievementTemplate crossScoreAchievementTemplate = CrossScoreWarManager.Singleton.GetCrossScoreAchievementTemplate(achievementId);
                if ((crossScoreAchievementTemplate != null) && (Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.curWinCount >= crossScoreAchievementTemplate.AchievementVal))
                {
                    hasReward = true;
                    break;
                }
            }
            this.rewardFlagSprite.gameObject.SetActive(hasReward);
        }

        private UILabel leftTimeLabel;
        private SimpleLabel currScoreLabel;
        private SimpleLabel selfRankLabel;
        private SimpleLabel selfHonorLabel;
        private SimpleLabel selfPowerLabel;
        private UILabel challengeCountLabel;
        private SimpleLabel refreshCountLabel;
        private SimpleLabel costGoldLabel;
        private List<UIScoreWarItem> scoreItemList;
        /// <summary>
        /// Created in GC_CROSS_SCORE_INFO and null until the activity has been seen in state 1. The
        /// null checks before timer removal depend on this.
        /// </summary>
        private TimerClock leftClock;
        private SimpleButton refreshBtn;
        private GameObject endHideObj;
        private UISprite rewardFlagSprite;
    }
}
