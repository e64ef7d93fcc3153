/*
 * Serves task data from the task template set, which is loaded on first use and cached. It looks
 * up task templates by id and exposes the guide templates, the first config template and the daily
 * score reward templates sorted by Id. TaskSort orders task data by phase and then by template id.
 * The instance is a lazily created singleton, and Reset discards it together with its cached
 * templates.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.task;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Manager
{
    public class TaskManager
    {
        #region const

        /// <summary>
        /// Phase codes that TaskSort compares against TaskInfoData.phase.
        /// </summary>
        public const int TaskPhase_noOpen = 1;//未开启 
        public const int TaskPhase_opening = 2;//已开启
        public const int TaskPhase_reward = 3;//待领取
        public const int TaskPhase_finish = 4;//已完成
        public const int TaskPhase_close = 5;//关闭

        #endregion

        #region 单例

        private static TaskManager instance = null;
        public static TaskManager Singleton
        {
            get
            {
                if (null == instance)
                {
                    instance = new TaskManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// Task template set, fetched through the task property on first access and kept for the
        /// life of the instance.
        /// </summary>
        Assets.Scripts.Game.Template.task.Task mTask;
        private Assets.Scripts.Game.Template.task.Task task
        {
            get
            {
                if (mTask == null)
                {
                    mTask = TemplateManager.GetTemplate<Assets.Scripts.Game.Template.task.Task>();
                }
                return mTask;
            }

        }

        /// <summary>
        /// Builds a new list on every read, so callers can change it without touching the template
        /// dictionary.
        /// </summary>
        public List<GuideTemplate> GuideTemplates
        {
            get { return new List<GuideTemplate>(task.GuideTmpls.Values); }
        }

        public string GetUIIcon(int windowType)
        {
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// 根据任务模板ID 返回任务模板信息
        /// </summary>
        /// <param name="templateId">模板ID</param>
        /// <returns>任务模板信息</returns>
        public TaskTemplate GetTaskTemplate(int templateId)
        {
            // An unknown id returns null instead of throwing.
            if (task.TaskTmpls.ContainsKey(templateId))
            {
                return task.TaskTmpls[templateId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first entry in the dictionary's value order; an empty config dictionary
        /// makes configList[0] throw ArgumentOutOfRangeException.
        /// </summary>
        public TaskConfigTemplate TaskConfigTemplate
        {
            get
            {
                List<TaskConfigTemplate> configList = new List<TaskConfigTemplate>(task.CfgTmpls.Values);
                return configList[0];
            }
        }

        /// <summary>
        /// 每日任务积分宝箱模板
        /// </summary>
        List<DailyTaskScoreRewardTemplate> mDailyTaskScoreRewardList;
        public List<DailyTaskScoreRewardTemplate> DailyTaskScoreRewardTemplateList
        {
            get
            {
                // Built and sorted only on the first read; later reads return the same list
                // instance.
                if (mDailyTaskScoreRewardList == null)
                {
                    mDailyTaskScoreRewardList = new List<DailyTaskScoreRewardTemplate>(task.ScoreRewardTmpls.Values);
                    mDailyTaskScoreRewardList.Sort(ScoreSort);
                }
                return mDailyTaskScoreRewardList;
            }
        }


        /// <summary>
        /// Orders by ascending Id.
        /// </summary>
        private int ScoreSort(DailyTaskScoreRewardTemplate left, DailyTaskScoreRewardTemplate right)
        {
            int leftId = left.Id;
            int rightId = right.Id;
            if (leftId < rightId)
            {
                return -1;
            }
            else if (leftId > rightId)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// 当前积分宝箱领取状态
        /// </summary>
        public int TaskScoreBoxId = 0;

        /// <summary>
        /// 任务排序
        /// </summary>
        public static int TaskSort(TaskInfoData left, TaskInfoData right)
        {
            // Tasks waiting for reward come before open tasks, and both come before finished ones;
            // for example, left at phase 3 and right at phase 2 gives -1. Every other pair,
            // including equal phases and pairs involving phase 1 or 5, falls through to the
            // template id comparison.
            int leftPhase = left.phase;
            int rightPhase = right.phase;
            if (leftPhase == TaskPhase_opening && rightPhase == TaskPhase_reward)
            {
                return 1;
            }
            else if (leftPhase == TaskPhase_reward && rightPhase == TaskPhase_opening)
            {
                return -1;
            }
            else if (leftPhase == TaskPhase_finish)
            {
                if (rightPhase == TaskPhase_opening || rightPhase == TaskPhase_reward)
                {
                    return 1;
                }
            }
            else if (leftPhase == TaskPhase_opening || leftPhase == TaskPhase_reward)
            {
                if (rightPhase == TaskPhase_finish)
                {
                    return -1;
                }
            }

           // Ascending template id decides phase ties and every pair the phase rules do not cover.
           int leftTemplateId=left.templateId;
           int rightTemplateId=right.templateId;

           if (leftTemplateId < rightTemplateId)
           {
               return -1;
           }
           else if (leftTemplateId > rightTemplateId)
           {
               return 1;
           }
           else
           {
               return 0;
           }
        }
    }
}
