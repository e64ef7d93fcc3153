/*
 * Builds and sends the client's guild requests to the server. Every method follows the same steps:
 * it calls ResetBuffer, writes its arguments into the shared static MsgBuffer body in a fixed
 * order, then passes that buffer to SendPackage with the MessageType of the same name. Because all
 * methods share that one static buffer, a second request must not start until the first has
 * reached SendPackage; otherwise the second request's ResetBuffer and writes would mix into the
 * first request's packet. No method returns a value or reads a reply.
 */
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Each method here produces exactly one outgoing packet. The order of its Write calls is the
	/// body layout, so reordering two writes changes what the receiver parses even when the values
	/// are the same.
	/// </summary>
	public class GuildCGMessage : GameMessage
	{
		public static void CG_OPEN_GUILD_PANEL()
		{
			// Requests that carry no arguments send nothing but their message type. They go out
			// with the buffer exactly as ResetBuffer leaves it. The same applies to the quit,
			// reject-all, granary, collection, harvest and skill-info requests further down.
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_OPEN_GUILD_PANEL, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_INFORMATION()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_INFORMATION, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_MEMBER_LIST()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_MEMBER_LIST, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_APPLICANT_LIST()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_APPLICANT_LIST, GameMessage.MsgBuffer);
		}
		public static void CG_CONTRIB_GOLD(int contribType)
		{
			GameMessage.ResetBuffer();
			// The body is a single int. Its meaning depends on whoever reads CG_CONTRIB_GOLD; it
			// is not checked here.
			GameMessage.MsgBuffer.Body.WriteInt(contribType);
			GameMessage.SendPackage(MessageType.CG_CONTRIB_GOLD, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_JOIN(long guildId)
		{
			GameMessage.ResetBuffer();
			// Joining and cancelling a join both send a single long guild id, so the two bodies
			// differ only in their message type.
			GameMessage.MsgBuffer.Body.WriteLong(guildId);
			GameMessage.SendPackage(MessageType.CG_GUILD_JOIN, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_CANCEL_JOIN(long guildId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteLong(guildId);
			GameMessage.SendPackage(MessageType.CG_GUILD_CANCEL_JOIN, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_CREATE(string newGuildName, byte createType)
		{
			GameMessage.ResetBuffer();
			// The name is written first and the create type byte second. Swapping them would shift
			// every later byte of the body.
			GameMessage.MsgBuffer.Body.WriteUTF(newGuildName);
			GameMessage.MsgBuffer.Body.WriteByte(createType);
			GameMessage.SendPackage(MessageType.CG_GUILD_CREATE, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_QUIT()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_QUIT, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_APPLY_JOIN(long targetRoleId)
		{
			GameMessage.ResetBuffer();
			// This request targets a role id rather than a guild id, unlike CG_GUILD_JOIN just
			// above. The reject and kick requests below use the same single-long body.
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.SendPackage(MessageType.CG_GUILD_APPLY_JOIN, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_ALL_REJECT()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_ALL_REJECT, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_REJECT_JOIN(long targetRoleId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.SendPackage(MessageType.CG_GUILD_REJECT_JOIN, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_RANK_LEVELUP(long targetRoleId, int guildRank)
		{
			GameMessage.ResetBuffer();
			// The role id comes first, then the rank as an int. For example, role 1001 with rank 3
			// gives a body of long 1001 followed by int 3.
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.MsgBuffer.Body.WriteInt(guildRank);
			GameMessage.SendPackage(MessageType.CG_GUILD_RANK_LEVELUP, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_TRANSFER_LEADER(string messageInfo, long targetRoleId)
		{
			GameMessage.ResetBuffer();
			// Here the string is written before the role id. That is the opposite order from the
			// other role-targeted requests, which start with the long.
			GameMessage.MsgBuffer.Body.WriteUTF(messageInfo);
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.SendPackage(MessageType.CG_GUILD_TRANSFER_LEADER, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_MEMBER_KICK(long targetRoleId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.SendPackage(MessageType.CG_GUILD_MEMBER_KICK, GameMessage.MsgBuffer);
		}
		public static void CG_MODIFY_GUILD_MESSAGE(byte modifyType, string messageInfo)
		{
			GameMessage.ResetBuffer();
			// The type byte comes before the text. CG_GUILD_CREATE uses the reverse order, string
			// first and then byte.
			GameMessage.MsgBuffer.Body.WriteByte(modifyType);
			GameMessage.MsgBuffer.Body.WriteUTF(messageInfo);
			GameMessage.SendPackage(MessageType.CG_MODIFY_GUILD_MESSAGE, GameMessage.MsgBuffer);
		}
		public static void CG_MODIFY_GUILD_NAME(string newName)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteUTF(newName);
			GameMessage.SendPackage(MessageType.CG_MODIFY_GUILD_NAME, GameMessage.MsgBuffer);
		}
		public static void CG_MODIFY_GUILD_PASS(string oldPassword, string messageInfo)
		{
			GameMessage.ResetBuffer();
			// Two UTF strings are written back to back: the old password first, then messageInfo.
			GameMessage.MsgBuffer.Body.WriteUTF(oldPassword);
			GameMessage.MsgBuffer.Body.WriteUTF(messageInfo);
			GameMessage.SendPackage(MessageType.CG_MODIFY_GUILD_PASS, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_LEVELUP_BUILDING(int buildingType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(buildingType);
			GameMessage.SendPackage(MessageType.CG_GUILD_LEVELUP_BUILDING, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_BUILDING(int buildingType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(buildingType);
			GameMessage.SendPackage(MessageType.CG_GUILD_BUILDING, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_GUANGONG_WORSHIP(int costType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(costType);
			GameMessage.SendPackage(MessageType.CG_GUILD_GUANGONG_WORSHIP, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_QUEST_OPERATE(int id, int operateType)
		{
			GameMessage.ResetBuffer();
			// The body holds two ints, quest id first and then the operation type.
			GameMessage.MsgBuffer.Body.WriteInt(id);
			GameMessage.MsgBuffer.Body.WriteInt(operateType);
			GameMessage.SendPackage(MessageType.CG_GUILD_QUEST_OPERATE, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_FINISH_QUEST(int id, List<int> parameters)
		{
			GameMessage.ResetBuffer();
			// index is reset again before the loop, so this first assignment has no effect on the
			// packet.
			int index = 0;
			GameMessage.MsgBuffer.Body.WriteInt(id);
			// The count acts as a length prefix and is followed by that many ints. For example, id
			// 5 with parameters [3, 7] produces int 5, short 2, int 3, int 7. An empty list writes
			// a count of 0 and no ints. A null list throws at parameters.Count after the id is
			// already in the buffer, so SendPackage is never reached.
			GameMessage.MsgBuffer.Body.WriteShort(parameters.Count);
			index = 0;
			// The values are written in list order, and each one as a full int no matter what
			// range it has.
			while (index < parameters.Count)
			{
				GameMessage.MsgBuffer.Body.WriteInt(parameters[index]);
				index++;
			}
			// The packet is only sent once every parameter has been written. This keeps the count
			// and the number of ints that follow in agreement.
			GameMessage.SendPackage(MessageType.CG_GUILD_FINISH_QUEST, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_DISSOLVE(string pass)
		{
			GameMessage.ResetBuffer();
			// The body holds only the password string, in the same form as CG_GUILD_PASSWORD_CHECK
			// below. Only the message type tells the two requests apart.
			GameMessage.MsgBuffer.Body.WriteUTF(pass);
			GameMessage.SendPackage(MessageType.CG_GUILD_DISSOLVE, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_DYNAMIC(byte dynamicType)
		{
			GameMessage.ResetBuffer();
			// The body holds a single byte, the only single-byte body in this class.
			GameMessage.MsgBuffer.Body.WriteByte(dynamicType);
			GameMessage.SendPackage(MessageType.CG_GUILD_DYNAMIC, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SET_FLAG(int flagId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(flagId);
			GameMessage.SendPackage(MessageType.CG_GUILD_SET_FLAG, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_PASSWORD_CHECK(string password)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteUTF(password);
			GameMessage.SendPackage(MessageType.CG_GUILD_PASSWORD_CHECK, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_GRANARYINFO()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_GRANARYINFO, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_COLLECTION(int id)
		{
			GameMessage.ResetBuffer();
			// Collection and grain-field info both send one int id. Collect-all and buy send no
			// arguments at all.
			GameMessage.MsgBuffer.Body.WriteInt(id);
			GameMessage.SendPackage(MessageType.CG_GUILD_COLLECTION, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_GRAINFIELD_COLLECTION_INFO(int id)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(id);
			GameMessage.SendPackage(MessageType.CG_GUILD_GRAINFIELD_COLLECTION_INFO, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_COLLECTION_ALL()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_COLLECTION_ALL, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_COLLECTION_BUY()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_COLLECTION_BUY, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_GIVE_PROVISIONS()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_GIVE_PROVISIONS, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_BIG_HARVEST()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BIG_HARVEST, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SMALL_HARVEST()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_SMALL_HARVEST, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_GIVE_PROVISIONS_INFO()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_GIVE_PROVISIONS_INFO, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_BIG_HARVEST_LEFTTIMES()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BIG_HARVEST_LEFTTIMES, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SMALL_HARVEST_LEFTTIMES()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_SMALL_HARVEST_LEFTTIMES, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SKILL_INFOS()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_SKILL_INFOS, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SKILL_LEVEL_UP(int skillId, int levelUpTimes)
		{
			GameMessage.ResetBuffer();
			// Level-up and research share the same layout: the skill id first, then a repeat
			// count, both as ints.
			GameMessage.MsgBuffer.Body.WriteInt(skillId);
			GameMessage.MsgBuffer.Body.WriteInt(levelUpTimes);
			GameMessage.SendPackage(MessageType.CG_GUILD_SKILL_LEVEL_UP, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SKILL_RESEARCH(int skillId, int researchTimes)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(skillId);
			GameMessage.MsgBuffer.Body.WriteInt(researchTimes);
			GameMessage.SendPackage(MessageType.CG_GUILD_SKILL_RESEARCH, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_SKILL_RESET()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_SKILL_RESET, GameMessage.MsgBuffer);
		}
		public static void CG_GUILD_IMPEACH_LEADER(long targetRoleId)
		{
			GameMessage.ResetBuffer();
			// The body is a single long role id, in the same layout as the kick and reject
			// requests.
			GameMessage.MsgBuffer.Body.WriteLong(targetRoleId);
			GameMessage.SendPackage(MessageType.CG_GUILD_IMPEACH_LEADER, GameMessage.MsgBuffer);
		}
	}
}
