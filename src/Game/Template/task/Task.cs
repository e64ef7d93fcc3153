/*
 * Holds the task tables as plain data in four int-keyed dictionaries: config rows carrying
 * DailyTotalScore, guide entries with a question, an icon and a list of MiniGuide answers, daily
 * score-reward rows that hold a RewardId, and task rows with score, count, icon and jump settings.
 * Nothing here validates the values or resolves ids between tables. On a new instance the
 * dictionaries and the answer list start empty, never null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.task
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Task.json.
    /// </summary>
    public class Task
    {
        public Dictionary<int, TaskConfigTemplate> CfgTmpls = new Dictionary<int, TaskConfigTemplate>();
        public Dictionary<int, GuideTemplate> GuideTmpls = new Dictionary<int, GuideTemplate>();
        public Dictionary<int, DailyTaskScoreRewardTemplate> ScoreRewardTmpls = new Dictionary<int, DailyTaskScoreRewardTemplate>();
        public Dictionary<int, TaskTemplate> TaskTmpls = new Dictionary<int, TaskTemplate>();
    }

    public class TaskConfigTemplate
    {
        public float DailyTotalScore;
    }

    public class DailyTaskScoreRewardTemplate
    {
        public int Id;
        public int RewardId;
    }

    public class GuideTemplate
    {
        public List<MiniGuide> AnswerList = new List<MiniGuide>();
        public string Icon;
        public string Question;
    }

    public class TaskTemplate
    {
        public int AddScore;
        public string Desc;
        public int FuncTd;
        public string Icon;
        public int JumpUI;
        public int RewardId;
        public int TotalCount;
    }

    public class MiniGuide
    {
        public string Answer;
        public string Detail;
        public int FuncId;
        public int Ui;
    }
}
