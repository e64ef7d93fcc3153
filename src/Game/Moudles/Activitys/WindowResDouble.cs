/*
 * Shows one resource-doubling limited activity and sends the player to the matching feature.
 * OnShow takes a type from the window's Data, finds the first matching activity in
 * ActivityModelLocator and fills the title, brief and end time. OnJump switches on that activity's
 * type to pick a JumpUIManager target.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 资源找回加倍界面
    /// </summary>
    public class WindowResDouble : UIWindow
    {
        public WindowResDouble()
        {
            Load("Activitys/Window_ResDouble");
        }

        private UILabel titleLbl;
        private UILabel contentLbl;
        private UILabel closeTimeLbl;

        /// <summary>
        /// Looked up again on every OnShow; OnJump reads it and does nothing while it is null.
        /// </summary>
        private LimitActivityInfoData limitActivityInfoData;//限制活动实体

        /// <summary>
        /// 初始化组件
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLbl = FindChildComponent<UILabel>("Label_Title");
            contentLbl = FindChildComponent<UILabel>("Label_Content");
            closeTimeLbl = FindChildComponent<UILabel>("Label_CloseTime");
            SimpleButton jumpBtn = FindChildComponent<SimpleButton>("SimpleButton_Jump");
            jumpBtn.Label = Lang.GetValue(MoudleName.activity, "toJump");
            UILabel timeTitle = FindChildComponent<UILabel>("Label_TimeTitle");
            timeTitle.text = Lang.GetValue(MoudleName.activity, "activityEndTime") + ":";
            AddMouseClickEvent(jumpBtn.gameObject, OnJump);
        }

        /// <summary>
        /// 当界面被显示出来
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            // Data must be an object array with a boxed int type at index 0, or the casts throw.
            object[] data = (object[])Data;
            int resDoubleType = (int)data[0];
            var activityDataList = ActivityModelLocator.Instance.limitActivity;
            this.limitActivityInfoData = null;
            // Linear search that keeps only the first activity whose type equals the requested
            // one.
            if (activityDataList != null && activityDataList.Count > 0)
            {
                foreach (LimitActivityInfoData item in activityDataList)
                {
                    if (resDoubleType == item.activityType)
                    {
                        this.limitActivityInfoData = item;
                        break;
                    }
                }
            }
            // When no activity matches, limitActivityInfoData stays null and the labels are cleared.
            if (limitActivityInfoData == null)
            {
                titleLbl.text = string.Empty;
                contentLbl.text = string.Empty;
                closeTimeLbl.text = string.Empty;
                return;
            }
            // The labels take the activity's title and brief as given.
            titleLbl.text = limitActivityInfoData.title;
            contentLbl.text = limitActivityInfoData.brief;
            // The end time, held as a long, is formatted by TimeUtils for display.
            closeTimeLbl.text = TimeUtils.GET_Y_M_D_H_NEW(limitActivityInfoData.endTimeLong);
        }

        /// <summary>
        /// 跳转至各功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnJump(object sender, System.EventArgs e)
        {
            if (limitActivityInfoData == null)
            {
                return;
            }
            // The stored activity type is cast to ResDoubleType, and types not handled here leave
            // the click with no effect.
            switch ((ResDoubleType)limitActivityInfoData.activityType)
            {
                case ResDoubleType.Arena:
                    // The first Jump argument differs per feature, and Mission and Shijie both go
                    // to WINDOW_MAINRAID with -1.
                    JumpUIManager.Singleton.Jump(1, Constant.WindowType.WINDOW_ARENA, 0);
                    break;
                case ResDoubleType.Unique:
                    JumpUIManager.Singleton.Jump(3, Constant.WindowType.WINDOW_UNIQUE, 0);
                    break;
                case ResDoubleType.Mission:
                    //5-6转到战役剧情的中的最新关卡
                    JumpUIManager.Singleton.Jump(-1, Constant.WindowType.WINDOW_MAINRAID, 0);
                    break;
                case ResDoubleType.Panjun:
                    JumpUIManager.Singleton.Jump(5, Constant.WindowType.WINDOW_PANJUN, 0);
                    break;
                case ResDoubleType.Shijie:
                    JumpUIManager.Singleton.Jump(-1, Constant.WindowType.WINDOW_MAINRAID, 0);   //5-12转到世界副本
                    break;

            }
        }
    }
}
