/*
 * Schedules and clears local notifications through a Java class reached via Unity's
 * AndroidJavaObject. Both public methods first call InitNotificator, which creates the Java object
 * once and caches it. If creation throws, the request is skipped without error and creation is
 * tried again on the next call.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Config.Device.Notification
{
    public class LocalNotificationUtil
    {
        static AndroidJavaObject m_ANObj = null;
        
        public static void AddLocalNotification(
            string pAppName,
            string pTitle,
            string pContent,
            int pDelaySecond,
            bool pIsDailyLoop,
            string pType)
        {
            if (InitNotificator())
            {
                // The argument order and types here must match the Java method's parameters,
                // because the call is resolved from them.
                m_ANObj.CallStatic("ShowNotification",
                    pAppName,
                    pTitle,
                    pContent,
                    pDelaySecond,
                    pIsDailyLoop,
                    pType);
            }
        }

        public static void ClearLocalNotification()
        {
            if (InitNotificator())
            {
                m_ANObj.CallStatic("ClearNotification");
            }
        }

        static bool InitNotificator()
        {
            if (null == m_ANObj)
            {
                try
                {
                    m_ANObj = new AndroidJavaObject(
                        "com.callator.zgjd.AndroidNotificator");
                }
                catch
                {
                    // m_ANObj stays null, so the next call attempts creation again.
                    return false;
                }
            }
            if (null == m_ANObj)
            {
                Debug.Log("m_ANObj is null");
                return false;
            }

            return true;
        }
    }
}
