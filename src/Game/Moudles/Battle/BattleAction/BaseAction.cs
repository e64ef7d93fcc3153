using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Battle.Face;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    /// <summary>
    /// One recorded battle action played on the battle scene: the attackers act, the result (hp,
    /// anger, buffs, deaths) is committed on the defenders, and EndCallBack moves the battle on.
    /// Frame commands of the skill animations reach it through SceneBattle (CommitResult,
    /// CommitEnd, effects and sounds); the action also commits and ends on its own timeline, so it
    /// finishes when no animation sends them.
    /// </summary>
    public class BaseAction
    {
        public int attackDisplayType;
        public Action<List<BattleActionData>> ChangeHpCallback;
        public Action EndCallBack;

        protected List<BattleActionData> attackersData;
        protected List<BattleActionData> defendersData;
        protected Fighter attacker;
        protected List<Fighter> defenders = new List<Fighter>();

        private int committedShare;
        private bool ended;

        protected SceneBattle Scene
        {
            get { return BattleController.Instance.CurSceneBattle; }
        }

        public void Init(List<BattleActionData> attackersData, List<BattleActionData> defendersData)
        {
            this.attackersData = attackersData;
            this.defendersData = defendersData;
            attacker = Scene.GetChar(attackersData[0].position);
            foreach (BattleActionData data in defendersData)
            {
                Fighter fighter = Scene.GetChar(data.position);
                if (fighter != null)
                {
                    defenders.Add(fighter);
                }
            }
            Begin();
        }

        /// <summary>
        /// Starts the display; by default the result shows at once and the action ends shortly
        /// after.
        /// </summary>
        protected virtual void Begin()
        {
            CommitResult(1, 1, 0f);
            CommitEnd(0.5f);
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Shows the whole result now and ends the action.
        /// </summary>
        public void SkipAction()
        {
            ApplyResult(1, 1);
            End();
        }

        /// <summary>
        /// Shows part cur of total of the hp change after delay; the last part sets the final hp,
        /// anger and buffs and plays deaths.
        /// </summary>
        public void CommitResult(int cur, int total, float delay)
        {
            if (delay <= 0f)
            {
                ApplyResult(cur, total);
            }
            else
            {
                BattleUtils.CreateDelayTimer(delay, () => ApplyResult(cur, total));
            }
        }

        public void CommitEnd(float delay)
        {
            if (delay <= 0f)
            {
                End();
            }
            else
            {
                BattleUtils.CreateDelayTimer(delay, End);
            }
        }

        private void ApplyResult(int cur, int total)
        {
            total = Math.Max(1, total);
            cur = Math.Min(cur, total);
            if (cur <= committedShare)
            {
                return;
            }
            bool last = cur == total;
            foreach (BattleActionData data in defendersData)
            {
                Fighter fighter = Scene.GetChar(data.position);
                if (fighter == null || fighter.IsDie)
                {
                    continue;
                }
                int part = data.changedHp * cur / total - data.changedHp * committedShare / total;
                if (part != 0)
                {
                    Scene.ShowBubble(fighter, part < 0 ? BubbleType.FIGHT_SHANG_HAI : BubbleType.FIGHT_HUI_FU, Mathf.Abs(part));
                    if (part < 0)
                    {
                        fighter.PlayAnim("hit", 0f);
                    }
                }
                if (last)
                {
                    FinishFighter(fighter, data);
                }
            }
            if (last)
            {
                foreach (BattleActionData data in attackersData)
                {
                    Fighter fighter = Scene.GetChar(data.position);
                    if (fighter != null && !fighter.IsDie)
                    {
                        FinishFighter(fighter, data);
                    }
                }
            }
            committedShare = cur;
            if (ChangeHpCallback != null)
            {
                ChangeHpCallback(defendersData);
            }
        }

        private void FinishFighter(Fighter fighter, BattleActionData data)
        {
            fighter.ChangeHp(data.changedHp, data.curHp);
            if (data.changedAnger != 0)
            {
                Scene.ShowBubble(fighter, BubbleType.FIGHT_NU_QI, data.changedAnger);
            }
            fighter.ChangeAnger(data.changedAnger, data.curAnger);
            fighter.AddBuff(data.addedBuffs);
            fighter.RemoveBuff(data.removeBuffs);
            if (data.die)
            {
                fighter.Die();
            }
        }

        protected void End()
        {
            if (ended)
            {
                return;
            }
            ended = true;
            ApplyResult(1, 1);
            if (EndCallBack != null)
            {
                EndCallBack();
            }
        }

        public Fighter GetMainDefender()
        {
            return defenders.Count > 0 ? defenders[0] : null;
        }

        public List<Fighter> GetAllTargets()
        {
            return defenders;
        }

        /// <summary>
        /// Every fighter on the defending side.
        /// </summary>
        public List<Fighter> GetAllDefenders()
        {
            return defendersData.Count > 0 ? Scene.GetFighterByCamp(defendersData[0].position) : new List<Fighter>();
        }

        /// <summary>
        /// The partners that join the attacker's combined skill.
        /// </summary>
        public List<Fighter> GetAllCombines()
        {
            return attacker == null ? new List<Fighter>() : Scene.GetCombineChar(attacker.CombineId);
        }

        public void PlaySkillEffectSound(string musicName, float delay)
        {
            BattleUtils.CreateDelayTimer(delay, () => AudioManager.Instance.PlayCustomSound(musicName, CustomSoundAudioDefine.CustomSoundType.Skill));
        }

        /// <summary>
        /// An effect on the middle of the given camp's side ("1" attackers, else defenders).
        /// </summary>
        public void PlayScreenEffect(string camp, string effect)
        {
            List<Fighter> side = Scene.GetFighterByCamp(camp == "1" ? 0 : 6);
            Fighter anchor = side.Count > 0 ? side[0] : null;
            PlayEffect(anchor, effect, true, 0);
        }

        /// <summary>
        /// An effect at the target's model; selfDestroy removes it when it has played.
        /// </summary>
        public void PlayEffect(Fighter target, string effectName, bool selfDestroy, int delay)
        {
            Effect effect = new Effect();
            effect.Init(effectName, obj =>
            {
                if (obj != null && target != null && target.model != null && target.model.obj != null)
                {
                    obj.transform.localPosition = target.model.obj.transform.localPosition;
                }
            });
            if (selfDestroy)
            {
                effect.SelfDestroy();
            }
        }

        /// <summary>
        /// A projectile from the attacker to the target over duration seconds.
        /// </summary>
        public void PlayFlyEffect(Fighter target, string effectName, float duration)
        {
            if (attacker == null || attacker.model == null || attacker.model.obj == null || target == null || target.model == null || target.model.obj == null)
            {
                return;
            }
            Vector3 src = attacker.model.obj.transform.localPosition;
            Vector3 dst = target.model.obj.transform.localPosition;
            Effect effect = new Effect();
            effect.Init(effectName, obj => effect.StartMove(src, dst, duration, null, null, effect.Destroy));
            flying.Add(effect);
        }

        private readonly List<Effect> flying = new List<Effect>();

        /// <summary>
        /// Moves the projectiles; called by the subclasses' Update.
        /// </summary>
        protected void UpdateEffects()
        {
            foreach (Effect effect in flying)
            {
                effect.Update();
            }
        }
    }
}
