/*
 * Plays back a battle that arrives as a finished record of rounds and actions. A "GC_BATTLE_START"
 * message fills the controller with map, names, power, round records and the win flag, then
 * switches to the battle state. When "BATTLE_LOADED" arrives, rounds are stepped through one
 * action at a time. Each action object calls NextAction when it finishes, so the chain moves
 * forward only through these callbacks. Skipping, finishing the last round or a preview all lead
 * to EndBattle, which shows the result and then ExitBattle clears all per-battle state.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.Moudles.Battle.Face;
using Assets.Scripts.Game.Moudles.Battle.PreView;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Template.Skill;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle
{
    public class BattleController
    {   
        /// <summary>
        /// Public default map name; nothing in this class reads or changes it.
        /// </summary>
        public string MapName = "map_luanzanggang_01";
        private int mapID;
        private string attackerName;
        private int attackerPower;
        private int defancerrLeaderTemplateId;
        private string defancerName;
        private int defancerPower;
        /// <summary>
        /// Battle outcome copied from the start message; 0 is treated as a victory by EndBattle and
        /// ShowBattleResultWindow, any other value as a loss.
        /// </summary>
        private byte win;
        /// <summary>
        /// Running total of damage dealt to the right-hand camp, summed by ChangeHpCallback and
        /// reset on init and exit.
        /// </summary>
        private int defenseTotalChangeHp;
        private int curRoundIndex;
        /// <summary>
        /// Index of the action being played within the current round; -1 means none has started, so
        /// the first increment in NextAction gives 0.
        /// </summary>
        private int curActionIndex;
        private List<BattleRecordData> battleRoundInfos;
        private BattleRecordData curRoundInfoData;
        private BattleActionRecordData cuResultData;
        /// <summary>
        /// The raw start message, kept after ExitBattle so that Replay can feed it back into
        /// OnBattleInit.
        /// </summary>
        private MessageObject battleData;
        //队伍英雄数据
        private List<BattleAttackerData> teamHeros;
        /// <summary>
        /// True while a replay runs; it keeps the previous team hero list and changes which state
        /// the battle state is entered from.
        /// </summary>
        private bool IsReplay;
        /// <summary>
        /// Once set, the next InitRound or NextAction call ends the battle instead of playing on;
        /// cleared only by ExitBattle.
        /// </summary>
        private bool IsSkip;
        #region getset
        /// <summary>
        /// 当前战斗场景
        /// </summary>
        public SceneBattle CurSceneBattle;
        public bool BattleTwoSpeed;
        public bool BattleThreeSpeed;


        /// <summary>
        /// Shared instance held by SingletonProvider; every caller works on the same battle state.
        /// </summary>
        public static BattleController Instance { get { return SingletonProvider<BattleController>.Instance; } }
        #endregion
        /// <summary>
        /// Must be called before a battle starts, or the start and loaded messages are never
        /// handled.
        /// </summary>
        public void Init()
        {
            NotificationManager.Instance.Subscribe("GC_BATTLE_START", OnBattleInit);
            NotificationManager.Instance.Subscribe("BATTLE_LOADED", OnBattleLoaded);
        }
        /// <summary>
        /// Unpacks the start message by fixed array positions, so the sender's order must match
        /// these indices and types exactly.
        /// </summary>
        private void OnBattleInit(MessageObject param)
        {
            SceneManager.Instance.UpdateLoadingProgress(0.7f, null, 3f);
            battleData = param;
            Logger.Battle("Init SceneBattle" + Time.time);
            object[] obj = (object[])param.MsgValue;
            this.mapID = (int)obj[0];
            this.attackerName = (string)obj[2];
            this.attackerPower = (int)obj[3];
            this.defancerrLeaderTemplateId = (int)obj[4];
            this.defancerName = (string)obj[5];
            this.defancerPower = (int)obj[6];
            this.battleRoundInfos = (List<BattleRecordData>)obj[7];
            this.win = (byte)obj[8];
            Logger.Battle("mapID:" + this.mapID);
            // Reset here as well as in ExitBattle, so a replay begins its damage total at zero.
            this.defenseTotalChangeHp = 0;
            // With no rounds the loading screen is hidden and the method returns before any state
            // change, so no battle is entered.
            if (this.battleRoundInfos == null || this.battleRoundInfos.Count == 0)
            {
                SceneManager.Instance.HideLoading();
                Logger.Battle("battleInit Error");
                return;
            }
            // On a replay the team list from the first run is reused rather than read again.
            if (!IsReplay)
            {
                this.teamHeros = HeroManager.Singleton.GetTeamHeros();
                if (teamHeros == null)
                {
                    Logger.Battle("TeamHero Error");
                }
            }
            this.InitTopFighterName();
            BattleStateData.Reset();
            // A first run enters the battle from home; a replay enters it from the loading state
            // that Replay has just activated.
            if (!this.IsReplay)
            {
                StateMachine.Instance.SetActiveState(GameStateType.GT_BATTLE,GameStateType.GT_HOME,new BattleStateParam());
            }
            else
            {
                StateMachine.Instance.SetActiveState(GameStateType.GT_BATTLE, GameStateType.GT_LOADING, new BattleStateParam());
            }
        }
        /// <summary>
        /// Gives the enemy leader the defender's display name: every defender in the first round
        /// whose template id equals the leader id is renamed.
        /// </summary>
        private void InitTopFighterName()
        {
            if (this.battleRoundInfos == null || this.battleRoundInfos.Count == 0)
            {
                return;
            }
            BattleRecordData battleRecordData = battleRoundInfos[0];
            for (int i = 0; i < battleRecordData.defanceBattleRoles.Count; i++)
            {
                BattleRoleInfoData battleInfoData = battleRecordData.defanceBattleRoles[i];
                
                if (battleInfoData.templateId == this.defancerrLeaderTemplateId)
                {
                    battleInfoData.name = this.defancerName;
                }
            }
        }
        /// <summary>
        /// Runs once the battle scene is ready; marking the status as battling lets EndBattle run
        /// later, since EndBattle returns early when the status is NONE.
        /// </summary>
        public void OnBattleLoaded(MessageObject param)
        {
            BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.BATTLEING;
            SceneManager.Instance.HideLoading();
            BattleResult.EnterBattlePlayMusic();
            Logger.Battle("Loaded SceneBattle");
            this.CurSceneBattle = (SceneBattle)SceneManager.Instance.GetScene(SceneType.Scene_BATTLE);
            this.CurSceneBattle.InitPowerAndName(this.attackerName,this.attackerPower,this.defancerName,this.defancerPower);
            InitRound(0);
        }
        /// <summary>
        /// Starts round roundIndex, or ends the battle when the index is one past the last round.
        /// For example, with 2 rounds, index 2 ends the battle.
        /// </summary>
        private void InitRound(int roundIndex)
        {
            if (IsSkip)
            {
                EndBattle();
                return;
            }
            curRoundIndex = roundIndex;
            curActionIndex = -1;
            if (this.curRoundIndex == this.battleRoundInfos.Count)
            {
                EndBattle();
                return;
            }
            curRoundInfoData = this.battleRoundInfos[this.curRoundIndex];
            // NextAction is passed to the scene as the callback for this round, so the round's
            // actions are driven from the scene side.
            CurSceneBattle.BattleBegin(curRoundIndex, battleRoundInfos.Count, battleRoundInfos.Count, curRoundInfoData, NextAction);
        }
        /// <summary>
        /// Plays the next action of the current round, or moves to the next round when all actions
        /// are done. With 3 actions, calls four times give indices 0, 1, 2 and then 3, which equals
        /// the count, so the round advances.
        /// </summary>
        private void NextAction()
        {
            // After ExitBattle the round data is null, so late callbacks from a finished action
            // stop here.
            if (this.curRoundInfoData == null)
            {
                return;
            }
            if (IsSkip)
            {
                EndBattle();
                return;
            }
            this.curActionIndex++;
            Logger.Battle("this.curRoundIndex:" + this.curRoundIndex + " this.curActionIndex:" + this.curActionIndex + "battleResults:" + this.curRoundInfoData.battleActionRecords.Count);
            if (this.curActionIndex == this.curRoundInfoData.battleActionRecords.Count)
            {
                // The rotator clip name is built from the index of the round just finished, and
                // the clip is not played in preview mode.
                if (!GameWorld.Instance.Main.IsPreview)
                {
                    CurSceneBattle.PlayRotator("map_rotator_01_" + this.curRoundIndex, true);
                }
                this.curRoundIndex++;
                this.InitRound(this.curRoundIndex);
                return;
            }
            //战斗内容数据
            this.cuResultData = this.curRoundInfoData.battleActionRecords[this.curActionIndex];
            //攻方列表数据
            List<BattleActionData> attackersData = this.cuResultData.attackHeros;
            //受击方列表数据
            List<BattleActionData> defendersData = this.cuResultData.defenseHeros;

            // Only the first entry of each side decides validity and how the action is shown; the
            // full lists are still handed to the action.
            BattleActionData attackerData = (attackersData.Count == 0) ? null : attackersData[0];
            BattleActionData defenderData = (defendersData.Count == 0) ? null : defendersData[0];
            // An action that lacks either side is skipped by calling NextAction again right away,
            // so several bad records in a row recurse once per record.
            if (attackerData == null || defenderData == null)
            {
                Logger.Battle("not found Hero" + attackerData + ":" + defenderData);
                NextAction();
                return;
            }
            NotificationManager.Instance.Notify("BATTLE_ACTION_CHANGE", (int)attackerData.roundNum, BattleResult.GetBattleTotalAction());

            //获取本次表现技能ID，进行表现类型的传递
            int skillTemplateId = (attackerData.skillId);
            SkillTemplate skillTemplate = SkillManager.Singleton.GetSkillTemplate(skillTemplateId);
            if (skillTemplate == null)
            {
                Logger.Battle("not found skillTemplate:" + skillTemplateId);
                NextAction();
                return;
            }
            CurSceneBattle.SetFighteDefaultColor();
            // A defender's anger or buff action decides the display first, whatever the skill's
            // own display type is, and is shown as an instant action.
            int specilDisplayType = AttackDisplayType.NONE;
            if (defenderData.actionType == BattleActionType.ANGER)
            {
                specilDisplayType = AttackDisplayType.ADD_ANGER;
            }
            else if (defenderData.actionType == BattleActionType.BUFF)
            {
                specilDisplayType = AttackDisplayType.BUFF;
            }
            if(specilDisplayType != AttackDisplayType.NONE)
            {
                InstantAction action = new InstantAction();
                action.attackDisplayType = specilDisplayType;
                action.ChangeHpCallback = ChangeHpCallback;
                action.EndCallBack = NextAction;
                // The action is stored on the scene before Init, so SkipBattle can reach it
                // through CurAction while it runs.
                CurSceneBattle.CurAction = action;
                action.Init(attackersData, defendersData);
            }
            else if(skillTemplate.AttackDisplayType == AttackDisplayType.NEAR_ATTACK 
                || skillTemplate.AttackDisplayType == AttackDisplayType.NEAR_SKILL
                || skillTemplate.AttackDisplayType == AttackDisplayType.FAR_SKILL)
            {
                // Near attack, near skill and far skill all use the skill action, which is given
                // the template to play.
                SkillAction action = new SkillAction();
                action.SkillTemplate = skillTemplate;
                action.attackDisplayType = skillTemplate.AttackDisplayType;
                action.ChangeHpCallback = ChangeHpCallback;
                action.EndCallBack = NextAction;
                CurSceneBattle.CurAction = action;
                action.Init(attackersData, defendersData);
            }
            else if (skillTemplate.AttackDisplayType == AttackDisplayType.NONE)
            {
                Logger.Battle("Error AttackDisplayType:" + skillTemplateId);
                NextAction();
                return;
            }
        }
        /// <summary>
        /// Called by the running action when HP changes. In the Unique PVE type it reports the
        /// attacker side's summed current and max HP from the name boards and how many attackers
        /// are dead.
        /// </summary>
        private void ChangeHpCallback(List<BattleActionData> defendersData)
        {
            if (CurSceneBattle != null)
            {
                if (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.Unique)
                {
                    float total = 0, cur = 0;
                    int count = 0;
                    List<Fighter> fighters = CurSceneBattle.CharList;
                    for (int i = 0; i < fighters.Count; i++)
                    {
                        Fighter char_info = fighters[i];
                        // Fighters without a name board add nothing to the HP totals but are still
                        // counted if dead.
                        if (char_info.isAttacker)
                        {
                            if (char_info.uiNameBoard != null)
                            {
                                cur += char_info.uiNameBoard.CurHp;
                                total += char_info.uiNameBoard.MaxHp;
                            }
                            if (char_info.IsDie)
                            {
                                count++;
                            }
                        }
                    }
                    NotificationManager.Instance.Notify("BATTLE_UNIQUE_CHANGE", cur, total, count);
                }
            }
            // Only negative changes on the right camp count as damage. For example, -120 and -30
            // on the right and +50 elsewhere add 150 to the total.
            if (defendersData != null)
            {
                int tempTotalHp = defenseTotalChangeHp;
                for (int i = 0; i < defendersData.Count; i++)
                {
                    BattleActionData data = defendersData[i];
                    if (data.changedHp < 0 && data.camp == Camp.RIGHT)
                    {
                        defenseTotalChangeHp += Mathf.Abs(data.changedHp);
                    }
                }
                // The damage event is sent only when this call added something, which avoids
                // notifications for heals or left-camp hits.
                if (tempTotalHp != defenseTotalChangeHp)
                {
                    NotificationManager.Instance.Notify("BATTLE_DEFENSE_CHANGE_HP", defenseTotalChangeHp);
                }
            }
        }
        /// <summary>
        /// Returns the first team hero at the given position, or null when there is no match or the
        /// team list was never loaded.
        /// </summary>
        public BattleAttackerData GetAttackerDataByPos(int position)
        {
            if (this.teamHeros == null)
            {
                return null;
            }
            for (int i = 0; i < teamHeros.Count; i++)
            {
                if (this.teamHeros[i].Position == position)
                {
                    return teamHeros[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Matches on the hero template id and skips heroes without a template; it returns null in
        /// the same cases as the position lookup.
        /// </summary>
        public BattleAttackerData GetAttackerDataByTemplateId(int templateId)
        {
            if (this.teamHeros == null)
            {
                return null;
            }
            for (int i = 0; i < teamHeros.Count; i++)
            {
                if (teamHeros[i].HeroTemplate != null && teamHeros[i].HeroTemplate.Id == templateId)
                {
                    return teamHeros[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Plays the last battle again from its stored start message; it returns false when no
        /// battle has started since launch.
        /// </summary>
        public bool Replay()
        {
            if (this.battleData == null)
            {
                return false;
            }
            this.IsReplay = true;
            StateMachine.Instance.SetActiveState(GameStateType.GT_LOADING, GameStateType.GT_BATTLE, new LoadingStateParam());
            this.OnBattleInit(this.battleData);
            return true;
        }
        /// <summary>
        /// Repeated calls do nothing once skipping has begun. Timers are cleared and the current
        /// action is told to skip, and the next InitRound or NextAction then ends the battle.
        /// </summary>
        public void SkipBattle()
        {
            Logger.Battle("SkipBattle");
            if (IsSkip)
            {
                return;
            }
            IsSkip = true;
            BattleUtils.ClearAllTimer(true);
            if (CurSceneBattle != null && CurSceneBattle.CurAction != null)
            {
                CurSceneBattle.CurAction.SkipAction();
            }
        }
        /// <summary>
        /// In preview the battle exits at once without a result window. Outside preview a status of
        /// NONE means the battle has already been exited, so a second end request is ignored.
        /// </summary>
        private void EndBattle()
        {
            if(GameWorld.Instance.Main.IsPreview)
            {
                this.ExitBattle();
                PreViewUtils.Instance.Exit();
                return;
            }
            if(BattleResult.CurBattleStatus == BattleResult.BATTLESTATUS.NONE)
            {
                return;
            }
            Logger.Battle("EndBattle");
            // The after-battle story is played only on a victory that was not skipped, and the
            // result window waits for it to finish.
            if(CurSceneBattle != null && !IsSkip && win == 0)
            {
                CurSceneBattle.PlayBattleStory(SceneBattle.BattleStoryType.SayAfterBattle, ShowBattleResultWindow);
            }
            else
            {
                ShowBattleResultWindow();
            }
            return;
        }
        /// <summary>
        /// On victory the exit happens before the win screen is shown. When skipped, only the win
        /// sound is played instead of the victory animation.
        /// </summary>
        private void ShowBattleResultWindow()
        {
            GuideManager.Singleton.CloseBattleSpeedGuide();
            if (this.win == 0)
            {

                DelayManager.Callback CurCallback = () =>
                {
                    this.ExitBattle();
                    //战斗胜利，更新状态
                    BattleResult.ShowWin();
                };

                if (this.IsSkip)
                {
                    BattleResult.PlayBattleResultSound(true);
                    CurCallback();
                }
                else
                {
                    CurSceneBattle.PlayVictory(CurCallback);
                }
            }
            else
            {
                ExitBattle();
                BattleResult.ShowLose();
            }
        }
        /// <summary>
        /// Clears all per-battle state, timers and UI, and sets the status back to NONE. Because
        /// the round data becomes null, any callback that fires later stops in NextAction. The
        /// stored start message and team list are left in place for Replay.
        /// </summary>
        private void ExitBattle()
        {
            curRoundIndex = -1;
            curActionIndex = -1;
            battleRoundInfos = null;
            curRoundInfoData = null;
            cuResultData = null;
            CurSceneBattle = null;
            defenseTotalChangeHp = 0;
            IsReplay = false;
            IsSkip = false;
            BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.NONE;
            BattleUtils.ClearAllTimer(false);
            BattleStateData.Reset();
            FaceUIManager.Instance.Hide(FaceUIType.BATTLE_FACE);
            BattleResult.ExitBattleStopMusic();
            GameUtils.ClearResource();
            Logger.Battle("ExitBattle");
        }
    }
}
