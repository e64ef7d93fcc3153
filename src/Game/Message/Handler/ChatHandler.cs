/*
 * Routes chat server messages into ChatManager and NotificationManager. Live messages and voice
 * data are handed to ChatManager, and voice results also raise an event. Role and player lookups
 * are forwarded as events only. A batch of chat history is replayed entry by entry through the
 * live message handler, so history and live chat take the same path.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Handler
{
	public class ChatHandler
	{
		public static void GC_CHAT_MSG(string content, string fromRoleName, long fromRoleUUID, int fromRoleIcon, int fromRoleVIP, int scope, string toRoleName, long toRoleUUID, long voiceUUID, int voiceSeconds, long time, int leaderTempateId, string extraInfo)
		{
			ChatManager.Singleton.AddChatMessage(content, fromRoleName, fromRoleUUID, fromRoleIcon, fromRoleVIP, scope, toRoleName, toRoleUUID, voiceUUID, voiceSeconds, time, leaderTempateId);
		}
		
		public static void GC_VOICE_RESULT(List<byte> voiceContent, long voiceUUID, string extraInfo)
		{
			// The voice content is handed to ChatManager before the event is raised with the same
			// uuid and content.
			ChatManager.Singleton.AddVoiceMessage(voiceUUID, voiceContent);
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_VOICE_RESULT, new object[]
			{
				voiceUUID,
				voiceContent
			});
		}
		
		public static void GC_ROLE_INFO_RESULT(long roleUUID, int roleIcon, int roleVIP, int roleLevel, string roleName, string guildName, long guildUUID, int power, int leaderTempateId, string extraInfo)
		{
			// Role details are not stored; they exist only in the event arguments.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ROLE_INFO_RESULT, new object[]
			{
				roleUUID,
				roleIcon,
				roleVIP,
				roleLevel,
				roleName,
				guildName,
				guildUUID,
				power,
				leaderTempateId
			});
		}
		
		public static void GC_CHAT_PLAYER_INFO_RESULT(long findRoleUuid, string findRoleName, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_CHAT_PLAYER_INFO_RESULT, new object[]
			{
				findRoleUuid,
				findRoleName
			});
		}
		
		public static void GC_CHAT_DETAIL_INFOS(List<ChatInfoData> chatInfos, string extraInfo)
		{
			// Entries are added in list order, each exactly as a single live message would be; an
			// empty list adds nothing.
			using (List<ChatInfoData>.Enumerator enumerator = chatInfos.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ChatInfoData chatInfo = enumerator.Current;
					ChatHandler.GC_CHAT_MSG(chatInfo.content, chatInfo.fromRoleName, chatInfo.fromRoleUUID, chatInfo.fromRoleIcon, chatInfo.fromRoleVIP, chatInfo.scope, chatInfo.toRoleName, chatInfo.toRoleUUID, chatInfo.voiceUUID, chatInfo.voiceSeconds, chatInfo.time, chatInfo.leaderTempateId, chatInfo.extraInfo);
				}
			}
		}
	}
}
