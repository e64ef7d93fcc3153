/*
 * Holds one combatant in the battle scene: its model, shadow, floating header board, buff effects,
 * movement and a queue of pop-up bubbles. Init builds the model and a hidden header, and Show or
 * ResetUiNameBorad later make the header visible. Update, called each frame, keeps the header
 * above the model and ticks the shared MoveUtils. Animation methods schedule their follow-up
 * states through BattleUtils delay timers, so most visible changes land one clip length later
 * rather than at once. Die, Relive, StopAll and Destroy stop, restore or release these parts, and
 * Destroy nulls the model and the header.
 */
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.Moudles.Battle.Face;
using Assets.Scripts.Game.Template.Buff;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle
{
	public class Fighter
	{
		public int CellIdx
		{
			get;
			set;
		}

		public int gridIdx
		{
			get;
			set;
		}
        /// <summary>
        /// Set by Die and cleared by Relive; while it is true, Update stops overwriting the
        /// header's visibility.
        /// </summary>
        public bool IsDie;
		public bool isAttacker
		{
			get;
			set;
		}

        public int TemplateId
        {
            get;
            set;
        }

		public int gender
		{
			get;
			set;
		}

        public List<int> CombineId
        {
            get;
            set;
        }

        public string name
        {
            get;
            private set;
        }

        /// <summary>
        /// Of these three fields, only srcRot is read here, by CombinMove, to restore the facing
        /// after a combined move; the move methods take their own positions as parameters.
        /// </summary>
        public Vector3 srcPos;
        public Quaternion srcRot;
        public Vector3 dstPos;

		public ModelEntiy model
		{
			get;
			private set;
		}

		public ModelEntiy shadow
		{
			get;
			set;
		}

		public FaceBattleHeader uiNameBoard
		{
			get;
			private set;
		}

        /// <summary>
        /// Creates the model for the given name with frame events enabled, and creates the header
        /// board only on the first call, under the battle face's view root. The board is parked far
        /// below view and scaled to zero, so it stays hidden until ResetUiNameBorad or Show scales
        /// it back to one.
        /// </summary>
        public void Init(string name)
        {
            this.name = name;
            this.model = new ModelEntiy(name);
            this.model.anim.IsFireFrameEvent = true;
            if (this.uiNameBoard == null)
            {
                this.uiNameBoard = new FaceBattleHeader();
                this.uiNameBoard.SetPosition(new Vector3(0f, -1000000f, 0f));
                this.uiNameBoard.Show(((FaceBattle)FaceUIManager.Instance.GetUIElement(Constant.FaceUIType.BATTLE_FACE)).ViewRoot.transform);
                this.uiNameBoard.ViewRoot.transform.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Starts the clip at once in PlayNow mode and does nothing when the model or its animator
        /// is missing, so callers need no null checks.
        /// </summary>
        public void PlayAni(string actionType)
        {
            if (model != null && model.anim != null)
            {
                model.anim.Play(actionType, 1f, Assets.Scripts.Core.World.Scene.Element.Anim.PlayModeEnum.PlayNow, 0.1f);
            }
        }
        /// <summary>
        /// Runs PlayAniWithCallBack now when the delay equals zero by SysUtils.IsEqual, otherwise
        /// from a BattleUtils timer. Either way, hit, block, dodge and victory clips fall back to
        /// stand when they end.
        /// </summary>
        public void PlayAnim(string actionType, float delay)
        {
            if (actionType != "hit")
            {
                Logger.Battle("disable");
            }
            DelayManager.Callback callBack = delegate
            {
                PlayAniWithCallBack(actionType);
            };
            // Logs the grid, the running clip, the new clip and the delay whenever a skill or
            // attack clip is playing at call time.
            if (model.anim.AnimName == "skill" || model.anim.AnimName == "attack")
            {
                Logger.Battle(name + ":" + gridIdx + ":" + model.anim.AnimName + ":" + actionType + ":" + delay);
            }
            if (SysUtils.IsEqual(delay, 0f))
            {
                callBack();
            }
            else
            {
                BattleUtils.CreateDelayTimer(delay, callBack);
            }
        }

        /// <summary>
        /// Plays the clip and starts a timer of that clip's length. When the timer fires, a fighter
        /// still showing block, hit, dodge or victory returns to stand, and then the optional
        /// callback runs. If the model or animator is missing at call time, no timer is made and
        /// the callback never runs.
        /// </summary>
        public void PlayAniWithCallBack(string actionType,DelayManager.Callback callBack=null)
        {
            if (this.model != null && this.model.anim != null)
            {

                PlayAni(actionType);
                float animLength = model.anim.GetAnimLength(actionType);
                DelayManager.Callback onAnimEnd = () =>
                {
                    if (model != null && model.anim != null)
                    {
                        // This tests the clip playing when the timer fires, not actionType, so a
                        // clip started in between decides the outcome; for example, a hit
                        // interrupted by death stays on death.
                        if (model.anim.AnimName == "block" ||
                            model.anim.AnimName == "hit" ||
                            model.anim.AnimName == "dodge"||
                            model.anim.AnimName == "victory")
                        {
                            PlayAni("stand");
                        }
                    }
                    if (callBack != null)
                        callBack();
                };
                BattleUtils.CreateDelayTimer(animLength, onAnimEnd);
            }
        }

        public void ChangeHp(int hp, int curHp)
        {
            if (uiNameBoard != null)
                uiNameBoard.SetCurrHp(curHp);
        }

        public void ChangeAnger(int anger, int curAnger)
        {
            if (uiNameBoard != null)
                uiNameBoard.SetCurAnger(curAnger);
        }

        /// <summary>
        /// Buff effects keyed by buff id string; AddBuff creates the dictionary lazily and
        /// ClearAllBuff sets it back to null.
        /// </summary>
        private Dictionary<string, Effect> buffList;
        /// <summary>
        /// Takes a comma-separated list of numeric buff ids. For each id not already stored, it
        /// looks up the template, shows a bubble with the buff name and, if the template has an
        /// effect, spawns that effect on the model and stores it. The header gets AddBuff for every
        /// id, stored or not. A non-numeric id makes int.Parse throw.
        /// </summary>
        public void AddBuff(string addedBuffs)
        {
            if (string.IsNullOrEmpty(addedBuffs)) return;
            if (buffList == null)
            {
                buffList = new Dictionary<string, Effect>();
            }
            string[] buffIds = addedBuffs.Split(new char[]
			{
				','
			});
            for (int i = 0; i < buffIds.Length; i++)
            {
                string buffId = buffIds[i];
                // Only ids that have an effect are stored, so an id whose template has no EffectId
                // passes this check again on a later call and shows its bubble again.
                if (!buffList.ContainsKey(buffId))
                {

                    BuffTemplate bt = SkillManager.Singleton.GetBuffTemplate(int.Parse(buffId));
                    if (bt != null)
                    {
                        ((SceneBattle)SceneManager.Instance.GetScene(Constant.SceneType.Scene_BATTLE)).ShowBubble(this, BubbleType.FIGHT_CUSTOM, (float)bt.BuffType, bt.Name);
                        if (!string.IsNullOrEmpty(bt.EffectId))
                        {
                            Effect effect = new Effect();
                            effect.Init(bt.EffectId, delegate (GameObject obj)
                            {
                                obj.transform.parent = this.model.obj.transform;
                                // Position 1 puts the effect at the model origin; any other value
                                // lifts it by twice the model's x scale, so scale 1.5 puts it 3
                                // units up.
                                if (bt.DisplayPostion == 1)
                                {
                                    obj.transform.localPosition = Vector3.zero;
                                }
                                else
                                {
                                    obj.transform.localPosition = Vector3.zero + Vector3.up * 2f * this.model.obj.transform.localScale.x;
                                }
                            }, true);
                            buffList.Add(buffId, effect);
                        }
                        else
                        {
                            Logger.Battle("addedBuffs Effect id is Null:" + buffId);
                        }
                    }

                }
                else
                {
                    Logger.Battle("Added Buff:" + buffId);
                }
                if (uiNameBoard != null)
                {
                    uiNameBoard.AddBuff(buffId);
                }
            }
        }

        /// <summary>
        /// Splits the comma list as AddBuff does. A stored id has its effect destroyed and its
        /// entry removed, an unknown id is only logged, and the header is told to drop every id
        /// either way.
        /// </summary>
        public void RemoveBuff(string removeBuffs)
        {
            if (string.IsNullOrEmpty(removeBuffs)) return;
            string[] buffIds = removeBuffs.Split(new char[]
			{
				','
			});
            for (int i = 0; i < buffIds.Length; i++)
            {
                string buffId = buffIds[i];
                if (this.buffList != null && this.buffList.ContainsKey(buffId))
                {
                    Effect effect;
                    this.buffList.TryGetValue(buffId, out effect);
                    if (effect != null)
                    {
                        effect.Destroy();
                    }
                    this.buffList.Remove(buffId);
                }
                else
                {
                    Logger.Battle("not found Buff:" + buffId);
                }
                if (uiNameBoard != null)
                {
                    uiNameBoard.RemoveBuff(buffId);
                }
            }
        }

        /// <summary>
        /// Destroys every stored effect and drops the dictionary so the next AddBuff starts empty;
        /// the header's buff icons are not touched here.
        /// </summary>
        public void ClearAllBuff()
        {
            if (buffList == null) return;
            using (Dictionary<string, Effect>.Enumerator enumerator = buffList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<string, Effect> item = enumerator.Current;
                    Effect effet = item.Value;
                    effet.Destroy();
                }
            }
            buffList = null;
        }

        /// <summary>
        /// One mover per fighter, reused across moves; Update ticks it each frame.
        /// </summary>
        private MoveUtils move = new MoveUtils(true);
        /// <summary>
        /// 移动
        /// </summary>
        public void StartMove(Vector3 srcPos, Vector3 dstPos, float time, Action beginCallBack, Action<Vector3,Quaternion> updateCallBack, Action completeCallback)
        {
            // The run clip and the begin callback fire even when there is no model object; in that
            // case the complete callback runs at once and no move starts.
            this.PlayAni("run");         
            if (beginCallBack != null)
                beginCallBack();
            if(model==null||model.obj==null)
            {
                if (completeCallback != null)
                    completeCallback();
                return;
            }
            move.trans = this.model.obj.transform;            
            move.srcPos = srcPos;
            move.dstPos = dstPos;
            move.Start(time);
            // Callbacks are added with +=, so a second StartMove without a StopMove in between
            // keeps the first move's callbacks too; StopMove clears them.
            move.CompleteCallback += completeCallback;
            move.UpdateCallBack += updateCallBack;
        }

        /// <summary>
        /// On arrival it stops the move, which returns to stand and clears the callbacks, then
        /// restores srcRot, so srcRot must be set before this is called.
        /// </summary>
        public void CombinMove(Vector3 srcPos, Vector3 dstPos, float time)
        {
            Action act = () =>
            {
                this.StopMove();
                this.model.obj.transform.localRotation = this.srcRot;
            };
            StartMove(srcPos, dstPos, time, null,null,act);
        }

        /// <summary>
        /// 停止移动
        /// </summary>
        public void StopMove()
        {
            // Assigning null, rather than removing single handlers, drops every callback added by
            // earlier StartMove calls.
            this.PlayAni("stand");
            move.Stop();
            move.CompleteCallback = null;
            move.UpdateCallBack = null;
        }

        public void SetAngerEffectEnable(bool value)
        {
            if (this.uiNameBoard == null)
            {
                return;
            }
            this.uiNameBoard.SetAngerEffectEnable(value);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void ResetUiNameBorad()
        {
            // Reveals the header at full scale, twice the model's x scale above the model's world
            // position, which is the same offset Update applies each frame.
            if (model == null || model.obj == null || uiNameBoard == null)
                return;
            uiNameBoard.ViewRoot.transform.localScale = Vector3.one;
            uiNameBoard.SetPosition(this.model.obj.transform.position + Vector3.up * 2f * this.model.obj.transform.localScale.x);
        }

        /// <summary>
        /// Hides the model and header at once, then reveals them after gridIdx times half a second,
        /// so grid 3 waits 1.5 seconds and each fighter appears in grid order. On reveal it
        /// triggers the battlefield's enter effect for this cell, plays show, and switches to stand
        /// after the show clip's length.
        /// </summary>
        public void Show()
        {
            if (model == null || model.obj == null || uiNameBoard == null)
                return;
            model.obj.transform.localScale = Vector3.zero;
            uiNameBoard.ViewRoot.transform.localScale = Vector3.zero;
            DelayManager.Callback callback = delegate
            {

                // The model may be destroyed during the delay, so it is checked again before use.
                if (model == null || model.obj == null)
                    return;
                model.obj.transform.localScale = Vector3.one;
                uiNameBoard.ViewRoot.transform.localScale = Vector3.one;
                SceneBattle scene = (SceneBattle)SceneManager.Instance.GetScene(Constant.SceneType.Scene_BATTLE);
                scene.battlefield.ShowEnterBattle(CellIdx, gridIdx, true);
                this.PlayAni("show");
                Animation animation = model.anim.Animation;
                float length = animation["show"].length;


                DelayManager.Callback playAni = delegate
                {
                    this.PlayAni("stand");
                };
                BattleUtils.CreateDelayTimer(length, playAni);
            };
            BattleUtils.CreateDelayTimer(this.gridIdx * 0.5f, callback);
        }

        /// <summary>
        /// Shows a number bubble for this fighter after the given delay; nothing is scheduled when
        /// the model or the header is missing.
        /// </summary>
        public void ShowPreNumber(float time, float num, BubbleType type = BubbleType.FIGHT_PAN_JUN)
        {
            if (model == null || model.obj == null || uiNameBoard == null)
                return;
            DelayManager.Callback callback = delegate
            {
                SceneBattle scene = (SceneBattle)SceneManager.Instance.GetScene(Constant.SceneType.Scene_BATTLE);
                scene.ShowBubble(this, type, num, string.Empty);
            };
            BattleUtils.CreateDelayTimer(time, callback);
        }

        //上一个标签消失后，显示下一个
        public void ShowBubble(FaceBattleBubble bubble, BubbleType buType, float num, string customStr)
        {
            // The bubble is placed at the model's current position, then shown now or queued. It
            // shows now only when nothing is current and the queue is empty, or when the current
            // bubble is no longer alive; with no current bubble but two queued, a new one waits
            // behind them. Each shown bubble calls GetNext when it finishes.
            bubble.InitShowBubble(this.model.obj.transform.position, buType, num, customStr);
            if (!(curBubble == null && waitList.Count == 0) && !(curBubble != null && !curBubble.IsLife))
            {
                waitList.Enqueue(bubble);
            }
            else
            {
                this.curBubble = bubble;
                bubble.ShowBubble(new Action<FaceBattleBubble>(GetNext));
            }
        }

        /// <summary>
        /// Runs when a bubble finishes: it shows the next queued bubble, or clears curBubble when
        /// the queue is empty or yields null, so the next ShowBubble displays at once.
        /// </summary>
        private void GetNext(FaceBattleBubble preBubble)
        {
            if (this.waitList.Count > 0)
            {
                FaceBattleBubble currentBubble = waitList.Dequeue();
                if (currentBubble != null)
                {
                    curBubble = currentBubble;
                    currentBubble.ShowBubble(new Action<FaceBattleBubble>(GetNext));
                }
                else
                {
                    curBubble = null;
                }
            }
            else
            {
                curBubble = null;
            }
           
        }

        /// <summary>
        /// Plays death, hides the header and shadow, and picks the boy death sound for gender 1 and
        /// the girl one for any other value. Buffs are cleared at once, while the model is hidden
        /// and the death effect spawned only after the death clip's length.
        /// </summary>
        public void Die()
        {
            this.PlayAni("death");
            IsDie = true;
           
            if (uiNameBoard != null)
            {
                uiNameBoard.IsActive = false;
            }
            if (shadow != null)
            {
                shadow.obj.SetActive(false);
            }
            //角色死亡音效
            if (gender == 1)
            {
                AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnBattleBoyDie);
            }
            else
            {
                AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnBattleGirlDie);
            }
            Animation ani = model.anim.Animation;
            float animLength = ani["death"].length;
            DelayManager.Callback callBack = delegate
            {
                if (model != null && model.obj != null)
                    model.obj.SetActive(false);
                Effect effect = new Effect();
                // Gives the effect a 5 second lifetime; the fighter keeps no reference to it.
                effect.CustomDestroy(5f);
                effect.Init("eff_501_siwang", delegate (GameObject obj)
                {
                    if (obj != null && model != null && model.obj != null)
                        obj.transform.localPosition = new Vector3(model.obj.transform.localPosition.x, model.obj.transform.localPosition.y, model.obj.transform.localPosition.z);
                }, true);
            };
            BattleUtils.CreateDelayTimer(animLength, callBack);
            ClearAllBuff();
        }

        /// <summary>
        /// Shows the header again only when fighter names are enabled, resets it to defaults,
        /// restores the shadow and model, and returns to stand; buffs cleared by Die are not
        /// restored.
        /// </summary>
        public void Relive()
        {
            IsDie = false;
            if (uiNameBoard != null)
            {
                if (BattleStateData.IsShowFighterName)
                {
                    uiNameBoard.IsActive = true;
                }               
                uiNameBoard.ResetDefault();
            }
            if(shadow!=null)
            {
                shadow.obj.SetActive(true);
            }
            if(model!=null)
            {
                model.obj.SetActive(true);
            }
            PlayAni("stand");
        }
        #region Tick
        /// <summary>
        /// Per-frame tick: updates the model, keeps the header twice the model's x scale above it
        /// (scale 2 gives 4 units), syncs header visibility with the name setting, and advances the
        /// mover.
        /// </summary>
        public void Update()
        {
            if (model != null)
            {
                model.Update();
            }
            if (this.uiNameBoard != null && this.model != null)
            {
                GameObject obj = this.model.obj;
                if (obj != null)
                {
                    this.uiNameBoard.SetPosition(this.model.obj.transform.position + Vector3.up * 2f * this.model.obj.transform.localScale.x);
                    // Skipped when dead, so the header Die hid stays hidden.
                    if (!this.IsDie)
                        this.uiNameBoard.IsActive = BattleStateData.IsShowFighterName;
                }
            }
            move.Update();
        }

        /// <summary>
        /// Halts movement and freezes the animator in place; unlike StopMove, it does not switch to
        /// stand or clear the move callbacks.
        /// </summary>
        public void StopAll()
        {
            move.Stop();
            if (this.model != null && this.model.anim != null)
            {
                this.model.anim.Freeze();
            }
        }

        /// <summary>
        /// Releases the model and header and nulls them, so later calls treat them as missing, then
        /// stops the mover, destroys buff effects and empties the bubble queue.
        /// </summary>
        public void Destroy()
        {
            if (this.model != null)
            {
                this.model.Destroy();
                this.model = null;
            }
            if (this.uiNameBoard != null)
            {
                uiNameBoard.Destroy();
                this.uiNameBoard = null;
            }
            move.Stop();
            ClearAllBuff();
            curBubble = null;
            waitList.Clear();
        }
        #endregion
        /// <summary>
        /// Bubbles waiting for the current one to finish; 5 is only the initial capacity.
        /// </summary>
        private Queue<FaceBattleBubble> waitList = new Queue<FaceBattleBubble>(5);
        /// <summary>
        /// The bubble now on screen, or null when none is showing.
        /// </summary>
        private FaceBattleBubble curBubble;
    }
}
