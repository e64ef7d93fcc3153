/*
 * Lists achievement tasks. Show sends a task-list request for the Achievement main type and
 * subscribes to GC_TASK_INFO_LIST, and Hide unsubscribes. Each reply either rebuilds the local
 * tasks list (Refresh) or merges its entries into that list by templateId (Specify). In both cases
 * only entries of this panel's task type are kept. The result is sorted with TaskManager.TaskSort
 * and handed to the UIList of UITaskItem rows.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.task;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Task
{
	// 成就
	public class ContentAchievement : UIWindow
	{
		private UIList list;
		private List<TaskInfoData> tasks;
		private short taskType = TaskConstant.TaskMainType.Achievement;

		public ContentAchievement()
		{
			Load("Task/Content_Achievement");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			list = FindChildComponent<UIList>("AchieveList");
			list.Initialize<UITaskItem>(10);
			// The loading state stays on until the first GC_TASK_INFO_LIST reply clears it.
			SetLoading(true);
		}

		public void Show()
		{
			TaskCGMessage.CG_REQUEST_TASK_LIST(taskType);
			NotificationManager.Instance.Subscribe(NotificationType.GC_TASK_INFO_LIST, GC_TASK_INFO_LIST);
		}

		/*
		 * opType(short)   int32任务mainType    item<任务стат>    
		 */
		void GC_TASK_INFO_LIST(MessageObject eb)
		{
			SetLoading(false);
			// In the reply body, index 1 holds the op type and index 2 the task entries.
			object[] body = (object[]) eb.MsgValue;
			//1、全部刷新一遍     2、指定刷新
			short opType = (short) body[1];
			List<TaskInfoData> taskAttrInfoList = (List<TaskInfoData>) body[2];
			if (opType == TaskConstant.OpType.Refresh) 
			{
				// A Refresh drops the old list entirely, and entries whose phase is 1 or
				// TaskPhase_close are never shown.
				tasks = new List<TaskInfoData>();

				foreach (TaskInfoData data in taskAttrInfoList)
				{
					if(data.taskType != taskType)
						continue;
					if (data.phase != 1
					    && data.phase != TaskManager.TaskPhase_close)
					{
						tasks.Add(data);
					}
				}
			}
			else if (opType == TaskConstant.OpType.Specify) 
			{
				foreach (TaskInfoData taskAttrInfo in taskAttrInfoList)
				{
					if(taskAttrInfo.taskType != taskType)
						continue;
					bool isExist = false;
					// i holds the list count and is decremented on removal, so it stays equal to
					// tasks.Count.
					for (int i = tasks.Count, j = 0; j < i; j++) 
					{
						TaskInfoData taskAttrInfo1 = tasks[j];
						if (taskAttrInfo1.templateId == taskAttrInfo.templateId) 
						{
							isExist = true;
							if(taskAttrInfo.phase == TaskManager.TaskPhase_close)
							{
								TaskTemplate taskTemplate = TaskManager.Singleton.GetTaskTemplate(taskAttrInfo.templateId);
								// When a listed task reaches TaskPhase_close, the prize tip for
								// its template's reward opens and the row is removed.
								WindowPrizeTip.OpenPrizeTip(taskTemplate.RewardId, string.Empty, Lang.GetValue(MoudleName.task, "rewardGet"));
								//领取
								tasks.RemoveAt(j);
								i--;
								j--;
							}
							else 
							{
								tasks[j] = taskAttrInfo;
							}
							break;
						}
					}

					// A templateId not yet in the list is added only if its phase is neither
					// TaskPhase_close nor 1, the same rule as Refresh.
					if (!isExist) 
					{
						if (taskAttrInfo.phase != TaskManager.TaskPhase_close && taskAttrInfo.phase != 1) 
						{
							tasks.Add(taskAttrInfo);
						}
					}
				}
			}
            // Sorting runs after either branch, so merged entries also land in TaskSort order.
            tasks.Sort(TaskManager.TaskSort);
			list.SetDataProvider(tasks);
		}

        public override void Hide()
        {
            base.Hide();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_TASK_INFO_LIST, GC_TASK_INFO_LIST);
        }
	}
}
