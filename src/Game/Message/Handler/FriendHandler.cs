/*
 * Passes friend-system server replies to FriendManager, which applies each result. The list,
 * invite, delete, black-list and energy replies go only to FriendManager; nothing is broadcast
 * from here for them. The formation view and the friend-request alert are broadcast through
 * NotificationManager instead. extraInfo is never read.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

using System;
using System.Collections.Generic;


namespace Assets.Scripts.Game.Message.Handler
{
    class FriendHandler : Property
    {
        /// <summary>
        /// 返回好友列表
        /// </summary>
        public static void GC_FRIEND_LIST_RESULT(Byte reqType, List<FriendInfoData> friendList, List<FriendInfoData> blackList, int todayGetCount, int maxFriendCount, String extraInfo)
        {
            // reqType, both lists and both counts are handed over unchanged, and
            // FriendManager.UpdateList decides how they are applied.
            FriendManager.Singleton.UpdateList(reqType, friendList, blackList, todayGetCount,maxFriendCount);
        }

        /// <summary>
        /// 添加好友结果
        /// </summary>
        public static void GC_INVITE_FRIEND_RESULT(long roleUuid, String name, String extraInfo)
        {
            FriendManager.Singleton.InviteResult(roleUuid, name);
        }

        /// <summary>
        /// 删除好友
        /// </summary>
        public static void GC_DELETE_FRIEND_INFO(long roleUuid, String extraInfo)
        {
            FriendManager.Singleton.DeleteResult(roleUuid);
        }

        /// <summary>
        /// 添加或取消黑名单
        /// </summary>
        public static void GC_ADD_BLACK_LIST_RESULT(long roleUuid, Byte operType, String extraInfo)
        {
            // operType is passed on as the raw byte, and FriendManager interprets it.
            FriendManager.Singleton.AddBlackResult(roleUuid, operType);
        }

        /// <summary>
        /// 发送友情点给好友
        /// </summary>
        public static void GC_GIVE_ENERGY_RESULT(long roleUuid, String extraInfo)
        {
            FriendManager.Singleton.GiveEnergyResult(roleUuid);
        }

        /// <summary>
        /// 收取友情点
        /// </summary>
        public static void GC_GET_ENERGY_RESULT(List<long> roleUuid, int todayGetCount, String extraInfo)
        {
            // roleUuid is a list, so a single reply can cover several friends along with the new
            // daily collect count.
            FriendManager.Singleton.GetEnergyResult(roleUuid, todayGetCount);
        }

        /// <summary>
        /// 返回对方阵法信息
        /// </summary>
        public static void GC_OTHER_CHARACTER_INFO(long charId, String charName, List<TeamHeroInfoData> heros, String extraInfo)
        {
            // FriendManager registers its formation-view handler before the notification is
            // posted, so the registration is done before listeners receive the data.
            FriendManager.Singleton.RegisterViewFriendFormationHandler();
            NotificationManager.Instance.Notify(NotificationType.GC_OTHER_CHARACTER_INFO, charId, charName, heros);
        }

        /// <summary>
        /// 有其他用户申请加好友
        /// </summary>
        public static void GC_FRIEND_ALERT(String extraInfo)
        {
            // The alert carries no data; listeners only learn that a request is waiting.
            NotificationManager.Instance.Notify(NotificationType.GC_FRIEND_ALERT);
        }
    }
}
