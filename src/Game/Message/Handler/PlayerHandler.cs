/*
 * Forwards login, role and reconnection messages from the server to NotificationManager under
 * string keys, except failure text, which is shown straight away as a green tip bubble. The keys
 * are plain strings rather than NotificationType constants, and two of them differ from their
 * method names.
 */
namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game;
    using static CSS;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Net;
    using System.Collections.Generic;

    public class PlayerHandler : Property
    {
        public static void GC_CREATE_ROLE_RESULT(bool success, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_CREATE_ROLE_RESULT", new object[] { success });
        }

        public static void GC_FAILED_MSG(string msg, string extraInfo)
        {
            // The message text is shown directly and no notification is raised, so no other part
            // of the client is informed of the failure.
            ShowGCMsgManager.ShowBubble(msg, null, string.Empty, Styles.STYLE_GREEN_TIP_Label);
        }

        public static void GC_LOGIN_FAILED(string message, string extraInfo)
        {
            // The key carries a leading underscore, so listeners must subscribe to
            // "_GC_LOGIN_FAILED", not to the method name.
            NotificationManager.Instance.Notify("_GC_LOGIN_FAILED", new object[] { message });
        }

        public static void GC_LOGIN_GET_NAME(string name, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_LOGIN_GET_NAME", new object[] { name });
        }

        public static void GC_LOGIN_SUCCESS(string extraInfo)
        {
        }

        public static void GC_MAINCITY_INFO(string extraInfo)
        {
        }

        public static void GC_QUICKER_BIND_RESULT(bool success, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_QUICKER_BIND_RESULT", new object[] { success, message });
        }

        public static void GC_RECONNECTION_FAILURE(string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_RECONNECTION_FAILURE", new object[0]);
        }

        public static void GC_RECONNECTION_SUCCESS(string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_RECONNECTION_SUCCESS", new object[0]);
        }

        public static void GC_ROLE_LIST(List<RoleInfoData> roleInfoDataList, int selectedIndex, string extraInfo)
        {
            // Only the role list goes out under the "_ON_GC_ROLE_LIST" key, so a listener reading
            // the payload finds just one element.
            NotificationManager.Instance.Notify("_ON_GC_ROLE_LIST", new object[] { roleInfoDataList });
        }

        public static void GC_VIP_PRIORITIES(List<VipInfoData> vipInfos, string extraInfo)
        {
        }
    }
}
