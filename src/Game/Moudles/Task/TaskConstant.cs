namespace Assets.Scripts.Game.Moudles.Task
{
    /// <summary>
    /// 任务常量
    /// </summary>
    public class TaskConstant
    {
        /// <summary>
        /// 任务mainType, sent with CG_REQUEST_TASK_LIST and read back as TaskInfoData.taskType.
        /// </summary>
        public class TaskMainType
        {
            public const short Daily = 1;
            public const short Achievement = 2;
        }

        /// <summary>
        /// GC_TASK_INFO_LIST opType: 1、全部刷新一遍 2、指定刷新
        /// </summary>
        public class OpType
        {
            public const short Refresh = 1;
            public const short Specify = 2;
        }
    }
}
