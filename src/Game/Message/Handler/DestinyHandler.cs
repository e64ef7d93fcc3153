/*
 * Applies destiny server messages on the client and forwards each one as a NotificationType event.
 * Most handlers only notify. GC_DESTINY also records the current id on RemindFlagManager.
 * GC_DESTINY_CHANGE_TEMPLATE rewrites the template of the player's own hero in PlayerModelLocator
 * before notifying.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;
using System;

namespace Assets.Scripts.Game.Message.Handler
{
    class DestinyHandler : Property
    {
        public static void GC_DESTINY(int currId, String extraInfo)
        {
            RemindFlagManager.Singleton.DestinyCurrentId = currId;
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(NotificationType.GC_DESTINY, currId);
        }
        public static void GC_DESTINY_OPEN_SUCC(int id, String extraInfo)
        {
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(NotificationType.GC_DESTINY_OPEN_SUCC, id);
        }
        public static void GC_DESTINY_CHANGE_TEMPLATE(int templateId, String extraInfo)
        {
            // Walks the hero list until IsPlayerHero matches and changes only that first match. It
            // then re-sets the bound heros list so bindings see the change. If no hero matches,
            // only the notification is sent.
            foreach (var heroData in PlayerModelLocator.Singleton.heros)
            {
                if (HeroManager.Singleton.IsPlayerHero(heroData))
                {
                    heroData.templateId = templateId;
                    PlayerModelLocator.Singleton.SetBindListValue<Data.HeroData>("heros", PlayerModelLocator.Singleton.heros);
                    break;
                }
            }
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(NotificationType.GC_DESTINY_CHANGE_TEMPLATE, templateId);
        }
        public static void GC_DESTINY_CHOOSE_REWARD(int templateId, String extraInfo)
        {
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(NotificationType.GC_DESTINY_CHOOSE_REWARD, templateId);
        }
        public static void GC_DESTINY_RECIEVE_SUCC(String extraInfo)
        {
            // Unlike the other handlers here, this one passes extraInfo itself as the payload.
            Assets.Scripts.Core.Manager.NotificationManager.Instance.Notify(NotificationType.GC_DESTINY_RECIEVE_SUCC, extraInfo);
        }
    }
}
