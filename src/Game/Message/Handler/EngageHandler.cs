/*
 * Forwards seven-day login, growth reward, first-charge, new-gift and outside-link messages to the
 * UI as NotificationType events. Most handlers only notify. GC_RECEIVE_VIEWINFO first writes the
 * received properties into EngageModelLocator, and GC_OUTLINK_INFO first initializes
 * FiveStarManager. None read extraInfo.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Handler
{
    public class EngageHandler
    {
        /// <summary>
        /// 领取七天登录、成长奖励
        /// </summary>
        public static void GC_RECEIVE_STATE(int showType, List<GameObjectParamData> itemInfos, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_STATE, showType, itemInfos);
        }

        /// <summary>
        /// 返回七天登录、成长状态
        /// </summary>
        public static void GC_RECEIVE_VIEWINFO(int showType, List<KeyValuePairIntData> properties, String extraInfo)
        {
            // The model is updated before the notification, so listeners reading
            // EngageModelLocator already see the new properties.
            EngageModelLocator.Instance.UpdateProperties(properties);
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_VIEWINFO, showType, properties);
        }
        /// <summary>
        /// 领取奖励成功
        /// </summary>
        public static void GC_RECEIVE_REWARD_SUCCEED(int showType, int templateId, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_REWARD_SUCCEED, showType, templateId);
        }

        /// <summary>
        /// 领取奖励选择成功
        /// </summary>
        public static void GC_RECEIVE_REWARD_CHOOSE_SUCCEED(int showType, int templateId, Byte rewardTmpleIndex, String extraInfo)
        {
            // rewardTmpleIndex stays a Byte in the payload, so listeners unpacking it must cast to
            // that type.
            NotificationManager.Instance.Notify(NotificationType.GC_RECEIVE_REWARD_CHOOSE_SUCCEED, showType, templateId, rewardTmpleIndex);
        }

        public static void GC_FIRST_CHARGE_PANEL(int state, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_FIRST_CHARGE_PANEL, state);
        }

        public static void GC_NEWGIFT_INFO(byte state, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_NEWGIFT_INFO, state);
        }

        internal static void GC_OUTLINK_INFO(string address, int rewardId, string extraInfo)
        {
            // FiveStarManager is initialized before the notification is sent. Address and rewardId
            // are only forwarded, not stored.
            FiveStarManager.Singleton.Init();
            NotificationManager.Instance.Notify(NotificationType.GC_OUTLINK_INFO, address,rewardId);
        }
    }
}
