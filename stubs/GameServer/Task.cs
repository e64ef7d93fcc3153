// Stand-in for the game server's tasks: daily tasks and achievements (Task.json TaskTmpls) counted from what the role did on the
// server, their rewards, and the daily points boxes (ScoreRewardTmpls).
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Tasks whose reward was taken (daily ones for TaskDay), the day's points and the points boxes opened.</summary>
        public HashSet<int> TasksPicked = new HashSet<int>(), DailyPicked = new HashSet<int>(), BoxesPicked = new HashSet<int>();
        public int TaskScore;
        public DateTime TaskDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        const short TaskDaily = 1, TaskAchievement = 2, TaskRefresh = 1, TaskSpecify = 2;
        const int PhaseOpening = 2, PhaseReward = 3, PhaseFinish = 4, PhaseClose = 5;

        int TaskInt(System.Text.Json.JsonElement row, string name) => row.GetProperty(name).GetInt32();

        /// <summary>A task that adds daily points is a daily task; the others are achievements.</summary>
        short TaskType(System.Text.Json.JsonElement row) => TaskInt(row, "AddScore") > 0 ? TaskDaily : TaskAchievement;

        /// <summary>What the role did toward a task: stages won today, draws today, friends, level.</summary>
        int TaskDone(int id) => id switch
        {
            1 => role.RaidDay == DateTime.UtcNow.Date ? role.Stages.Values.Sum(s => s.Today) : 0,
            2 => role.FreeDraws.Values.Where(f => f.Day == DateTime.UtcNow.Date).Sum(f => f.Used),
            3 => role.Friends.Count,
            4 => role.Level,
            _ => 0,
        };

        void TaskDayTurn()
        {
            if (role.TaskDay == DateTime.UtcNow.Date) return;
            role.TaskDay = DateTime.UtcNow.Date;
            role.DailyPicked.Clear();
            role.BoxesPicked.Clear();
            role.TaskScore = 0;
        }

        int TaskPhase(int id, System.Text.Json.JsonElement row)
        {
            bool daily = TaskType(row) == TaskDaily;
            if ((daily ? role.DailyPicked : role.TasksPicked).Contains(id)) return daily ? PhaseFinish : PhaseClose;
            return TaskDone(id) >= TaskInt(row, "TotalCount") ? PhaseReward : PhaseOpening;
        }

        IEnumerable<(int Id, System.Text.Json.JsonElement Row)> Tasks() =>
            state.Table("Task").GetProperty("TaskTmpls").EnumerateObject().Select(p => (int.Parse(p.Name), p.Value));

        void SendTasks(short type, short op, IEnumerable<int> ids)
        {
            var list = Tasks().Where(t => ids.Contains(t.Id)).ToList();
            var o = new Out().Short(type).Short(op).Short(list.Count);
            foreach (var (id, row) in list)
            {
                int total = TaskInt(row, "TotalCount");
                o.Int(id).Short(TaskType(row)).Int(Math.Min(TaskDone(id), total)).Int(TaskPhase(id, row)).Str("");
            }
            o.Long(new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeMilliseconds()).Int(role.TaskScore).Short(role.BoxesPicked.Count);
            foreach (int box in role.BoxesPicked) o.Int(box);
            Send(GC_TASK_INFO_LIST, o.Str(""));
        }

        /// <summary>The daily tasks (1) or the achievements (2) with their counts and phases.</summary>
        [On(CG_REQUEST_TASK_LIST)]
        void TaskList(In r)
        {
            short type = r.Short();
            TaskDayTurn();
            SendTasks(type, TaskRefresh, Tasks().Where(t => TaskType(t.Row) == type).Select(t => t.Id).ToList());
        }

        /// <summary>Takes a done task's reward (a daily one adds its points); refused while not done or taken.</summary>
        [On(CG_TASK_PICK_REWARD)]
        void TaskPick(In r)
        {
            int id = r.Int();
            TaskDayTurn();
            var row = state.Row("Task", "TaskTmpls", id);
            if (row == null || TaskPhase(id, row.Value) != PhaseReward)
            {
                Refuse(row == null ? "There is no such task." : TaskPhase(id, row.Value) == PhaseOpening ? "This task is not done yet." : "You took this reward already.");
                return;
            }
            bool daily = TaskType(row.Value) == TaskDaily;
            (daily ? role.DailyPicked : role.TasksPicked).Add(id);
            if (daily) role.TaskScore += TaskInt(row.Value, "AddScore");
            GiveReward(TaskInt(row.Value, "RewardId"));
            SendTasks(TaskType(row.Value), TaskSpecify, new[] { id });
        }

        /// <summary>Opens the day's points box of the points asked for, once, when the day's points reach it.</summary>
        [On(CG_TASK_DAILY_PICK_REWARD)]
        void TaskBoxPick(In r)
        {
            int score = r.Int();
            TaskDayTurn();
            var box = state.Table("Task").GetProperty("ScoreRewardTmpls").EnumerateObject().Select(p => p.Value)
                .Where(b => TaskInt(b, "Id") == score).Cast<System.Text.Json.JsonElement?>().FirstOrDefault();
            string error = box == null ? "There is no such box." : role.TaskScore < score ? "Not enough points yet."
                : role.BoxesPicked.Contains(score) ? "You opened this box already." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.BoxesPicked.Add(score);
            GiveReward(TaskInt(box.Value, "RewardId"));
            SendTasks(TaskDaily, TaskSpecify, new int[0]);
        }
    }
}
