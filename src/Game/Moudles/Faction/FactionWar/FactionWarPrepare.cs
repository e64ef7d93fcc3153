/*
 * Drives the top panel of the faction war screen through three phases: sign-up, preparation and
 * battle. Each public Set...StateUi method runs the same three steps in order. SetCurrentPrepare
 * toggles the shared panels from the phase held in GuildModelLocator, SetTimerClock restarts or
 * hides the countdown, and a phase-specific method fills the condition and opponent labels. The
 * countdown is a TimerManager timer stored under the key FactionTimer_ID; when it runs out, the
 * view removes it and sends CG_GUILD_BATTLE_INFO to ask for fresh state. Two buttons open the rank
 * window on its guild tab or its personal tab.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;

namespace  Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class FactionWarPrepare : UIView
    {
        UILabel titleLabel;

        GameObject timeObj; // 时间
        GameObject theQualification; //资格赛
        GameObject currentRound; // 当前回合
        UILabel timeTipLabel;
        UILabel timeLabel;
        UILabel guildConditionLab;
        UILabel myGuildConditionLab;
        UILabel myGuildNoConditionLab;
        UILabel cancelReasonLabel;
        UILabel inBattleTipLabel;
        /// <summary>
        /// Holds the two guild name labels; only SetPrepareState turns it on, and only when the
        /// guild can join and has an enemy.
        /// </summary>
        GameObject VSObj;

        UILabel currentRoundTip;
        UILabel guildOneLab;
        UILabel guildOtherLab;

        SimpleButton rankGuildBtn;
        SimpleButton rankPersonalBtn;
        /// <summary>
        /// Key under which the countdown is registered with TimerManager; OnFactionWarTimerUpdate
        /// removes the timer by the same key, so the two uses must match.
        /// </summary>
        string FactionTimer_ID = "FactionTimer_ID";
        /// <summary>
        /// Current countdown, or null until a positive leftTime first arrives; it is kept so
        /// SetTimerClock can detach its update handler before starting another.
        /// </summary>
        TimerClock factionWarTimer;


        /// <summary>
        /// Only binds the view to an existing scene object; the child lookups are made in
        /// OnInitComponents.
        /// </summary>
        public FactionWarPrepare(GameObject rootObj)
        {
            this.ViewRoot = rootObj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.factionWar, "titleName");

            // top
            this.timeObj = this.FindChild("TimeObj");
            this.theQualification = this.FindChild("TheQualification");
            // Both phase panels start hidden; SetCurrentPrepare decides which of them becomes
            // visible.
            this.theQualification.SetActive(false);
            this.currentRound = this.FindChild("CurrentRound");
            this.currentRound.SetActive(false);
            this.VSObj = this.FindChild("VSObj");
            this.currentRoundTip = this.FindChildComponent<UILabel>("CurrentRoundTip");

            this.timeTipLabel = this.FindChildComponent<UILabel>("timeTipLabel");
            this.timeLabel = this.FindChildComponent<UILabel>("timeLabel");
            this.guildConditionLab = this.FindChildComponent<UILabel>("guildCondition");
            this.myGuildConditionLab = this.FindChildComponent<UILabel>("myGuildCondition");
            // The text is fixed once here, while SetSignUpState decides whether the label is
            // shown.
            this.myGuildConditionLab.text = Lang.GetValue(MoudleName.factionWar, "getCondition");
            this.myGuildNoConditionLab = this.FindChildComponent<UILabel>("myGuildNoCondition");
            this.cancelReasonLabel = this.FindChildComponent<UILabel>("cancelReasonLabel");

            this.guildOneLab = this.FindChildComponent<UILabel>("guildoneLabel");
            this.guildOtherLab = this.FindChildComponent<UILabel>("guildotherLabel");

            //btn
            this.rankGuildBtn = this.FindChildComponent<SimpleButton>("PrepareButton_RankGuild");
            this.rankGuildBtn.Label = Lang.GetValue(MoudleName.factionWar, "guildRank");
            this.rankPersonalBtn = this.FindChildComponent<SimpleButton>("PrepareButton_RankPersonal");
            this.rankPersonalBtn.Label = Lang.GetValue(MoudleName.factionWar, "personalRank");

            this.inBattleTipLabel = this.FindChildComponent<UILabel>("InBattleTipLabel");

            AddMouseClickEvent(rankGuildBtn.gameObject,OnRankGuild);
            AddMouseClickEvent(rankPersonalBtn.gameObject,OnRankPersonal);
        }

        /// <summary>
        /// 报名中
        /// </summary>
        /// <param name="isBattleCancel">是否取消</param>
        /// <param name="timeToApply">时间</param>
        /// <param name="isMyGuildCanJoin">战队是否满足报名</param>
        public void SetSignUpStateUi(bool isBattleCancel, long timeToApply,bool isMyGuildCanJoin)
        {
            this.SetCurrentPrepare();
            // Passing isBattleCancel makes SetTimerClock hide the time block instead of counting
            // down timeToApply.
            this.SetTimerClock(timeToApply, isBattleCancel);
            this.SetSignUpState(isBattleCancel,  isMyGuildCanJoin);
        }

        /// <summary>
        ///  预战中
        /// </summary>
        public void SetPrepareBattleStateUi(long timeToStart, bool isMyGuildCanJoin,bool isHaveEnemy,
            string myGuildName, string enemyGuildName)
        {
            this.SetCurrentPrepare();
            this.SetTimerClock(timeToStart);
            this.SetPrepareState(isMyGuildCanJoin, isHaveEnemy, myGuildName, enemyGuildName);
        }

        /// <summary>
        /// 对战中
        /// </summary>
        public void SetInBattleStateUi(bool isMyGuildCanJoin, bool isHaveEnemy, bool isPersonJoined)
        {
            this.SetCurrentPrepare();
            // A left time of 0 always hides the time block, so no countdown runs during battle;
            // any earlier countdown handler is still detached first.
            this.SetTimerClock(0);
            this.SetInBattleState(isMyGuildCanJoin, isHaveEnemy,isPersonJoined);
        } 

        private void SetCurrentPrepare()
        {
            // The visible phase comes from the model's FactionWarCurrentState, not from which
            // public method was called, so the model state must already be updated. For example,
            // calling SetSignUpStateUi while the state is InBattle still shows currentRound and
            // the battle tip.
            int currentStae = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarCurrentState;
            this.theQualification.SetActive(currentStae == FactionWarState.InSignUp);
            this.currentRound.SetActive(currentStae != FactionWarState.InSignUp);

            // The battle tip is visible only in the InBattle phase; its text is set in
            // SetInBattleState.
            this.inBattleTipLabel.gameObject.SetActive(currentStae == FactionWarState.InBattle);

            // timeTip1 is used during sign-up, and timeTip2 for both the preparation and battle
            // phases.
            this.timeTipLabel.text = currentStae == FactionWarState.InSignUp ?
                Lang.GetValue(MoudleName.factionWar, "timeTip1") : Lang.GetValue(MoudleName.factionWar, "timeTip2");
            // The requirement text takes three model values as format arguments of conditionTip:
            // the needed guild level, member count and weekly contribution.
            this.guildConditionLab.text = Lang.GetValue(MoudleName.factionWar,"conditionTip",
                Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarNeedGuildLevel,
                Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarNeedGuildMembers,
                Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarNeedGuildWeekContrib);
        }

        private void SetSignUpState(bool isBattleCancel,bool isMyGuildCanJoin)
        {
            // A cancelled battle overrides the join check. isMyGuildCanJoin is ignored, and the
            // no-condition label is reused to show the cancel text together with its reason.
            if (isBattleCancel)
            {
                this.myGuildConditionLab.gameObject.SetActive(false);
                this.myGuildNoConditionLab.gameObject.SetActive(true);
                this.myGuildNoConditionLab.text = Lang.GetValue(MoudleName.factionWar, "battleCancel");
                this.cancelReasonLabel.gameObject.SetActive(true);
                this.cancelReasonLabel.text = Lang.GetValue(MoudleName.factionWar, "battleCancelReason");
            }
            else
            {
                // Exactly one of the two condition labels is visible. The no-condition label's
                // text is reset here because the cancel branch may have replaced it on an earlier
                // call.
                this.myGuildConditionLab.gameObject.SetActive(isMyGuildCanJoin);
                this.myGuildNoConditionLab.gameObject.SetActive(!isMyGuildCanJoin);
                this.myGuildNoConditionLab.text = Lang.GetValue(MoudleName.factionWar, "noCondition");
                this.cancelReasonLabel.gameObject.SetActive(false);
            }
        }

        private void SetPrepareState(bool isMyGuildCanJoin, bool isHaveEnemy,string myGuildName, string enemyGuildName)
        {
            // The checks are ordered, so a guild that cannot join shows selfNoCondition even if it
            // has an enemy. The VS panel with both names appears only when the guild can join and
            // an enemy exists.
            if (!isMyGuildCanJoin)
            {
                this.currentRoundTip.gameObject.SetActive(true);
                this.VSObj.SetActive(false);
                this.currentRoundTip.text = Lang.GetValue(MoudleName.factionWar, "selfNoCondition");
            }
            else if (!isHaveEnemy)
            {
                this.currentRoundTip.gameObject.SetActive(true);
                this.VSObj.SetActive(false);
                this.currentRoundTip.text = Lang.GetValue(MoudleName.factionWar, "noEnemy");
            }
            else
            {
                this.currentRoundTip.gameObject.SetActive(false);
                this.VSObj.SetActive(true);
                this.guildOneLab.text = myGuildName;
                this.guildOtherLab.text = enemyGuildName;
            }
        }

        /// <summary>
        /// When all three flags are true, neither branch runs, so the round tip, VS panel and
        /// battle tip keep whatever the previous call set.
        /// </summary>
        private void SetInBattleState(bool isMyGuildCanJoin, bool isHaveEnemy,bool isPersonJoined)
        {
            // The guild lacking the condition and the player not having joined give the same
            // selfNoCondition tip, with inBattleCanNotJoin in the battle tip label.
            if (!isMyGuildCanJoin || !isPersonJoined)
            {
                this.currentRoundTip.gameObject.SetActive(true);
                this.VSObj.SetActive(false);
                this.currentRoundTip.text = Lang.GetValue(MoudleName.factionWar, "selfNoCondition");

                this.inBattleTipLabel.text = Lang.GetValue(MoudleName.factionWar, "inBattleCanNotJoin");
            }
            else if (!isHaveEnemy)
            {
                
                // This branch is reached only when both the guild and the player are in, and it
                // reports the missing enemy in both labels.
                this.currentRoundTip.gameObject.SetActive(true);
                this.VSObj.SetActive(false);
                this.currentRoundTip.text = Lang.GetValue(MoudleName.factionWar, "noEnemy");

                this.inBattleTipLabel.text = Lang.GetValue(MoudleName.factionWar, "inBattleNoEnemy");
            }
           
           
        }

        /// <summary>
        /// Restarts the countdown for a new phase; isBattleCancel defaults to false, so only the
        /// sign-up path can hide the time block that way.
        /// </summary>
        void SetTimerClock(long leftTime, bool isBattleCancel=false)
        {
            // Detaching first stops the previous timer from writing to timeLabel or firing the
            // refresh request after the phase has changed.
            if (this.factionWarTimer != null)
            {
                this.factionWarTimer.OnUpdate -= this.OnFactionWarTimerUpdate;
            }

            if (isBattleCancel)
            {
                this.timeObj.SetActive(false);
                return;
            }

            // leftTime is divided by 1000 before it is handed to TimerManager, so 90000 becomes
            // 90f; zero or negative values hide the time block instead.
            if (leftTime > 0)
            {
                this.factionWarTimer = TimerManager.Instance.Add(this.FactionTimer_ID, ((float)leftTime / 1000f));
                // The label is filled at once so it does not stay stale until the first tick.
                this.timeLabel.text = DataTypeHelper.formatDay(this.factionWarTimer.LeftTime);
                this.timeObj.SetActive(true);
                this.factionWarTimer.OnUpdate += this.OnFactionWarTimerUpdate;

            }
            else
            {
                this.timeObj.SetActive(false);
            }

        }

        /// <summary>
        /// Runs on each timer tick; the parameter t is not used, and the remaining time is read
        /// from the timer itself.
        /// </summary>
        void OnFactionWarTimerUpdate(float t)
        {
            // At expiry the handler detaches itself and frees the key before asking for battle
            // info, so a later SetTimerClock can register a new countdown under the same key.
            if (this.factionWarTimer.LeftTime <= 0)
            {
                this.factionWarTimer.OnUpdate -= this.OnFactionWarTimerUpdate;
                TimerManager.Instance.Remove(this.FactionTimer_ID);
                GuildbattleCGMessage.CG_GUILD_BATTLE_INFO();
            }
            else
            {
                this.timeLabel.text = DataTypeHelper.formatDay(this.factionWarTimer.LeftTime);
            }
        }

        void OnRankGuild(object sender, EventArgs e)
        {
            // Both rank buttons open the same window and pass the tab as data;
            // WindowFactionWarRank.OnShow casts that value back to FactionWarRankType.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_RANK, FactionWarRankType.Guild);
        }

        void OnRankPersonal(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_RANK, FactionWarRankType.Personal);
        }

    }
}
