namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using System.Collections.Generic;

    internal class NoticeHandler
    {
        internal static void GC_NOTICE_INFO_LIST(List<NoticeData> tasks, string extraInfo)
        {
            // The list is dropped unless the Notice function is open, and isExistNotice stays unchanged,
            // so the notice panel never gets data it cannot show.
            if (FuncOpenManager.Instance.IsFuncOpen((int)FuncType.Notice))
            {
                GuideManager.Singleton.isExistNotice = true;
                NotificationManager.Instance.Notify(NotificationType.GC_NOTICE_INFO_LIST, new object[] { tasks });
            }
        }
    }
}
