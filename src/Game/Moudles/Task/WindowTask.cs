/*
 * A tabbed window that switches between three content panels: tasks, achievements and raiders. The
 * panels are created once in OnInitComponents under the "ChildWindows" transform and destroyed
 * together in OnDestroy. The ToggleGroup's OnChange drives OnMenuChanged, which activates only the
 * panel matching the selected index and sets the title. OnShow hides the tabs whose features are
 * not yet open, picks the first open tab, and refreshes the two prompt markers from player
 * properties.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Task
{
    public class WindowTask : UIWindow
    {
        private UILabel titleLabel;
        private ToggleGroup menuGroup;
        private ContentTask task;
        private UIGrid grid;
        private ContentAchievement achievement;
        private ContentRaiders raiders;
        private SimpleButton[] btns;
        private UISprite flag_task;
        private UISprite flag_achievement;

        public WindowTask()
        { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ClearLabelContent();

            // These two sprites are the prompt markers on the first two tab buttons;
            // SetTaskTabFlagState toggles them.
            flag_task = this.FindChildComponent<UISprite>("btn1_flag");  // 任务
            flag_achievement = this.FindChildComponent<UISprite>("btn2_flag");  // 成就

            var child = FindChild("ChildWindows").transform;

            // Each panel is first shown once against the shared parent transform; later tab
            // switches call the parameterless Show and Hide on these same instances.
            task = new ContentTask();
            task.Show(child);

            achievement = new ContentAchievement();
            achievement.Show(child);

            raiders = new ContentRaiders();
            raiders.Show(child);

            menuGroup = this.FindChildComponent<ToggleGroup>("ToggleGroup");
            menuGroup.OnChange += new Action(OnMenuChanged);

            titleLabel = this.FindChildComponent<UILabel>("Label_Title");

            grid = menuGroup.GetComponent<UIGrid>();

            // Buttons are taken in child order, so index 0 is tasks, 1 is achievements and 2 is
            // the guide; the group needs at least three SimpleButton children.
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            btns[0].Label = Lang.GetValue(MoudleName.task, "taskTitle");
            btns[1].Label = Lang.GetValue(MoudleName.task, "achievementTitle");
            btns[2].Label = Lang.GetValue(MoudleName.task, "guideTitle");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            task.Destroy();
            achievement.Destroy();
            raiders.Destroy();
        }

        protected override void OnShow()
        {
            base.OnShow();

            bool taskOpen = FuncOpenManager.Instance.IsFuncOpen(FuncType.DailyTask);// 任务
            bool achievementOpen = FuncOpenManager.Instance.IsFuncOpen(FuncType.GoalTask);// 成就

            // Only the first two buttons depend on open state; the third is never hidden here, so
            // the guide tab is the fallback.
            btns[0].gameObject.SetActive(taskOpen);
            btns[1].gameObject.SetActive(achievementOpen);

            // Repositions the grid so that hidden buttons leave no gap between the visible ones.
            grid.Reposition();

            // Example: tasks closed and achievements open gives 1; both closed gives 2.
            int first = taskOpen ? 0 : (achievementOpen ? 1 : 2);
            // Assigning the index that is already selected would not change the selection, so the
            // panels are refreshed by calling OnMenuChanged directly.
            if (menuGroup.SelectIndex == first)
                OnMenuChanged();
            else
                menuGroup.SelectIndex = first;

            OnPropertyToChangeTabFlag();
        }

        private void OnMenuChanged()
        {
            int index = menuGroup.SelectIndex;
            // Only the task and achievement panels are hidden before switching; the raiders panel
            // is only toggled through IsActive.
            task.Hide();
            achievement.Hide();

            task.IsActive = index == 0;
            achievement.IsActive = index == 1;
            raiders.IsActive = index == 2;

            // Indexes outside 0 to 2 leave the title unchanged and show no panel.
            switch (index)
            {
                case 0:
                    titleLabel.text = Lang.GetValue(MoudleName.task, "taskTitle");
                    task.Show();
                    break;
                case 1:
                    titleLabel.text = Lang.GetValue(MoudleName.task, "achievementTitle");
                    achievement.Show();
                    break;
                case 2:
                    titleLabel.text = Lang.GetValue(MoudleName.task, "guideTitle");
                    raiders.Show();
                    break;
            }
        }

        private void OnPropertyToChangeTabFlag()
        {
            // Any positive value turns a marker on; zero or a negative value turns it off.
            int taskFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_TASK_PROMPT);//每日任务变化标签
            if (taskFlag > 0)
                SetTaskTabFlagState(0, true);
            else
                SetTaskTabFlagState(0, false);

            int achievementFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_ACHIEVE_PROMPT);//成就任务变化标签
            if (achievementFlag > 0)
                SetTaskTabFlagState(1, true);
            else
                SetTaskTabFlagState(1, false);
        }
        public void SetTaskTabFlagState(int index, bool state)
        {
            // Calls made before OnInitComponents has found the sprites do nothing.
            if (flag_task == null || flag_achievement == null)
                return;

            // Indexes other than 0 and 1 are ignored.
            switch (index)
            {
                case 0:
                    flag_task.gameObject.SetActive(state);
                    break;

                case 1:
                    flag_achievement.gameObject.SetActive(state);
                    break;
            }

        }
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnHide()
        {
            // Hides the task and achievement panels along with the window; the raiders panel is
            // not hidden here.
            base.OnHide();
            task.Hide();
            achievement.Hide();
        }

    }
}
