/*
 * Forwards task list messages to NotificationManager unchanged, except that extraInfo is dropped;
 * no task state is kept here.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Handler
{
    class TaskHandler
    {
        internal static void GC_TASK_INFO_LIST(short taskType, short operType, List<TaskInfoData> tasks, long nextResetTime, int score, List<int> pickedScoreList, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_TASK_INFO_LIST, taskType, operType, tasks, nextResetTime, score, pickedScoreList);
        }

    }
}
