/*
 * Keeps MailModelLocator in step with server mail messages and then notifies listeners through
 * NotificationManager.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;


namespace Assets.Scripts.Game.Message.Handler
{
    public class MailHandler
    {
        public static void GC_DEL_MAIL_SUCCESS(List<String> uuidlist, String extraInfo)
        {
            // The uuids are deleted from the model before listeners are told, and the same uuid
            // list is placed in the payload.
            MailModelLocator.Instance.DelSomeMailInfos(uuidlist);
            NotificationManager.Instance.Notify(NotificationType.GC_DEL_MAIL_SUCCESS, new Object[] { uuidlist });
        }

        public static void GC_MAIL_LIST(List<MailInfoData> mailInfos, String extraInfo)
        {
            // The received list replaces whatever MailInfos held before, rather than being merged
            // into it.
            MailModelLocator.Instance.MailInfos = mailInfos;
            NotificationManager.Instance.Notify(NotificationType.GC_MAIL_LIST, new Object[] { mailInfos });
            
        }

        public static void GC_MAIL_UPDATE(MailInfoData mail, String extraInfo)
        {
            MailModelLocator.Instance.UpdateMailInfo(mail);
            NotificationManager.Instance.Notify(NotificationType.GC_MAIL_UPDATE, new Object[] { mail });
            
        }

        public static void GC_SEND_MAIL(Byte resultCode, String resultMsg, String extraInfo)
        {
        }

        public static void GC_HAS_NEW_MAIL(String extraInfo)
        {
            // The payload is empty, so this only signals that new mail exists.
            NotificationManager.Instance.Notify(NotificationType.GC_HAS_NEW_MAIL, new Object[] { });
        }
    }
}
