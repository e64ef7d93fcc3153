/*
 * Drives the battle overlay window: the intro sequence for each round, the skill-name banners that
 * slide in for either side, the full-screen combined-skill display, and the speed,
 * camera-rotation, name-display and skip buttons. OnInitComponents binds the widgets and
 * subscribes to the round-change and intro-end notifications. OnShow then restores the saved
 * button states from PlayerPrefs and hides every overlay. Battle code calls PlayBattleAnimation
 * once per round and PlaySkillNameAnimation once per skill, and each animation chain reports back
 * through a callback when its last tween or delay ends. Button choices are written into the shared
 * BattleStateData fields and persisted, so the next showing starts the same way.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.Template.Monster;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    public class FaceBattle : UIWindow
    {
        /// <summary>
        /// Current speed choice. It is changed through ButtonBattleSpeedState so that every change
        /// is also saved.
        /// </summary>
        private BUTTON_BATTLE_SPEED_STATE buttonBattleSpeedState;
        private ToggleButton mRotatorButton;
        private ToggleButton mViewButton;
        private ToggleButton mSpeedButton;
        private UILabel mSkipButton;
        private UILabel roundLabel;

        private GameObject topContent;
        private UILabel attackerName;
        private UILabel defenderName;
        private UILabel attackerPowerValue;
        private UILabel defenderPowerValue;
        private GameObject frist;
        private GameObject vs;
        private GameObject defenderSkillContent = null;
        private GameObject defenderCombine = null;
        private UILabel defenderSkillName = null;
        private TextureModel defenderBody = null;
        private UIEffect defenderEffect = null;
        private GameObject attackerSkillContent = null;
        private GameObject attackerCombine = null;
        private UILabel attackerSkillName = null;
        private TextureModel attackerBody = null;
        private UIEffect attackerEffect = null;

        private GameObject combineUI = null;
        private UILabel combineSkillName = null;
        private TextureModel combineBodyLeft = null;
        private TextureModel combineBodyMiddle = null;
        private TextureModel combineBodyRight = null;
        private UIEffect combineEffect = null;
        private GameObject startBattle;
        private GameObject startBattleBg;
        private GameObject stageContent;
        private UILabel stageLabel;
        /// <summary>
        /// One helper per special battle mode. InitFace switches on at most one of them, matched
        /// against BattleResult.FaceType, and Clear switches all of them off.
        /// </summary>
        private FaceDamageDailyBattle faceDamageDailyBattle;
        private FaceRoundDailyBattle faceRoundDailyBattle;
        private FacePanJunBattle facePanJunBattle;
        private FaceWorldBossBattle faceWorldBossBattle;
        private FaceUniqueBattle faceUniqueBattle;
        /// <summary>
        /// Values written to BattleStateData.SpeedScale for the NORMAL, FAST and VERY_FAST states,
        /// in that order.
        /// </summary>
        private readonly float NORMALSPEED = 1.5F;
        private readonly float FASTSPEED = 2.0F;
        private readonly float VERYFASTSPEED = 3.0F;


        public FaceBattle()
        {
        }

        public BUTTON_BATTLE_SPEED_STATE ButtonBattleSpeedState
        {
            get 
            {
                return buttonBattleSpeedState;
            }
            set
            {
                buttonBattleSpeedState = value;
                // Saved as the enum's int value (NORMAL 0, FAST 1, VERY_FAST 2). OnShow reads the
                // same key back, so renaming the key or reordering the enum changes the state that
                // a returning player starts with.
                PlayerPrefs.SetInt("BattleSpeedNewState_1", (int)buttonBattleSpeedState);
            }
        }
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();

            // The face helpers are wrapped around their child objects here, but only InitFace (on
            // a battle's first round) and Clear set their status.
            faceDamageDailyBattle = new FaceDamageDailyBattle(FindChild("DamageDailyBattle"));
            faceRoundDailyBattle = new FaceRoundDailyBattle(FindChild("RoundDailyBattle"));
            facePanJunBattle = new FacePanJunBattle(FindChild("PanJunBattle"));
            faceUniqueBattle = new FaceUniqueBattle(FindChild("UniqueBattle"));
            faceWorldBossBattle = new FaceWorldBossBattle(FindChild("WorldBossBattle"));

            topContent = FindChild("TopContent");
            attackerName = FindChildComponent<UILabel>("AttackerName");
            defenderName = FindChildComponent<UILabel>("DefenderName");
            attackerPowerValue = FindChildComponent<UILabel>("AttackerPowerValue");
            defenderPowerValue = FindChildComponent<UILabel>("DefenderPowerValue");

            frist = FindChild("Frist");
            vs = FindChild("Vs");

            defenderSkillContent = FindChild("DefenderSkillContent");
            defenderCombine = FindChild("DefenderCombine");
            defenderSkillName = FindChildComponent<UILabel>("DefenderSkillName");
            defenderBody = new TextureModel(FindChildComponent<UITexture>("DefenderBody"));
            attackerEffect = new UIEffect(FindChild("AttackerEffect").transform);

            attackerSkillContent = FindChild("AttackerSkillContent");
            attackerCombine = FindChild("AttackerCombine");
            attackerSkillName = FindChildComponent<UILabel>("AttackerSkillName");
            attackerBody = new TextureModel(FindChildComponent<UITexture>("AttackerBody"));
            defenderEffect = new UIEffect(FindChild("DenfenderEffect").transform);

            combineUI = FindChild("CombineUI");
            combineSkillName = FindChildComponent<UILabel>("CombineSkillName");
            combineBodyLeft = new TextureModel(FindChildComponent<UITexture>("CombineBodyLeft"));
            combineBodyMiddle = new TextureModel(FindChildComponent<UITexture>("CombineBodyMiddle"));
            combineBodyRight = new TextureModel(FindChildComponent<UITexture>("CombineBodyRight"));
            combineEffect = new UIEffect(FindChild("CombineEffect").transform);

            startBattle = FindChild("StartBattle");
            startBattleBg = FindChild("StartBattleBg");
            stageContent = FindChild("StageContent");
            // stageLabel is taken from the same StageContent object that stageContent refers to,
            // so the slide in PlayStart moves the label text itself.
            stageLabel = FindChildComponent<UILabel>("StageContent");

            mRotatorButton = FindChildComponent<ToggleButton>("RotatorButton");
            mViewButton = FindChildComponent<ToggleButton>("ViewButton");
            mSpeedButton = FindChildComponent<ToggleButton>("SpeedButton");
            mSkipButton = FindChildComponent<UILabel>("SkipButton");
            roundLabel = FindChildComponent<UILabel>("RoundLabel");
            // The localised skip text is wrapped in italic markup once, here, and is not refreshed
            // afterwards.
            mSkipButton.text = string.Format("[i]{0}[/i]", Lang.GetValue(MoudleName.battle, "skip"));

            AddChildMouseClickEvent("RotatorButton", OnRotatorHandler);
            AddChildMouseClickEvent("ViewButton", OnViewHandler);
            AddChildMouseClickEvent("SpeedButton", OnSpeedHandler);
            AddChildMouseClickEvent("SkipButton", OnSkipHandler);

            // BATTLE_ACTION_CHANGE carries the round counter for roundLabel. BATTLE_ANIMATION_END
            // is raised by this class itself at the end of the intro sequence.
            NotificationManager.Instance.Subscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
            NotificationManager.Instance.Subscribe("BATTLE_ANIMATION_END", BattleAnimationChangeHandler);

            // Registers the speed button together with its click handler under the
            // "btn_battlespeed" key, so code that holds only that key can find the button and
            // trigger the same handler.
            UIModelLocator.Singleton.AddUI("btn_battlespeed", new UIPointObject(mSpeedButton, OnSpeedHandler));
        }

        /// <summary>
        /// Each helper receives true only when BattleResult.FaceType equals its own mode, so at
        /// most one panel shows. A type that matches none of the five leaves all of them hidden.
        /// Every helper receives the same BattleResult.FaceData.
        /// </summary>
        private void InitFace()
        {
            faceDamageDailyBattle.UpdateFaceStatus(BattleResult.FACESTATUS.DAMAGE_DAILY_BATTLE == BattleResult.FaceType, BattleResult.FaceData);
            faceRoundDailyBattle.UpdateFaceStatus(BattleResult.FACESTATUS.ROUND_DAILY_BATTLE == BattleResult.FaceType, BattleResult.FaceData);
            facePanJunBattle.UpdateFaceStatus(BattleResult.FACESTATUS.PANJUN_BATTLE == BattleResult.FaceType, BattleResult.FaceData);
            faceUniqueBattle.UpdateFaceStatus(BattleResult.FACESTATUS.UNIQUE_BATTLE == BattleResult.FaceType, BattleResult.FaceData);
            faceWorldBossBattle.UpdateFaceStatus(BattleResult.FACESTATUS.WORLDBOSS_BATTLE == BattleResult.FaceType, BattleResult.FaceData);
        }
        /// <summary>
        /// 播放技能关键字
        /// </summary>
        /// <param name="camp">阵营  0：left 1：right</param>
        public void PlaySkillNameAnimation(int camp, SkillTemplate skillTemplate, string modelId, int templateId, EventDelegate.Callback playEndCallBack)
        {
            // A null template returns before any UI changes, and playEndCallBack is not invoked.
            if (skillTemplate == null)
            {
                return;
            }
            string skillName = skillTemplate.Name;
            if (!string.IsNullOrEmpty(skillName))
            {
                // Everything from the first "LV." onward is dropped, so "Fireball LV.3" becomes
                // "Fireball " with its trailing space kept. Names without the marker pass through
                // unchanged. The ordinal comparison keeps the match independent of culture.
                int index = skillName.IndexOf("LV.", StringComparison.Ordinal);
                if (index != -1)
                {
                    skillName = skillName.Substring(0, index);
                }
            }
            // Combined skills ignore camp. The guide manager receives the skill id first and runs
            // PlayCombineAni from its callback, and PlayCombineAni plays the voice itself.
            if (skillTemplate.SkillType == (int)SkillDefine.SkillType.COMBINE)
            {
                GuideManager.Singleton.GuideCombineSkillTalk(skillTemplate.Id, delegate
                {
                    PlayCombineAni(modelId, skillName, templateId, playEndCallBack);
                });
            }
            else
            {
                // Ordinary skills choose the banner side by camp. Any other camp value plays
                // nothing, and playEndCallBack is not called.
                if (camp == (int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_ATTACKER)//我方左侧
                {
                    PlaySkillSound(templateId);
                    PlayAttackerSkillAni(camp, skillTemplate, modelId, skillName, playEndCallBack);
                }
                else if (camp == (int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_DENFENDER)//敌方右测
                {
                    PlaySkillSound(templateId);
                    PlayDenfenderSkillAni(camp, skillTemplate, modelId, skillName, playEndCallBack);
                }
            }
        }

        /// <summary>
        /// Stored in PlayerPrefs by its int value, so the order of the members is part of the saved
        /// format.
        /// </summary>
        public enum BUTTON_BATTLE_SPEED_STATE
        {
            NORMAL,
            FAST,
            VERY_FAST
        }

        /// <summary>
        /// Looks templateId up as a hero first and falls back to a monster template with the same
        /// id. If no template is found, or its SkillVoice is empty, no sound plays.
        /// </summary>
        private void PlaySkillSound(int templateId)
        {
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
            if (heroTemplate != null)
            {
                if (!string.IsNullOrEmpty(heroTemplate.SkillVoice))
                {
                    AudioManager.Instance.PlayCustomSound(heroTemplate.SkillVoice, CustomSoundAudioDefine.CustomSoundType.Npc, true);
                }
            }
            else
            {
                MonsterTemplate monsterTemplate = MonsterManager.Singleton.GetMonsterTemplate(templateId);
                if (monsterTemplate != null)
                {
                    if (!string.IsNullOrEmpty(monsterTemplate.SkillVoice))
                    {
                        AudioManager.Instance.PlayCustomSound(monsterTemplate.SkillVoice, CustomSoundAudioDefine.CustomSoundType.Npc, true);
                    }
                }
            }
        }

        /// <summary>
        /// The attacker banner is shown, filled in, then slid in from the left by
        /// PlayMoveAnimation. Its end callback releases the portrait and effect, hides the banner
        /// and only then calls playEndCallBack.
        /// </summary>
        private void PlayAttackerSkillAni(int camp, SkillTemplate skillTemplate, string modelId, string skillName, EventDelegate.Callback playEndCallBack)
        {
            // Captured in a local so that the end callback hides exactly the object this call
            // showed.
            GameObject curSkillContent = attackerSkillContent;
            curSkillContent.SetActive(true);
            if (skillTemplate != null)
            {
                // Only DAZHAO skills get the anger-panel effect, drawn at render queue 3010. Every
                // other type clears any effect left over from a previous banner.
                if (skillTemplate.SkillType == (int)SkillDefine.SkillType.DAZHAO)
                {
                    attackerEffect.Load("eff_552_nuqimianban", UIEffect.EffectLayerType.UI, false, 0.44f);
                    attackerEffect.SetShaderRenderQueue(3010);
                }
                else
                {
                    attackerEffect.Clear();
                }
            }
            attackerSkillName.text = skillName;
            attackerCombine.SetActive(skillTemplate.SkillType == (int)SkillDefine.SkillType.COMBINE);
            // Combined skills push the name right, from x 299 to 449, leaving room for the
            // attackerCombine marker shown on the line above.
            attackerSkillName.transform.localPosition = skillTemplate.SkillType == (int)SkillDefine.SkillType.COMBINE ? new Vector3(449, -47, 0) : new Vector3(299, -47, 0);
            attackerBody.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_ATTACKER, modelId, -45, 2, 0.3f, 0.5f);

            EventDelegate.Callback onPlayEnd = delegate
            {
                attackerBody.Clear();
                attackerEffect.Clear();
                if (curSkillContent != null)
                {
                    curSkillContent.SetActive(false);
                }
                if (playEndCallBack != null)
                {
                    playEndCallBack();
                }
            };

            // Slides from x -850 to 0 in 0.1 s, holds for 1.5 s, then slides back to -850 in 0.1
            // s. onPlayEnd runs after the exit tween, so the whole banner takes about 1.7 s at a
            // time scale of 1.
            PlayMoveAnimation(curSkillContent, new Vector3(-850f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(-850f, 0f, 0f), 0.1f, 1.5f, onPlayEnd);
        }

        /// <summary>
        /// Mirror of PlayAttackerSkillAni for the right-hand side. It uses its own effect asset and
        /// places the combine marker according to the label's width instead of moving the label.
        /// </summary>
        private void PlayDenfenderSkillAni(int camp, SkillTemplate skillTemplate, string modelId, string skillName, EventDelegate.Callback playEndCallBack)
        {
            GameObject curSkillContent = defenderSkillContent;
            curSkillContent.SetActive(true);
            if (skillTemplate != null)
            {
                if (skillTemplate.SkillType == (int)SkillDefine.SkillType.DAZHAO)
                {
                    defenderEffect.Load("eff_552_nuqimianban_02", UIEffect.EffectLayerType.UI, false,0.44f);
                    defenderEffect.SetShaderRenderQueue(3010);
                    defenderEffect.IsActive = true;
                }
                else
                {
                    defenderEffect.Clear();
                }
            }
            defenderSkillName.text = skillName;
            defenderCombine.SetActive(skillTemplate.SkillType == (int)SkillDefine.SkillType.COMBINE);

            // The marker follows the name's width. For a label 120 wide, skillWidth is 346 - 120 =
            // 226, which places the marker at x -768 + 226 = -542. A wider name gives a smaller
            // skillWidth and moves the marker further left.
            int skillWidth = 346 - defenderSkillName.width;
            defenderCombine.transform.localPosition = new Vector3(768f * -1 + skillWidth, 69f, 0f);
            defenderBody.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_DENFENDER, modelId, 45, 2, 0.3f, 0.5f);

            EventDelegate.Callback onPlayEnd = delegate
            {
                defenderBody.Clear();
                defenderEffect.Clear();
                if (curSkillContent != null)
                {
                    curSkillContent.SetActive(false);
                }
                if (playEndCallBack != null)
                {
                    playEndCallBack();
                }
            };

            // Enters from x 850 and leaves back to 850, with the same 0.1 s moves and 1.5 s hold
            // as the attacker banner.
            PlayMoveAnimation(curSkillContent, new Vector3(850f, 0, 0), new Vector3(0f, 0, 0), new Vector3(850f, 0, 0), 0.1f, 1.5f, onPlayEnd);
        }

        /// <summary>
        /// Plays the caster's voice and hides the scene's anger effect. It then lays out the models
        /// in combineUI and, after a fixed 1.5 s delay, tears everything down and calls
        /// playEndCallBack.
        /// </summary>
        private void PlayCombineAni(string modelId, string skillName, int templateId, EventDelegate.Callback playEndCallBack)
        {
            PlaySkillSound(templateId);

            // Cleared up front so an effect from an earlier combine does not stay on screen when
            // no scene or action is present below.
            combineEffect.Clear();

            if (BattleController.Instance.CurSceneBattle != null)
            {
                BattleController.Instance.CurSceneBattle.SetAngerEffectEnable(false);

                BaseAction curAction = BattleController.Instance.CurSceneBattle.CurAction;
                if (curAction != null)
                {
                    // The panel is filled only when both a scene battle and its current action
                    // exist. Otherwise only the delay below runs.
                    combineUI.SetActive(true);
                    combineSkillName.text = skillName;

                    // All three slots are emptied first. A one-entry layout fills only left and
                    // right, so the middle slot would otherwise keep a model from a previous
                    // two-entry combine.
                    combineBodyLeft.Clear();
                    combineBodyMiddle.Clear();
                    combineBodyRight.Clear();
                    combineEffect.Load("eff_507_heti", UIEffect.EffectLayerType.UI, false, 0.44f);
                    combineEffect.SetShaderRenderQueue(3010);

                    // Entries are placed around the modelId model. With one entry, modelId stands
                    // left at x -155 and the entry right at 155. With two entries, they flank at
                    // -274 and 274 and modelId sits in the middle at 0. Each position adds the
                    // model's own Offset and OffsetY and uses its TextureScale. A null ModelData
                    // falls back to zero offset and scale one. Any other count shows only the name
                    // and the effect.
                    List<Fighter> combines = curAction.GetAllCombines();
                    if (combines != null)
                    {
                        if (combines.Count == 1)
                        {
                            // The first argument counts up from BATTLE_CAMP_MAX (left), through +1
                            // (middle) to +2 (right), giving each of the three slots its own
                            // value.
                            ModelData leftData = combineBodyLeft.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_MAX, modelId, 0, 2, 0, 1);
                            ModelData rightData = combineBodyRight.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_MAX + 2, combines[0].name, 0, 2, 0, 1);
                            float leftOffset = leftData != null ? leftData.Offset : 0;
                            float rightOffset = rightData != null ? rightData.Offset : 0;
                            float leftOffsetY = leftData != null ? leftData.OffsetY : 0;
                            float rightOffsetY = rightData != null ? rightData.OffsetY : 0;

                            Vector3 leftScale = leftData != null ? new Vector3(leftData.TextureScale, leftData.TextureScale, leftData.TextureScale) : Vector3.one;
                            Vector3 rightScale = rightData != null ? new Vector3(rightData.TextureScale, rightData.TextureScale, rightData.TextureScale) : Vector3.one;

                            combineBodyLeft.SetPos(new Vector3(-155 + leftOffset, leftOffsetY, 0f));
                            combineBodyRight.SetPos(new Vector3(155 + rightOffset, rightOffsetY, 0f));

                            combineBodyLeft.SetScale(leftScale);
                            combineBodyRight.SetScale(rightScale);
                        }
                        else if (combines.Count == 2)
                        {
                            ModelData leftData = combineBodyLeft.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_MAX, combines[0].name, 0, 2, 0, 1);
                            ModelData middleData = combineBodyMiddle.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_MAX + 1, modelId, 0, 2, 0, 1);
                            ModelData rightData = combineBodyRight.CustomLoad((int)BattleDefine.BATTLE_CAMP.BATTLE_CAMP_MAX + 2, combines[1].name, 0, 2, 0, 1);
                            float leftOffset = leftData != null ? leftData.Offset : 0;
                            float middleOffset = middleData != null ? middleData.Offset : 0;
                            float rightOffset = rightData != null ? rightData.Offset : 0;
                            float leftOffsetY = leftData != null ? leftData.OffsetY : 0;
                            float middleOffsetY = middleData != null ? middleData.OffsetY : 0;
                            float rightOffsetY = rightData != null ? rightData.OffsetY : 0;

                            Vector3 leftScale = leftData != null ? new Vector3(leftData.TextureScale, leftData.TextureScale, leftData.TextureScale) : Vector3.one;
                            Vector3 middleScale = middleData != null ? new Vector3(middleData.TextureScale, middleData.TextureScale, middleData.TextureScale) : Vector3.one;
                            Vector3 rightScale = rightData != null ? new Vector3(rightData.TextureScale, rightData.TextureScale, rightData.TextureScale) : Vector3.one;

                            combineBodyLeft.SetPos(new Vector3(-274 + leftOffset, leftOffsetY, 0f));
                            combineBodyMiddle.SetPos(new Vector3(middleOffset, middleOffsetY, 0f));
                            combineBodyRight.SetPos(new Vector3(274 + rightOffset, rightOffsetY, 0f));

                            combineBodyLeft.SetScale(leftScale);
                            combineBodyMiddle.SetScale(middleScale);
                            combineBodyRight.SetScale(rightScale);
                        }
                    }
                }
            }

            // Runs after the delay whether or not the panel was filled. It hides the panel,
            // releases the models and switches the scene's anger effect back on.
            DelayManager.Callback onFinish = delegate
            {
                combineEffect.Clear();
                combineUI.SetActive(false);
                combineBodyLeft.Clear();
                combineBodyMiddle.Clear();
                combineBodyRight.Clear();

                BattleController.Instance.CurSceneBattle.SetAngerEffectEnable(true);
                if (playEndCallBack != null)
                {
                    playEndCallBack();
                }
            };
            // The length is a fixed timer rather than the end of a tween, so it does not wait for
            // models or effects to finish loading.
            BattleUtils.CreateDelayTimer(1.5f, onFinish);
        }

        /// <summary>
        /// Names and power values go straight into the labels. A defender power of 0 is shown as
        /// red question marks using NGUI colour markup.
        /// </summary>
        public void InitPowerAndName(string mAttackerName, int mAttackerPower, string mDefancerName, int mDefancerPower)
        {
            attackerName.text = mAttackerName;
            attackerPowerValue.text = mAttackerPower.ToString();
            defenderName.text = mDefancerName;
            defenderPowerValue.text = mDefancerPower == 0 ? "[ff0000]?????[-]" : mDefancerPower.ToString();
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        public void PlayBattleAnimation(int curRoundIndex, int totalRound, Action onPlayEnd)
        {
            bool isShowStage = (totalRound != 1);
            // The round index is zero-based, so index 0 of 3 rounds reads "1/3".
            stageLabel.text = string.Format("{0}/{1}", curRoundIndex + 1, totalRound);

            // Before control returns to the caller, the skip button is set from
            // BattleResult.SkipStatus. With a null onPlayEnd, the button is left as it is.
            EventDelegate.Callback callBack = delegate
            {
                if (onPlayEnd != null)
                {
                    SetSkipButtonVisible(BattleResult.SkipStatus);
                    onPlayEnd();
                }
            };

            // Only the first round resets the mode faces and plays the full intro. Later rounds
            // show just the round-number and start banners.
            if (curRoundIndex == 0)
            {
                InitFace();
                PlayStartBattleAnimation(isShowStage, callBack);
            }
            else
            {
                PlayStart(callBack);
            }
        }


        /// <summary>
        /// 播放开始战斗动画
        /// </summary>
        private void PlayStartBattleAnimation(bool isShowStage, EventDelegate.Callback onPlayEnd)
        {
            // Every intro part is hidden first, so each one appears only when its stage of the
            // chain reaches it.
            topContent.SetActive(true);
            vs.SetActive(false);
            frist.SetActive(false);
            startBattle.SetActive(false);
            startBattleBg.SetActive(false);
            stageContent.SetActive(false);

            topContent.transform.localPosition = new Vector3(0, 90, 0);
            // Drops from y 90 to (1,1,1) over 0.2 s. TweenPosition.Begin reuses any tween already
            // on the object, so its onFinished list is cleared before the next step is attached.
            TweenPosition toptp = TweenPosition.Begin(topContent, 0.2f, Vector3.one);
            toptp.delay = 0;
            toptp.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_IN);
            toptp.onFinished.Clear();

            // add on finish listener
            EventDelegate.Callback onShowFristContent = delegate
            {
                // This is the last step: it pops frist from double size to normal in 0.3 s, then
                // raises BATTLE_ANIMATION_END, which reaches BattleAnimationChangeHandler.
                if (frist != null)
                {
                    frist.SetActive(true);
                    frist.transform.localScale = new Vector3(2, 2, 2);
                    TweenScale fc = TweenScale.Begin(frist, 0.3f, new Vector3(1, 1, 1));
                    fc.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_OUT);
                    fc.onFinished.Clear();
                }

                NotificationManager.Instance.Notify("BATTLE_ANIMATION_END");
            };

            // The second step runs after the top bar lands: VS rises from y -200 to -61 while
            // shrinking from ten times to normal size, and its scale tween starts the last step.
            // PlayStart is called at the same moment, so the round banners run alongside the VS
            // effect rather than after it.
            EventDelegate.Callback onShowVSContent = delegate
            {
                if (vs != null)
                {
                    vs.SetActive(true);
                    vs.transform.localPosition = new Vector3(0, -200f, 0);
                    TweenPosition vstp = TweenPosition.Begin(vs, 0.3f, new Vector3(0f, -61f, 0f));
                    vstp.delay = 0;
                    vstp.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_OUT);
                    vs.transform.localScale = new Vector3(10, 10, 10);
                    TweenScale ts = TweenScale.Begin(vs, 0.3f, new Vector3(1, 1, 1));
                    ts.delay = 0;
                    ts.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_OUT);
                    ts.onFinished.Clear();
                    EventDelegate.Add(ts.onFinished, onShowFristContent, true);
                }
                PlayStart(onPlayEnd);
            };

            // Added as one-shot, so the handler detaches after firing and a reused tween does not
            // call it again.
            EventDelegate.Add(toptp.onFinished, onShowVSContent, true);
        }

        /// <summary>
        /// Handles the intro's own end notification. It cycles topContent off and on and puts vs
        /// back at unit scale.
        /// </summary>
        private void BattleAnimationChangeHandler(MessageObject eb)
        {
            topContent.SetActive(false);
            topContent.SetActive(true);
            vs.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The stage label crosses from right to left while the start banner crosses from left to
        /// right. Both use 0.2 s moves and a 1 s hold, and only the start banner's exit triggers
        /// onPlayEnd.
        /// </summary>
        private void PlayStart(EventDelegate.Callback onPlayEnd)
        {
            PlayMoveAnimation(stageContent, new Vector3(1000f, 65f, 0f), new Vector3(0f, 65f, 0f), new Vector3(-1000f, 65f, 0f), 0.2f, 1f, null);

            EventDelegate.Callback onPlayMiddle = delegate
            {
                // Called when the banner reaches the centre, so the background stays visible
                // through the hold until onBannerEnd hides it again.
                startBattleBg.SetActive(true);
            };

            EventDelegate.Callback onBannerEnd = delegate
            {
                startBattleBg.SetActive(false);
                if (onPlayEnd != null)
                {
                    onPlayEnd();
                }
            };

            PlayMoveAnimation(startBattle, new Vector3(-1000f, 18f, 0f), new Vector3(0f, 18f, 0f), new Vector3(1000f, 18f, 0f), 0.2f, 1f, onBannerEnd, onPlayMiddle);
        }

        /// <summary>
        /// Snaps target to start, tweens to middle over moveTime, then tweens to end over the same
        /// time after a delayTime hold. onPlayOut fires as the hold begins, and onPlayEnd fires
        /// after the exit tween. With moveTime 0.2 and delayTime 1, the slide lasts about 1.4 s.
        /// Because ignoreTimeScale is false, both tweens follow Unity's scaled time.
        /// </summary>
        private void PlayMoveAnimation(GameObject target, Vector3 start, Vector3 middle, Vector3 end, float moveTime, float delayTime, EventDelegate.Callback onPlayEnd, EventDelegate.Callback onPlayOut = null)
        {
            target.SetActive(true);
            target.transform.localPosition = start;
            TweenPosition tp = TweenPosition.Begin(target, moveTime, middle);
            tp.delay = 0;
            tp.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_IN);
            tp.ignoreTimeScale = false;
            tp.onFinished.Clear();

            EventDelegate.Callback onShowShowContent = delegate
            {
                // Begin on the same object reuses the entry tween component, so onFinished is
                // cleared before the exit's own callback is added.
                TweenPosition exitTween = TweenPosition.Begin(target, moveTime, end);
                exitTween.ignoreTimeScale = false;
                exitTween.delay = delayTime;
                exitTween.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_IN);
                exitTween.onFinished.Clear();
                if (onPlayEnd != null)
                {
                    EventDelegate.Add(exitTween.onFinished, onPlayEnd, true);
                }
                if (onPlayOut != null)
                {
                    onPlayOut();
                }
            };


            EventDelegate.Add(tp.onFinished, onShowShowContent, true);
        }

        /// <summary>
        /// Switches the speed, rotation and view buttons together. The skip button is handled
        /// separately by SetSkipButtonVisible.
        /// </summary>
        public void SetButtonVisible(bool value)
        {
            mRotatorButton.gameObject.SetActive(value);
            mSpeedButton.gameObject.SetActive(value);
            mViewButton.gameObject.SetActive(value);
        }

        public void SetSkipButtonVisible(bool value)
        {
            mSkipButton.gameObject.SetActive(value);
        }

        private void BattleActionChangeHandler(MessageObject eb)
        {
            // MsgValue must be an object[] whose first two entries are boxed ints, current round
            // then total. For example, {2, 5} shows "2/5", and no one is added here, unlike
            // stageLabel.
            object[] val = eb.MsgValue as object[];
            int curRound = (int)val[0];
            int totalRound = (int)val[1];
            roundLabel.text = curRound + "/" + totalRound;
        }

        /// <summary>
        /// Copies the button's selection into BattleStateData, lets the active scene re-read it,
        /// and saves it as 1 or 0. InitView also calls this with null arguments to apply a restored
        /// state.
        /// </summary>
        private void OnRotatorHandler(object sender, EventArgs e)
        {
            BattleStateData.IsCanRotatorCamera = mRotatorButton.IsSelected;
            if (BattleController.Instance.CurSceneBattle != null)
            {
                BattleController.Instance.CurSceneBattle.UpdateRotatorCameraStatus();
            }
            PlayerPrefs.SetInt("BattleRotatorState_1", BattleStateData.IsCanRotatorCamera ? 1 : 0);
        }

        /// <summary>
        /// Cycles the speed state. With both speeds unlocked, it goes NORMAL to FAST to VERY_FAST
        /// and back to NORMAL. With only BattleTwoSpeed, it goes NORMAL to FAST and back, showing
        /// the three-speed tip on the way back. Pressing from NORMAL without BattleTwoSpeed never
        /// advances the state.
        /// </summary>
        private void OnSpeedHandler(object sender, EventArgs e)
        {
            if (ButtonBattleSpeedState == BUTTON_BATTLE_SPEED_STATE.NORMAL)
            {
                if (BattleController.Instance.BattleTwoSpeed)
                {
                    ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.FAST;
                    mSpeedButton.SetNormalSkinSprite("btn_x2");
                    mSpeedButton.SetPressedSkinSprite("btn_x2");
                    BattleStateData.SpeedScale = FASTSPEED;

                    return;
                }
                else
                {
                    LevelFunctionTemplate levelFunctionTemp = LevelUpManager.Instance.GetLevelFunctionTemplate(FuncType.BattleTwoSpeed);
                    // When the two-speed template has tip text, the text is shown and the press
                    // ends. Otherwise control falls through: with three speed unlocked, the state
                    // is re-set to NORMAL, and without it only the three-speed tip can appear.
                    if (levelFunctionTemp != null && levelFunctionTemp.GmCloseClientTips != string.Empty)
                    {
                        BubbleManager.Instance.ShowBubble(levelFunctionTemp.GmCloseClientTips);
                        return;
                    }
                }
            }
            // Reached from FAST, from VERY_FAST, or from NORMAL without BattleTwoSpeed. FAST
            // advances, and every other state resets to NORMAL.
            if (BattleController.Instance.BattleThreeSpeed)
            {
                if (ButtonBattleSpeedState == BUTTON_BATTLE_SPEED_STATE.FAST)
                {
                    ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.VERY_FAST;
                    mSpeedButton.SetNormalSkinSprite("btn_x3");
                    mSpeedButton.SetPressedSkinSprite("btn_x3");
                    BattleStateData.SpeedScale = VERYFASTSPEED;

                    return;
                }
                else
                {
                    ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.NORMAL;
                    mSpeedButton.SetNormalSkinSprite("btn_x1");
                    mSpeedButton.SetPressedSkinSprite("btn_x1");
                    BattleStateData.SpeedScale = NORMALSPEED;
                }
            }
            else
            {
                // Without three speed, the tip shows on every press that gets this far, and only
                // FAST drops back. VERY_FAST and NORMAL stay unchanged.
                LevelFunctionTemplate levelFunctionTemp = LevelUpManager.Instance.GetLevelFunctionTemplate(FuncType.BattleThreeSpeed);
                if (levelFunctionTemp != null && levelFunctionTemp.GmCloseClientTips != string.Empty)
                {
                    BubbleManager.Instance.ShowBubble(levelFunctionTemp.GmCloseClientTips);
                }
                if (ButtonBattleSpeedState == BUTTON_BATTLE_SPEED_STATE.FAST)
                {
                    ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.NORMAL;
                    mSpeedButton.SetNormalSkinSprite("btn_x1");
                    mSpeedButton.SetPressedSkinSprite("btn_x1");
                    BattleStateData.SpeedScale = NORMALSPEED;

                    return;
                }
            }
        }

        /// <summary>
        /// Skipping is handed to BattleController entirely. The window changes nothing itself.
        /// </summary>
        private void OnSkipHandler(object sender, EventArgs e)
        {
            BattleController.Instance.SkipBattle();
        }

        private void OnViewHandler(object sender, EventArgs e)
        {
            // A selected button means names are hidden, so the saved value is 1 when names are
            // shown. InitView inverts this again when restoring.
            BattleStateData.IsShowFighterName = !mViewButton.IsSelected;
            PlayerPrefs.SetInt("BattleViewState", BattleStateData.IsShowFighterName ? 1 : 0);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Defaults when nothing has been saved: FAST speed, rotation on, names shown.
            int type = PlayerPrefs.GetInt("BattleSpeedNewState_1", (int)BUTTON_BATTLE_SPEED_STATE.FAST);
            int rotator = PlayerPrefs.GetInt("BattleRotatorState_1", 1);
            int view = PlayerPrefs.GetInt("BattleViewState", 1);

            InitView(type, rotator, view);

            // All overlays start hidden. Each animation method shows the parts it needs and hides
            // them when it ends.
            mSkipButton.gameObject.SetActive(false);
            topContent.SetActive(false);
            defenderSkillContent.SetActive(false);
            attackerSkillContent.SetActive(false);
            startBattle.SetActive(false);
            stageContent.SetActive(false);
            startBattleBg.SetActive(false);
            combineUI.SetActive(false);
        }

        /// <summary>
        /// Applies the saved states. Speeds the player has not unlocked are downgraded before the
        /// button sprites and BattleStateData.SpeedScale are set.
        /// </summary>
        private void InitView(int type, int rotator, int view)
        {
            // A saved VERY_FAST (2) without BattleThreeSpeed becomes NORMAL, not FAST. A saved
            // FAST (1) without BattleTwoSpeed also becomes NORMAL. A saved VERY_FAST with three
            // speed but not two speed is kept.
            if (!BattleController.Instance.BattleThreeSpeed && type == (int)BUTTON_BATTLE_SPEED_STATE.VERY_FAST)
            {
                type = (int)BUTTON_BATTLE_SPEED_STATE.NORMAL;
            }
            if (!BattleController.Instance.BattleTwoSpeed && type == (int)BUTTON_BATTLE_SPEED_STATE.FAST)
            {
                type = (int)BUTTON_BATTLE_SPEED_STATE.NORMAL;
            }
            if (type == (int)BUTTON_BATTLE_SPEED_STATE.NORMAL)
            {
                ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.NORMAL;
                mSpeedButton.SetNormalSkinSprite("btn_x1");
                mSpeedButton.SetPressedSkinSprite("btn_x1");
                BattleStateData.SpeedScale = NORMALSPEED;
            }
            else if (type == (int)BUTTON_BATTLE_SPEED_STATE.FAST)
            {
                ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.FAST;
                mSpeedButton.SetNormalSkinSprite("btn_x2");
                mSpeedButton.SetPressedSkinSprite("btn_x2");
                BattleStateData.SpeedScale = FASTSPEED;
            }
            else if (type == (int)BUTTON_BATTLE_SPEED_STATE.VERY_FAST)
            {
                ButtonBattleSpeedState = BUTTON_BATTLE_SPEED_STATE.VERY_FAST;
                mSpeedButton.SetNormalSkinSprite("btn_x3");
                mSpeedButton.SetPressedSkinSprite("btn_x3");
                BattleStateData.SpeedScale = VERYFASTSPEED;
            }

            // While the SPECIAL_SPEED property is 2 or less, a saved rotation of on is overridden
            // to off without writing back, so the saved preference survives. Otherwise the saved
            // value goes through OnRotatorHandler, which applies it and saves it again.
            int state = PlayerModelLocator.Singleton.GetProperty((int)HeroProperty.SPECIAL_SPEED);

            if (state <= 2 && rotator == 1)
            {
                mRotatorButton.IsSelected = false;
                BattleStateData.IsCanRotatorCamera = false;
                if (BattleController.Instance.CurSceneBattle != null)
                {
                    BattleController.Instance.CurSceneBattle.UpdateRotatorCameraStatus();
                }
            }
            else
            {
                mRotatorButton.IsSelected = rotator == 1 ? true : false;
                OnRotatorHandler(null, null);
            }

            // A saved view of 1 leaves the button unselected, and OnViewHandler turns that into
            // names shown.
            mViewButton.IsSelected = view == 0 ? true : false;
            OnViewHandler(null, null);
        }

        /// <summary>
        /// Resets the round label and releases the five portrait models and both banner effects.
        /// Every mode face is switched off with null data.
        /// </summary>
        public override void Clear()
        {
            roundLabel.text = "00/00";

            attackerBody.Clear();
            defenderBody.Clear();
            combineBodyLeft.Clear();
            combineBodyMiddle.Clear();
            combineBodyRight.Clear();

            faceDamageDailyBattle.UpdateFaceStatus(false, null);
            faceRoundDailyBattle.UpdateFaceStatus(false, null);
            facePanJunBattle.UpdateFaceStatus(false, null);
            faceUniqueBattle.UpdateFaceStatus(false, null);
            faceWorldBossBattle.UpdateFaceStatus(false, null);
            attackerEffect.Clear();
            defenderEffect.Clear();
        }
    }
}
