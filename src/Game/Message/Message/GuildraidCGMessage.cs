/*
 * Builds and sends client-to-server guild raid requests. Each static method resets the shared
 * static GameMessage.MsgBuffer, writes its int arguments into Body in parameter order and sends it
 * under its own MessageType. Three requests carry no arguments.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class GuildraidCGMessage : GameMessage
	{
		public static void CG_GUILD_RAID()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_RAID, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_RAID_RESET(int resetType)
		{
			GameMessage.ResetBuffer();
			// resetType is sent as a raw int; GC_GUILD_RAID_RESET_SUCC also reads an int
			// resetType.
			GameMessage.MsgBuffer.Body.WriteInt(resetType);
			GameMessage.SendPackage(MessageType.CG_GUILD_RAID_RESET, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_RECIEVE_FIRST_REWARD(int raidId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(raidId);
			GameMessage.SendPackage(MessageType.CG_GUILD_RECIEVE_FIRST_REWARD, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_INSPIRE(int inspireId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(inspireId);
			GameMessage.SendPackage(MessageType.CG_GUILD_INSPIRE, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BUY_TIMES()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BUY_TIMES, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BUY_RANDOM_EVENT(int eventId, int buyType)
		{
			GameMessage.ResetBuffer();
			// The two ints go out in this order, so the reader must take eventId first and buyType
			// second.
			GameMessage.MsgBuffer.Body.WriteInt(eventId);
			GameMessage.MsgBuffer.Body.WriteInt(buyType);
			GameMessage.SendPackage(MessageType.CG_GUILD_BUY_RANDOM_EVENT, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_RECIEVE_BOX(int stageId, int index)
		{
			GameMessage.ResetBuffer();
			// stageId precedes index; both are plain ints with no count or terminator.
			GameMessage.MsgBuffer.Body.WriteInt(stageId);
			GameMessage.MsgBuffer.Body.WriteInt(index);
			GameMessage.SendPackage(MessageType.CG_GUILD_RECIEVE_BOX, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BATTLE(int stageId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(stageId);
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_RAID_REFRESH_PROPS()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_RAID_REFRESH_PROPS, GameMessage.MsgBuffer);
		}
	}
}
