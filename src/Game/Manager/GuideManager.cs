/*
 * Runs the newbie tutorial as a singleton state machine. The server's finish notice supplies the
 * finished guide ids, the current guide and the current step. StartGuide builds a sorted list of
 * guides still pending, resumes the saved guide or lets CheckGuide pick one by its trigger, and
 * RunNextStep then pops and executes one step at a time. Each running guide works on a deep copy
 * of its template, so removing consumed steps never touches the shared config. The Show* methods
 * open overlays and keep the continuation that End later invokes. Side helpers cover battle-speed
 * pointers, mission tips, mission-fail hints, combine-skill talks and per-character raid dialogue
 * flags kept in PlayerPrefs.
 */
using UnityEngine;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Template.Newbie;
using System.Collections.Generic;
using Assets.Scripts.Game.Template;
using static Assets.Scripts.Game.Moudles.Battle.SceneBattle;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Logger = Assets.Scripts.Core.Utils.Logger;

namespace Assets.Scripts.Game.Manager
{
    public class GuideManager
    {
        public int currentGuideId;
        public int guideStepId;
        /// <summary>
        /// Counts clicks on the guide page; nothing in this class reads or changes it.
        /// </summary>
        public int clickCount;//引导页面点击次数
        /// <summary>
        /// Ids of guides not yet finished or closed, in ascending order. It stays null until
        /// StartGuide runs, which is why the side helpers check it for null first.
        /// </summary>
        private List<int> allGuides;
        public NewbieGuideTemplate currentGuideTemplate;
        public TutorialStep currentStep;
        /// <summary>
        /// Continuation for the main guide step. The Show* methods set it when isGuide is true,
        /// End(true) calls it, and RunNextStep clears it before each step.
        /// </summary>
        private System.Action OnEnd;
        /// <summary>
        /// Continuation for prompts outside the main guide flow, such as the battle-speed pointer
        /// or the combine-skill talk. Keeping it apart stops those prompts from overwriting OnEnd.
        /// </summary>
        private System.Action OtherEnd;

        /// <summary>
        /// Ids the server reports as finished, plus every id this class finishes later.
        /// Trigger_Goto checks it to see whether a prerequisite guide is done.
        /// </summary>
        private List<int> newBieList;
        /// <summary>
        /// Buffer for ids to report in one CG_FINISH_NEWBIE_STEP message. It is cleared after each
        /// send and created only in StartGuide.
        /// </summary>
        private List<int> removeList;

        /// <summary>
        /// Counts the steps that SkipAndStart inserts. RunNextStep decrements it on every step and
        /// reports a step to the server only once it goes below zero.
        /// </summary>
        private int extraStepCount = 0;//当目标步骤多于一步时使用

        private int battleTwoSpeedGuideId;
        private int battleThreeSpeedGuideId;

        /// <summary>
        /// When true, the server notice only stores its payload and does not start the guide.
        /// </summary>
        public bool isExistNotice = false;//当服务器推送完成步骤没有处理完毕，忽视

        /// <summary>
        /// Raw payload of the last finish notice: [0] List&lt;int&gt; of finished guide ids, [1]
        /// current guide id, [2] current step id.
        /// </summary>
        private object[] objs;

        #region 战斗前，战斗后支线对白列表

        public int guideBattleBeforeDialogId;
        public int guideBattleAfterDialogId;

        #endregion

        #region 当战斗正在进行基础上的说明

        public string guideBattleScaleModel = "zhangjiao_01";
        private bool isGuideBattleSpeed;
        private bool isFinishTwoSpeed = true;
        private bool isFinishThreeSpeed = true;

        #endregion

        /// <summary>
        /// True until the first RunNextStep after StartGuide. That first call realigns the resumed
        /// guide with the step id the server stored.
        /// </summary>
        private bool isFristRunGuide = true;//当前任务是否为重启后第一次运行

        private GuideManager()
        {
            // Mono reads this variable and uses reflection-based serialization instead of
            // generated code. GetNewbieGuideTemplate depends on BinaryFormatter.
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }
        /// <summary>
        /// Lazily creates the single instance on first access.
        /// </summary>
        public static GuideManager Singleton
        {
            get
            {
                if (instance == null)
                    instance = new GuideManager();
                return instance;
            }
        }

        private static GuideManager instance;
        private bool isStartGuide = false;//是否启动过引导
        /// <summary>
        /// Drops the instance, so the next Singleton access builds a fresh manager with all state
        /// reset, including isStartGuide.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }
        public Newbie newBie
        {
            get
            {
                return TemplateManager.GetTemplate<Newbie>();
            }
        }
        /// <summary>
        /// Returns a deep copy made by a BinaryFormatter round trip, or null for an unknown id.
        /// Callers remove entries from GuideSteps as steps run, so each call gives them a private
        /// step list and the template cache is left untouched. The template type must be
        /// serializable, or Serialize throws.
        /// </summary>
        public NewbieGuideTemplate GetNewbieGuideTemplate(int id)
        {
            if (newBie.NewBieGuideTmpls.ContainsKey(id))
            {
                MemoryStream stream = new MemoryStream();
                BinaryFormatter binFormat = new BinaryFormatter();
                binFormat.Serialize(stream, newBie.NewBieGuideTmpls[id]);
                stream.Position = 0;
                return binFormat.Deserialize(stream) as NewbieGuideTemplate;
            }
            return null;
        }

        /// <summary>
        /// Unlike GetNewbieGuideTemplate, this and the getters below return the shared cached
        /// instance, or null when the id is absent.
        /// </summary>
        public NewbieGuideStepTemplate GetNewbieGuideStepTemplate(int stepId)
        {
            if (newBie.NewBieGuideStepTmpls.ContainsKey(stepId))
            {
                return newBie.NewBieGuideStepTmpls[stepId];
            }
            return null;
        }

        public DialogueTemplate GetDialogueTemplate(int taskId)
        {
            if (newBie.DialogueTmpls.ContainsKey(taskId))
            {
                return newBie.DialogueTmpls[taskId];
            }
            return null;
        }
        public DialogueStepTemplate GetDialogueStepTemplate(int stepId)
        {
            if (newBie.DialogueStepTmpls.ContainsKey(stepId))
            {
                return newBie.DialogueStepTmpls[stepId];
            }
            return null;
        }
        public NewBieShowTemplate GetNewBieShowTemplate(int showId)
        {
            if (newBie.NewBieShowTmpls.ContainsKey(showId))
            {
                return newBie.NewBieShowTmpls[showId];
            }
            return null;
        }

        /// <summary>
        /// A new list built from the keys on each read, so callers may change it freely.
        /// </summary>
        public List<int> ShowTemplates
        {
            get
            {
                return new List<int>(newBie.NewBieShowTmpls.Keys);
            }
        }

        /// <summary>
        /// True from the first executed step of a guide until CompleteGuide.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 跳过引导
        /// </summary>
        public bool SkipGuide
        {
            // Stored on the device under "GuideSwitch"; a value of 1 means skip.
            get { return PlayerPrefs.GetInt("GuideSwitch", 0) == 1; }
            set{PlayerPrefs.SetInt("GuideSwitch",value ? 1 : 0);}
        }

        /// <summary>
        /// 注册引导系统服务器完成步骤的通知
        /// </summary>
        public void Init()
        {
            NotificationManager.Instance.Subscribe("GC_FINISH_NEWBIE_STEP", GC_FINISH_NEWBIE_STEP);
        }

        /// <summary>
        /// Keeps the payload even when ignored, so a later explicit StartGuide call can still use
        /// it.
        /// </summary>
        private void GC_FINISH_NEWBIE_STEP(MessageObject eb)
        {
            objs = (object[])eb.MsgValue;

            if (!isExistNotice)
            {
                StartGuide();
            }
        }

        //服务器结束某引导后会传引导Id和下一步骤Id
        public void StartGuide()
        {
            // Runs at most once per manager instance; later notices only refresh objs.
            if (isStartGuide)
                return;

            if (SkipGuide)
                return;

            if (objs == null)
                return;

            // Casts must match the payload layout described at objs.
            newBieList = (List<int>)objs[0];
            currentGuideId = (int)objs[1];
            guideStepId = (int)objs[2];

            Logger.Log("last:" + currentGuideId + "---" + guideStepId);

            isStartGuide = true; 

            // Hides all windows before the resumed or newly triggered guide takes over the screen.
            WindowManager.HideAllWindow();

            allGuides = new List<int>(newBie.NewBieGuideTmpls.Keys);
            // Ascending id order decides which guide CheckGuide starts first when several triggers
            // pass.
            allGuides.Sort(GuideSort);

            // Must be created before LevelCloseGuide, which adds to it.
            removeList = new List<int>();
            foreach (int i in newBieList)
            {
                RemoveNewbie(i);
            }

            int playerLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            // Closing guides by level before loading the current one means a saved guide past its
            // close level is no longer in allGuides, so control falls to CheckGuide.
            LevelCloseGuide(playerLevel);

            GetBatteSpeedState();

            // The deep copy here is the one RunNextStep consumes.
            currentGuideTemplate = GetNewbieGuideTemplate(currentGuideId);
            if (allGuides.Contains(currentGuideId) && currentGuideTemplate != null)
            {
                Logger.Log("start:" + currentGuideId);
                RunNextStep();
            }
            else
            {
                currentGuideTemplate = null;
                CheckGuide();
            }

            // Also cleared inside RunNextStep; clearing it here covers the path where no guide
            // starts.
            isFristRunGuide = false;
        }

        /// <summary>
        /// Starts the first pending guide whose trigger passes, but only after StartGuide and while
        /// no guide is active. With isLimit, only guides of the given trigger type are tested.
        /// partvalue is the count that the box triggers compare against.
        /// </summary>
        public void CheckGuide(bool isLimit = false, GuideTrigger type = GuideTrigger.None, int partvalue = 0)
        {
            if (!isStartGuide)
                return;
            
            if (currentGuideTemplate != null)
                return;

            int playerLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            
            LevelCloseGuide(playerLevel);

            // Declared outside the loop but still false at the start of each iteration, because
            // the loop breaks as soon as it turns true. Trigger types without a case never match.
            bool canTriger = false;
            foreach (int id in allGuides)
            {
                // Each iteration makes a new copy. Only the selected copy is kept as
                // currentGuideTemplate and consumed later.
                NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);

                List<int> triggers = changingGuideTemplate.Triggers;
                int triggerType = triggers[0];
                int limitCount = 0;
                if (isLimit && (int)type != triggerType)
                    continue;
                switch ((GuideTrigger)triggerType)
                {
                    // Example: triggers [Trigger_Level, 10] with the player at level 12 gives 10
                    // <= 12, so the guide starts.
                    case GuideTrigger.Trigger_Level:
                        int level = triggers[1];
                        canTriger = level <= playerLevel;
                        break;
                    case GuideTrigger.Trigger_GetItem:
                        RewardConstent.RewardType triggerRewardType = (RewardConstent.RewardType)triggers[1];
                        int triggerItemId = triggers[2];
                        int triggerItemCount = triggers[3];
                        RewardData triggerRewardData = new RewardData(triggerRewardType, triggerItemId, 0);
                        // This passes when the player holds at least the configured count.
                        canTriger = triggerRewardData.HaveCount >= triggerItemCount;
                        break;
                    // Passes once the guide with id triggers[1] is recorded as finished.
                    case GuideTrigger.Trigger_Goto:
                        int belongGuideId = triggers[1];
                        canTriger = newBieList.Contains(belongGuideId);
                        break;
                    // Both box triggers need an exact match. With triggers[1] = 3 the guide starts
                    // only when partvalue is 3.
                    case GuideTrigger.Tirgger_GetBox:
                        limitCount = triggers[1];
                        canTriger = partvalue == limitCount;
                        break;
                    case GuideTrigger.Trigger_ClickBox:
                        limitCount = triggers[1];
                        canTriger = partvalue == limitCount;
                        break;
                }
                
                if (canTriger)
                {
                    currentGuideTemplate = changingGuideTemplate;
                    currentGuideId = currentGuideTemplate.Id;
                    // The first step id also lets RunNextStep's first-run realignment match at
                    // index 0 right away.
                    guideStepId = currentGuideTemplate.GuideSteps[0];
                    break;
                }
            }

            if (canTriger)
            {
                Logger.Log("start:" + currentGuideId);
                RunNextStep();
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveNewbie can delete from allGuides without skipping entries.
        /// A CloseLvl of 0 means the guide never closes by level. Example: CloseLvl 15 with the
        /// player at level 15 closes the guide. Every guide closed in one call is reported to the
        /// server in a single message.
        /// </summary>
        private void LevelCloseGuide(int playerLevel)
        {
            int guideCount = allGuides.Count;
            for (int i = guideCount - 1; i >= 0; i--)
            {
                int id = allGuides[i];
                NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);

                if (changingGuideTemplate.CloseLvl != 0 && changingGuideTemplate.CloseLvl <= playerLevel)
                {
                    removeList.Add(changingGuideTemplate.Id);
                    newBieList.Add(changingGuideTemplate.Id);
                    RemoveNewbie(changingGuideTemplate.Id);
                }
            }
            if (removeList.Count > 0)
            {
                NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
                removeList.Clear();
            }
        }

        /// <summary>
        /// Executes the front step of currentGuideTemplate, or completes the guide when no steps
        /// remain or the front id is 0. Each executed step is removed from the copy's list, and its
        /// id is reported to the server unless it was inserted by SkipAndStart.
        /// </summary>
        public void RunNextStep()
        {
            //第一次，服务器存储的流程Id所在引导记录如果不是现实页面所在的引导记录，重置
            if (isFristRunGuide)
            {
                isFristRunGuide = false;

                // The loop index never moves, so each pass inspects the front of the list and
                // drops steps that come before the saved one. Example: steps [101,102,103] with
                // saved step 102 drops 101 and stops on 102. If the saved id is never found, every
                // step is dropped and the guide completes below.
                if (currentGuideId != 0 && guideStepId != 0)
                {
                    int stepCount = currentGuideTemplate.GuideSteps.Count;

                    for (int i = 0; i < stepCount;)
                    {
                        int stepId = currentGuideTemplate.GuideSteps[i];
                        if (stepId == guideStepId)
                        {
                            NewbieGuideStepTemplate currentStepTemplate = GetNewbieGuideStepTemplate(stepId);

                            // An unknown step template stops realignment and leaves the saved step
                            // at the front.
                            if (currentStepTemplate == null)
                                break;

                            //如果需要跳过当前步骤
                            if (currentStepTemplate.Skip)
                            {
                                currentGuideTemplate.GuideSteps.RemoveAt(0);
                                stepCount--;

                                // If the skipped step was the last one, the list is empty and the
                                // guide is completed below.
                                guideStepId = stepCount > 0 ? currentGuideTemplate.GuideSteps[0] : 0;

                            }
                            else//需要跳到特定步骤开始
                            {
                                if (!string.IsNullOrEmpty(currentStepTemplate.SkipAndStart))
                                {
                                    // Ids in "a|b" form go in front of the resumed step. Example:
                                    // "201|202" on [102,103] gives [201,202,102,103] with
                                    // extraStepCount = 2, so 201 and 202 run without being
                                    // reported and 102 is the first reported step. Each part must
                                    // parse as an int, or int.Parse throws.
                                    string[] skipSteps = currentStepTemplate.SkipAndStart.Split('|');

                                    extraStepCount = skipSteps.Length;

                                    if (skipSteps != null && skipSteps.Length > 0)
                                    {
                                        int insertIndex = 0;
                                        foreach (string skipStepString in skipSteps)
                                        {
                                            int skipStepInt = int.Parse(skipStepString);

                                            currentGuideTemplate.GuideSteps.Insert(insertIndex, skipStepInt);

                                            insertIndex++;
                                        }
                                    }
                                }
                                break;
                            }

                        }
                        else
                        {
                            //删除，服务器记录的引导页面流程
                            currentGuideTemplate.GuideSteps.RemoveAt(0);
                            stepCount--;
                        }
                    }
                }
            }

            // A step that registers no continuation cannot fire the previous step's callback
            // through End(true).
            OnEnd = null;

            if (currentGuideTemplate.GuideSteps.Count == 0 || currentGuideTemplate.GuideSteps[0] == 0)
            {
                CompleteGuide();
            }
            else
            {
                IsRunning = true;

                //如果是需要受引导影响的步骤，则遮罩
                if (guideStepId != 0)
                {
                    NewbieGuideStepTemplate currentStepTemplate = GetNewbieGuideStepTemplate(guideStepId);
                    string effect = currentStepTemplate.Parameters[4];
                    if (string.IsNullOrEmpty(effect) || int.Parse(effect) == 0)
                    {
                        TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_STAGELOCK, null);
                    }
                }

                // The popped id becomes guideStepId, which End callbacks and the server report
                // refer to.
                guideStepId = currentGuideTemplate.GuideSteps[0];
                currentGuideTemplate.GuideSteps.RemoveAt(0);

                NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(guideStepId);
                currentStep = TutorialStep.Create(guideStepTemplate);

                currentStep.Execute();

                // With the default of 0 the first decrement gives -1, so ordinary steps are always
                // reported. The counter keeps going negative afterwards.
                extraStepCount--;
                if (extraStepCount < 0)
                {
                    NewbieCGMessage.CG_FINISH_CURRENT_NEWBIE_STEP(currentGuideId, guideStepId);
                }

                UnityEngine.Debug.Log("id:" + currentGuideId + "---" + guideStepId);
            }
        }

        /// <summary>
        /// Does not start another guide by itself; a later CheckGuide call is needed for that.
        /// </summary>
        private void CompleteGuide()
        {
            TopManager.Instance.HideTop(TopUIType.TOP_GUIDE_STAGELOCK);
           
            IsRunning = false;

            UnityEngine.Debug.Log("finish:" + currentGuideId);

            // The finished id is also kept in newBieList so that Trigger_Goto guides depending on
            // it can fire.
            removeList.Add(currentGuideId);
            NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
            removeList.Clear();

            newBieList.Add(currentGuideId);
            RemoveNewbie(currentGuideId);

            currentGuideTemplate = null;
            currentGuideId = 0;
            guideStepId = 0;
        }


        #region 下一步，引导，非引导状态

        /// <summary>
        /// Runs the stored continuation for the active overlay. The callback is not cleared here,
        /// so a second End call runs it again.
        /// </summary>
        public void End(bool isGuide)
        {
            if (isGuide)
            {
                if (OnEnd != null)
                {
                    OnEnd();
                }
            }
            else
            {
                if (OtherEnd != null)
                {
                    OtherEnd();
                }
            }
        }

        #endregion 下一步，引导，非引导状态

        //开始时根据记录移除已完成的
        public void RemoveNewbie(int id)
        {
            // Does nothing if the id is not pending.
            if (allGuides.Contains(id))
            {
                allGuides.Remove(id);
            }
        }

        /// <summary>
        /// 锁住主界面切换界面按钮
        /// </summary>
        public void CheckStageLock()
        {
            // Shows the stage lock again while a guide is running.
            if (IsRunning)
            {
                TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_STAGELOCK, null);
            }
        }

        /// <summary>
        /// 遮罩开关
        /// </summary>
        /// <param name="state"></param>
        public void EffectStageLock(bool state)
        {
            // Works only while no guide is running, so it can never hide the lock a guide relies
            // on.
            if (!IsRunning)
            {
                if (state)
                {
                    TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_STAGELOCK, null);
                }
                else
                {
                    TopManager.Instance.HideTop(TopUIType.TOP_GUIDE_STAGELOCK);
                }
            }
        }

        /// <summary>
        /// Drops steps up to toStep without running them, then executes and reports toStep. It does
        /// nothing if toStep is already the current step. If the list runs out, the guide
        /// completes, and that happens straight after toStep runs when toStep was the last step.
        /// </summary>
        public void SkipToStep(int toStep)
        {
            while (guideStepId != toStep && currentGuideTemplate.GuideSteps.Count > 0)
            {
                guideStepId = currentGuideTemplate.GuideSteps[0];

                currentGuideTemplate.GuideSteps.RemoveAt(0);

                if (guideStepId == toStep)
                {
                    NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(guideStepId);
                    currentStep = TutorialStep.Create(guideStepTemplate);

                    currentStep.Execute();

                    NewbieCGMessage.CG_FINISH_CURRENT_NEWBIE_STEP(currentGuideId, guideStepId);

                    UnityEngine.Debug.Log("id:" + currentGuideId + "---" + guideStepId);
                }

                if(currentGuideTemplate.GuideSteps.Count == 0)
                {
                    CompleteGuide();
                    break;
                }
            }
        }

        /// <summary>
        /// Rewinds by taking a new full copy of the current guide and dropping the steps before
        /// toStep. The front is read after the loop, so toStep must be one of the guide's steps.
        /// Execution and reporting match SkipToStep.
        /// </summary>
        public void BackToStep(int toStep)
        {
            NewbieGuideTemplate sourceGuideTemplate = GetNewbieGuideTemplate(currentGuideId);

            currentGuideTemplate = sourceGuideTemplate;

            int stepCount = currentGuideTemplate.GuideSteps.Count;

            for (int i = 0; i < stepCount;)
            {
                int stepId = currentGuideTemplate.GuideSteps[i];
                if (stepId == toStep)
                {
                    break;
                }
                stepCount--;
                currentGuideTemplate.GuideSteps.RemoveAt(0);
            }

            guideStepId = currentGuideTemplate.GuideSteps[0];
            currentGuideTemplate.GuideSteps.RemoveAt(0);

            if (guideStepId == toStep)
            {
                NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(guideStepId);
                currentStep = TutorialStep.Create(guideStepTemplate);

                currentStep.Execute();

                NewbieCGMessage.CG_FINISH_CURRENT_NEWBIE_STEP(currentGuideId, guideStepId);

                UnityEngine.Debug.Log("id:" + currentGuideId + "---" + guideStepId);
            }
        }

        /// <summary>
        /// Plain ascending order of guide ids.
        /// </summary>
        public static int GuideSort(int left, int right)
        {
            return left.CompareTo(right);
        }

        #region 检测副本支线剧情是否完成

        /// <summary>
        /// The flag is stored on the device per character, dialogue kind and stage, in the form
        /// roleUUID_SayBeforeBattle_stageId, using the enum name.
        /// </summary>
        public bool IsCompleteRaidTalk(int stageId, BattleStoryType type)
        {
            string key = PlayerModelLocator.Singleton.character.roleUUID + "_"+type+"_" + stageId;
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public void CompleteRaidTalk(int stageId, BattleStoryType type)
        {
            string key = PlayerModelLocator.Singleton.character.roleUUID + "_" + type + "_" + stageId;
            PlayerPrefs.SetInt(key, 1);
        }

        /// <summary>
        /// For a stage already cleared, marks each dialogue kind the stage defines as seen, so none
        /// of them plays again. Empty dialogue fields are skipped.
        /// </summary>
        public void CheckRaidTalkState(int stageId)
        {
            bool isClear = RaidManager.Instance.IsStageClear(stageId);
            if (isClear)
            {
                RaidStageTemplate raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(stageId);
                if (!string.IsNullOrEmpty(raidStageTemplate.SayBeforeBattle))
                {
                    CompleteRaidTalk(stageId, BattleStoryType.SayBeforeBattle);
                }

                if (!string.IsNullOrEmpty(raidStageTemplate.SayInBattle))
                {
                    CompleteRaidTalk(stageId, BattleStoryType.SayInBattle);
                }

                if (!string.IsNullOrEmpty(raidStageTemplate.SayAfterBattle))
                {
                    CompleteRaidTalk(stageId, BattleStoryType.SayAfterBattle);
                }
            }
        }

        #endregion

        #region 新手系统——战斗倍速

        /// <summary>
        /// Finds the pending guides triggered by battle speed and records their ids for two and
        /// three speed. The loop runs backwards, so when several match, the lowest id in the list
        /// wins. A speed counts as finished when its guide is no longer pending; with no such guide
        /// the id stays 0 and is treated as finished unless 0 is itself a pending id.
        /// </summary>
        public void GetBatteSpeedState()
        {
            if (allGuides == null)
                return;

            int guideCount = allGuides.Count;
            for (int i = guideCount - 1; i >= 0; i--)
            {
                int id = allGuides[i];
                NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);

                List<int> triggers = changingGuideTemplate.Triggers;
                int triggerType = triggers[0];

                if (triggerType == (int)GuideTrigger.Trigger_BattleSpeed)
                {
                    if (triggers[1] == (int)FuncType.BattleTwoSpeed)
                    {
                        battleTwoSpeedGuideId = id;
                    }
                    else if (triggers[1] == (int)FuncType.BattleThreeSpeed)
                    {
                        battleThreeSpeedGuideId = id;
                    }
                }
            }

            isFinishTwoSpeed = !allGuides.Contains(battleTwoSpeedGuideId);
            isFinishThreeSpeed = !allGuides.Contains(battleThreeSpeedGuideId);
        }

        /// <summary>
        /// Points at the battle-speed button when the unlocked speed's guide is still pending. Two
        /// speed is checked before three speed. The first step of that guide must create a
        /// PointStep, because its position and tip are read from the cast result. The flag is set
        /// even when the button is not found.
        /// </summary>
        public void GuideBattleSpeed()
        {
            if (BattleController.Instance.BattleTwoSpeed && !isFinishTwoSpeed)
            {
                isGuideBattleSpeed = true;
                UIPointObject enableObj = UIModelLocator.Singleton.GetUI("btn_battlespeed");
                if (enableObj != null)
                {
                    NewbieGuideTemplate twoGuide = GetNewbieGuideTemplate(battleTwoSpeedGuideId);
                    if (twoGuide == null)
                        return;

                    NewbieGuideStepTemplate twoStep = GetNewbieGuideStepTemplate(twoGuide.GuideSteps[0]);
                    PointStep twoPointStep = TutorialStep.Create(twoStep) as PointStep;

                    // Runs outside the main flow (isGuide false), so the callback goes to OtherEnd
                    // and fires through End(false). It finishes the guide on the server and
                    // locally.
                    Singleton.ShowPoint(enableObj, twoPointStep.pos, twoPointStep.tip, true, 0, () =>
                    {
                        UnityEngine.Debug.Log("finish:" + battleTwoSpeedGuideId);

                        removeList.Add(battleTwoSpeedGuideId);
                        NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
                        removeList.Clear();

                        newBieList.Add(battleTwoSpeedGuideId);
                        RemoveNewbie(battleTwoSpeedGuideId);

                        isGuideBattleSpeed = false;
                        isFinishTwoSpeed = true;

                    }, false);
                }
            }
            else if (BattleController.Instance.BattleThreeSpeed && !isFinishThreeSpeed)
            {
                isGuideBattleSpeed = true;
                UIPointObject enableObj = UIModelLocator.Singleton.GetUI("btn_battlespeed");
                if (enableObj != null)
                {
                    NewbieGuideTemplate threeGuide = GetNewbieGuideTemplate(battleThreeSpeedGuideId);
                    if (threeGuide == null)
                        return;

                    NewbieGuideStepTemplate threeStep = GetNewbieGuideStepTemplate(threeGuide.GuideSteps[0]);
                    PointStep threePointStep = TutorialStep.Create(threeStep) as PointStep;

                    Singleton.ShowPoint(enableObj, threePointStep.pos, threePointStep.tip, true, 0, () =>
                    {
                        UnityEngine.Debug.Log("finish:" + battleThreeSpeedGuideId);

                        removeList.Add(battleThreeSpeedGuideId);
                        NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
                        removeList.Clear();

                        newBieList.Add(battleThreeSpeedGuideId);
                        RemoveNewbie(battleThreeSpeedGuideId);

                        isGuideBattleSpeed = false;
                        isFinishThreeSpeed = true;

                    }, false);
                }
            }
        }

        /// <summary>
        /// Hides the pointer only if a battle-speed pointer was started.
        /// </summary>
        public void CloseBattleSpeedGuide()
        {
            if (isGuideBattleSpeed)
            {
                isGuideBattleSpeed = false;
                TopManager.Instance.HideTop(TopUIType.TOP_GUIDE_POINT);
            }
        }

        #endregion 新手系统——战斗倍速

        #region 任务得分未达标

        /// <summary>
        /// Returns the hint text for a failed mission stage, up to triggers[2] times per character.
        /// A PlayerPrefs counter tracks the count, and the guide is finished on the last allowed
        /// time. Example: a limit of 2 shows the hint on the first fail (0→1) and on the second
        /// (1→2), finishing the guide on the second; a matching guide that has used up its limit
        /// ends the search.
        /// </summary>
        public bool GuideMissionBattleFail(int raidStageId, out string msg)
        {
            if (allGuides == null)
            {
                msg = string.Empty;
                return false;
            }
            int guideCount = allGuides.Count;
            for (int i = guideCount - 1; i >= 0; i--)
            {
                int id = allGuides[i];
                NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);
                List<int> triggers = changingGuideTemplate.Triggers;
                int triggerType = triggers[0];

                if (triggerType == (int)GuideTrigger.Trigger_MissionFail)
                {
                    if (triggers[1] == raidStageId)
                    {
                        string GUIDE_FIRST_KEY = string.Format("{0}_GUIDE_MISSION_FAIL_{1}", PlayerModelLocator.Singleton.character.roleUUID, raidStageId);
                        int firstTime = PlayerPrefs.GetInt(GUIDE_FIRST_KEY, 0);
                        if (triggers[2] > firstTime)
                        {
                            firstTime++;
                            PlayerPrefs.SetInt(GUIDE_FIRST_KEY, firstTime);

                            NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(changingGuideTemplate.GuideSteps[0]);
                            // The hint is the first parameter of the guide's first step.
                            msg = guideStepTemplate.Parameters[0];

                            if (firstTime >= triggers[2])
                            {
                                int guideId = changingGuideTemplate.Id;
                                UnityEngine.Debug.Log("finish:" + guideId);

                                removeList.Add(guideId);
                                NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
                                removeList.Clear();

                                newBieList.Add(guideId);
                                RemoveNewbie(guideId);
                            }
                            return true;
                        }
                        else
                            break;
                    }
                }
            }
            msg = string.Empty;
            return false;
        }

        #endregion

        #region 引导组合技使用

        /// <summary>
        /// When a pending guide is tied to this combine skill, the guide is finished at once and
        /// its first step's first parameter, parsed as a dialogue task id, opens a talk. end then
        /// runs through OtherEnd when the talk closes. Without a match, end runs immediately, so it
        /// must not be null.
        /// </summary>
        public void GuideCombineSkillTalk(int skillId, System.Action end)
        {
            if (allGuides != null)
            {
                int guideCount = allGuides.Count;
                for (int i = guideCount - 1; i >= 0; i--)
                {
                    int id = allGuides[i];
                    NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);
                    List<int> triggers = changingGuideTemplate.Triggers;
                    int triggerType = triggers[0];

                    if (triggerType == (int)GuideTrigger.Trigger_CombineSkill)
                    {
                        if (triggers[1] == skillId)
                        {
                            int guideId = changingGuideTemplate.Id;
                            UnityEngine.Debug.Log("finish:" + guideId);

                            removeList.Add(guideId);
                            NewbieCGMessage.CG_FINISH_NEWBIE_STEP(removeList);
                            removeList.Clear();

                            newBieList.Add(guideId);
                            RemoveNewbie(guideId);

                            NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(changingGuideTemplate.GuideSteps[0]);
                            int taskId = int.Parse(guideStepTemplate.Parameters[0]);

                            GuideManager.Singleton.ShowTalk(taskId, end,false);
                            return;
                        }
                    }
                }
            }
            end();
        }
        #endregion

        #region 任务中的步骤提示

        /// <summary>
        /// 只能是在任务引导进行中不触发
        /// </summary>
        /// <param name="missionId"></param>
        public void GuideMissionTip(int missionId)
        {
            // Skipped while a main guide is running; the check repeats on every retry.
            if (IsRunning)
            {
                return;
            }
            // After 0.2 s the mission-select window must be open. While the enter-and-finish
            // window is on top, the method retries after a further 0.1 s, about 0.3 s per round.
            GameUtils.DelayExcute(0.2f, () =>
            {
                if (!WindowManager.IsActive(WindowType.WINDOW_SELECT_MISSION))
                {
                    return;
                }
                if (WindowManager.CurrentWindow == WindowType.WINDOW_ENTERANDFINISHMISSON)
                {
                    GameUtils.DelayExcute(0.1f, () =>
                    {
                        GuideMissionTip(missionId);
                    });
                }
                else
                {
                    if (allGuides != null)
                    {
                        int guideCount = allGuides.Count;
                        for (int i = guideCount - 1; i >= 0; i--)
                        {
                            int id = allGuides[i];
                            NewbieGuideTemplate changingGuideTemplate = GetNewbieGuideTemplate(id);
                            List<int> triggers = changingGuideTemplate.Triggers;
                            int triggerType = triggers[0];

                            if (triggerType == (int)GuideTrigger.Trigger_MissionTip)
                            {
                                // Only the first matching guide is shown, and it is not finished,
                                // so the tip comes back each time this mission is checked.
                                if (triggers[1] == missionId)
                                {
                                    NewbieGuideStepTemplate guideStepTemplate = GetNewbieGuideStepTemplate(changingGuideTemplate.GuideSteps[0]);
                                    // Position and tip come from the first step's template; a
                                    // second PointStep is built from them with fixed flags and no
                                    // callback.
                                    PointStep pointStep = new PointStep(guideStepTemplate);

                                    PointStep newPointStep = new PointStep(pointStep.uiName, pointStep.pos, pointStep.tip, false
                                    , false, null);

                                    newPointStep.Execute();

                                    break;
                                }
                            }
                        }
                    } 
                }
            });
            
        }
        #endregion

        #region 显示TopView子界面
        /// <summary>
        /// The isGuide flag picks which continuation to keep and is also passed to the overlay. The
        /// order of the argument list must match what the overlay reads. ShowPoint and ShowReward
        /// below follow the same pattern.
        /// </summary>
        internal void ShowTalk(int taskId, System.Action onEnd,bool isGuide = true)
        {
            if (isGuide)
            {
                OnEnd = onEnd;
            }
            else
            {
                OtherEnd = onEnd;
            }
            TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_TALK, new List<object> { taskId, isGuide });
        }

        internal void ShowPoint(UIPointObject uiInstance, int pos, string tip, bool hasModel, int itemId, System.Action onEnd,bool isGuide = true)
        {
            if (isGuide)
            {
                OnEnd = onEnd;
            }
            else
            {
                OtherEnd = onEnd;
            }
            TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_POINT, new List<object> { uiInstance, pos, tip, hasModel, itemId,isGuide });
        }

        internal void ShowReward(int rewardId, System.Action onEnd, bool isGuide = true)
        {
            if (isGuide)
            {
                OnEnd = onEnd;
            }
            else
            {
                OtherEnd = onEnd;
            }
            TopManager.Instance.ShowTop(TopUIType.TOP_GUIDE_REWARD, new List<object> { rewardId, isGuide });
        }
        /// <summary>
        /// Keeps the continuation, hides all windows and requests a battle with fixed arguments
        /// instead of opening an overlay.
        /// </summary>
        internal void ShowBattle(System.Action onEnd, bool isGuide = true)
        {
            if (isGuide)
            {
                OnEnd = onEnd;
            }
            else
            {
                OtherEnd = onEnd;
            }
            WindowManager.HideAllWindow();
            BattleResult.SetBattleTypeViaPvPType(4);
            BattleResult.RequestPvpBattle(1L, 4);
        }
        #endregion
    }
}
