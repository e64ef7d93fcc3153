/*
 * Runs the daily task panel. Show subscribes to GC_TASK_INFO_LIST and requests the Daily task
 * list, and Hide unsubscribes. Each reply carries the op type, the task entries, the current score
 * and the ids of claimed score boxes. Tasks are rebuilt or merged by templateId; a known task
 * reaching TaskPhase_finish opens a prize tip but stays listed. UpdatePanel sorts and shows the
 * tasks in UITaskItem rows, drives the four TargetItem boxes from
 * DailyTaskScoreRewardTemplateList, and sets the score label and the progress bar. Clicking a box
 * opens the task reward window with that box's state.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.task;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;
using System;

namespace Assets.Scripts.Game.Moudles.Task
{
	// 每日活动
	public class ContentTask : UIWindow
	{
		private UISlider progress;
		private List<TargetItem> itemList;
		private UILabel pointLabel;
		private UIList taskList;
		private List<TaskInfoData> tasks;
		private int score;
		private List<int> pickedScoreList;
		private short taskType = TaskConstant.TaskMainType.Daily;

		public ContentTask()
		{
			Load("Task/Content_Task");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			ClearLabelContent();
			progress = FindChildComponent<UISlider>("ProgressBar");
			itemList = new List<TargetItem>();
			// The four boxes wrap existing children named TargetItem0 to TargetItem3 rather than
			// loading prefabs.
			for (int i = 0; i < 4; i++)
			{
				TargetItem item = new TargetItem(FindChild("TargetItem" + i));
				itemList.Add(item);
			}

			pointLabel = FindChildComponent<UILabel>("ContentLabel");
			taskList = FindChildComponent<UIList>("TaskList");
			taskList.Initialize<UITaskItem>(10);
			SetLoading(true);
		}

		public void Show()
		{
			NotificationManager.Instance.Subscribe(NotificationType.GC_TASK_INFO_LIST, GC_TASK_INFO_LIST);
			TaskCGMessage.CG_REQUEST_TASK_LIST(taskType);
		}

		/*
		 * opType(short)   int32任务mainType    item<任务стат>
		 */
		void GC_TASK_INFO_LIST(MessageObject eb)
		{
			SetLoading(false);
			object[] body = (object[]) eb.MsgValue;
			//1、全部刷新一遍     2、指定刷新
			short opType = (short) body[1];
			List<TaskInfoData> taskAttrInfoList = (List<TaskInfoData>) body[2];
			// Index 4 holds the score and index 5 the claimed box ids; both are read for every op
			// type, not only Refresh.
			score = (int) body[4];
			pickedScoreList = (List<int>)body[5];
			if (opType == TaskConstant.OpType.Refresh) 
			{
				tasks = new List<TaskInfoData>();

				foreach (TaskInfoData data in taskAttrInfoList)
				{
					// 请求任务列表通过该设定值进行筛选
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
				foreach (TaskInfoData taskInfo in taskAttrInfoList)
				{
					// 请求任务列表通过该设定值进行筛选
					if(taskInfo.taskType != taskType)
						continue;
					bool isExist = false;
					for (int i = tasks.Count, j = 0; j < i; j++) 
					{
						TaskInfoData taskAttrInfo1 = tasks[j];
						if (taskAttrInfo1.templateId == taskInfo.templateId) 
						{
							isExist = true;
							// A task reaching TaskPhase_finish is replaced in place and shows its
							// reward tip, but keeps its row.
							if (taskInfo.phase == TaskManager.TaskPhase_finish)
							{
								//领取
								tasks[j] = taskInfo;
								TaskTemplate taskTemplate = TaskManager.Singleton.GetTaskTemplate (taskInfo.templateId);
								WindowPrizeTip.OpenPrizeTip(taskTemplate.RewardId, string.Empty, Lang.GetValue(MoudleName.task, "rewardGet"));
							}
							else if(taskInfo.phase == TaskManager.TaskPhase_close)
							{
								// A task reaching TaskPhase_close also shows its reward tip, and
								// its row is then removed.
								TaskTemplate taskTemplate = TaskManager.Singleton.GetTaskTemplate (taskInfo.templateId);
								WindowPrizeTip.OpenPrizeTip(taskTemplate.RewardId, string.Empty, Lang.GetValue(MoudleName.task, "rewardGet"));
								//领取
								tasks.RemoveAt(j);
								i--;
								j--;
							}
							else 
							{
								tasks[j] = taskInfo;
							}
							break;
						}
					}

					// Unknown templateIds are added only when their phase is neither
					// TaskPhase_close nor 1.
					if (!isExist) 
					{
						if (taskInfo.phase != TaskManager.TaskPhase_close && taskInfo.phase != 1) 
						{
							tasks.Add(taskInfo);
						}
					}
				}
			}
			UpdatePanel();
		}

		private void UpdatePanel()
		{
			tasks.Sort(TaskManager.TaskSort);
			taskList.SetDataProvider(tasks);
            taskList.Reposition();

			int i = 0;
			// A box is updated only while its index is below the template count, so with fewer
			// than four templates the remaining boxes are not updated.
			int j = TaskManager.Singleton.DailyTaskScoreRewardTemplateList.Count;
			foreach (TargetItem item in itemList)
			{
				if (i < j)
				{
					item.SetData(i, TaskManager.Singleton.DailyTaskScoreRewardTemplateList[i], score, pickedScoreList);
				}
				i++;
			}
			pointLabel.text = score.ToString();
			float totalScore = TaskManager.Singleton.TaskConfigTemplate.DailyTotalScore;
			// totalScore is a float, so the division is not integer division. Example: a score of
			// 75 with DailyTotalScore 150 sets the bar to 0.5.
			progress.value = score / totalScore;
		}

        public override void Hide()
        {
            base.Hide();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_TASK_INFO_LIST, GC_TASK_INFO_LIST);
        }
	}

	public class UITaskItem : ListItem
	{
		private Image itemImage;
		private UILabel nameLabel;
		private SimpleLabel rewardLabel;
		private UILabel proLabel;
		private SimpleButton goBtn;
		private SimpleButton getBtn;
		private GameObject finishObj;
		private TaskInfoData taskInfoData;
		private TaskTemplate taskTemplate;
		private UISpriteAnimation animationGet;
		private bool isCanClick;

		public UITaskItem()
		{
			Load("Task/UITaskItem");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			
			ClearLabelContent();
			itemImage = FindChildComponent<Image>("Image_Item");
			nameLabel = FindChildComponent<UILabel>("Label_ItemName");
			rewardLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Reward");
			proLabel = FindChildComponent<UILabel>("SimpleLabel_Progress");
			goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");
			getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
			finishObj = FindChild("Finish");
			rewardLabel.Title = Lang.GetValue(MoudleName.task, "reward");
			goBtn.Label = Lang.GetValue(MoudleName.task, "btnGo");
			getBtn.Label = Lang.GetValue(MoudleName.task, "btnReceive");
			animationGet = FindChildComponent<UISpriteAnimation>("GetAnimation");
			AddMouseClickEvent(goBtn.gameObject, OnClickGo);
			AddMouseClickEvent(getBtn.gameObject, OnClickGet);
            animationGet.gameObject.SetActive(false);
            // Both buttons and the finish mark stay hidden until OnData picks one from the task
            // phase.
            goBtn.IsActive = false;
            getBtn.IsActive = false;
            finishObj.SetActive(false);
			proLabel.text = string.Empty;
		}

        protected override void OnData()
        {
            base.OnData ();
            taskInfoData = Data as TaskInfoData;
			// Non-task data returns early and leaves the row as it was.
			if (taskInfoData == null)
			{
				return;
			}
			taskTemplate = TaskManager.Singleton.GetTaskTemplate(taskInfoData.templateId);
            itemImage.Source = ResourcePath.GetTaskIcon(taskTemplate.Icon.ToString());
			nameLabel.text = taskTemplate.Desc;

			var rewardTemplate = RewardManager.Instance.GetRewardTemplateById(taskTemplate.RewardId);
			string rewards = string.Empty;
			// Rewards are joined as name x count, separated by commas. For example, two rewards
			// give "AxN,BxM", and the score text is appended after them when AddScore is positive.
			for (int i = 0; i < rewardTemplate.Rewards.Count; i++)
			{
				var reward = rewardTemplate.Rewards[i];
				RewardData data = new RewardData((RewardConstent.RewardType)reward.RewardType, reward.Id, reward.Count);
				rewards +=data.Name + "x" + data.Count;
				if (i < rewardTemplate.Rewards.Count - 1) 
				{
					rewards += ",";
				}
			}
			if (taskTemplate.AddScore > 0) 
			{
				rewards += string.Format(Lang.GetValue(MoudleName.task, "lblScore"), taskTemplate.AddScore);
			}
			rewardLabel.Content = rewards;
			// NGUI color tags mark progress. Example with a TotalCount of 5: 3 done gives a
			// colored 3 over 5, 5 done colors both numbers, and 0 done shows a plain 0/5.
			if (taskInfoData.doneCount > 0 && taskInfoData.doneCount < taskTemplate.TotalCount)
			{
				proLabel.text = string.Format("[84F42D]{0}[-]/{1}", taskInfoData.doneCount, taskTemplate.TotalCount);
			}
			else if (taskInfoData.doneCount == taskTemplate.TotalCount)
			{
				proLabel.text = string.Format("[84F42D]{0}[-]/[84F42D]{1}[-]", taskInfoData.doneCount, taskTemplate.TotalCount);
			}
			else 
			{
				proLabel.text = string.Format("{0}/{1}", taskInfoData.doneCount, taskTemplate.TotalCount);
			}
			// TaskPhase_opening shows Go, TaskPhase_reward shows Get with its animation, and
			// TaskPhase_finish shows the finish mark.
			goBtn.IsActive = taskInfoData.phase == TaskManager.TaskPhase_opening;
			getBtn.IsActive = taskInfoData.phase == TaskManager.TaskPhase_reward;
			finishObj.SetActive(taskInfoData.phase == TaskManager.TaskPhase_finish);
			if (getBtn.IsActive)
			{
				animationGet.gameObject.SetActive(true);
			    animationGet.Play();
			}
			else 
			{
				animationGet.gameObject.SetActive(false);
			    animationGet.Pause();
			}   
			// Claiming is enabled again only when fresh data reaches the row.
			isCanClick = true;
		}

		void OnClickGet(object sender, EventArgs e)
		{
			if (!isCanClick)
			    return;
			// Blocks repeated pick-reward requests until the next OnData.
			isCanClick = false;
			TaskCGMessage.CG_TASK_PICK_REWARD(taskInfoData.templateId);
		}

		void OnClickGo(object sender, EventArgs e)
		{
			JumpUIManager.Singleton.Jump(taskTemplate.FuncTd, taskTemplate.JumpUI);
		}
	}
    class TargetItem : UIView
	{
		private UISprite stateSprite;
		private UILabel itemValueLabel;
		private GameObject effectObj;
		private UIEffect uiEffect;
		private bool isFinish;
		private bool isCanGet;
		private DailyTaskScoreRewardTemplate dailyTaskScoreRewardTemplate;

		public TargetItem(GameObject obj)
		{
			// Wraps an existing scene object as its root instead of loading a prefab.
			ViewRoot = obj;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			ClearLabelContent();
			stateSprite = FindChildComponent<UISprite>("Sprite_State");
			itemValueLabel = FindChildComponent<UILabel>("Label_ItemValue");
			effectObj = FindChild("Effect");
			uiEffect = new UIEffect(effectObj.transform);
			AddMouseClickEvent(ViewRoot, OnClickTarget);
		}

		public void SetData(int index, DailyTaskScoreRewardTemplate dailyTaskScoreRewardTemplate, int score, List<int> pickedScoreList)
		{
			this.dailyTaskScoreRewardTemplate = dailyTaskScoreRewardTemplate;
			isFinish = pickedScoreList.Contains(dailyTaskScoreRewardTemplate.Id);
			// The template Id doubles as the score threshold. Example: Id 60 with a score of 75 is
			// claimable unless 60 is already in pickedScoreList, while a score of 50 leaves the
			// box locked.
			isCanGet = !isFinish && !(score < dailyTaskScoreRewardTemplate.Id);
			effectObj.SetActive(isCanGet);
			if (isCanGet) 
			{
				// The glow effect is loaded only for a claimable box and cleared otherwise.
				uiEffect.Load("eff_526_bxfaguang_04", UIEffect.EffectLayerType.UI, false, 0.44f);
				uiEffect.SetShaderRenderQueue(4000, false);
			}
			else { uiEffect.Clear();}
			if (isFinish) 
			{
				// The sprite suffix follows the state: O for claimed, T for claimable and C for
				// locked. Box numbers start at 1, so index 0 uses "Box1O".
				stateSprite.spriteName = string.Format("Box{0}O", index + 1);
				//播气泡
				if (TaskManager.Singleton.TaskScoreBoxId == dailyTaskScoreRewardTemplate.Id) 
				{
					WindowPrizeTip.OpenPrizeTip(dailyTaskScoreRewardTemplate.RewardId, string.Empty);
					TaskManager.Singleton.TaskScoreBoxId = 0;
				}
			}
			else if (isCanGet) 
			{
				stateSprite.spriteName = string.Format("Box{0}T", index + 1);
			}
			else 
			{
				stateSprite.spriteName = string.Format("Box{0}C", index + 1);
			}
			itemValueLabel.text = Lang.GetValue(MoudleName.task, "score", dailyTaskScoreRewardTemplate.Id);
		}

		void OnClickTarget(object sender, EventArgs e)
		{
			// The reward window gets the template and both state flags as they stood at the last
			// SetData.
			object[] parms = new object[] { dailyTaskScoreRewardTemplate, isFinish, isCanGet};
			WindowManager.ToggleView(WindowType.WINDOW_TASK_REWARD, parms);
		}
	}
}
