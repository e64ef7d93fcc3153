/*
 * Builds and sends client-to-server guild battle requests. Each static method resets the shared
 * static GameMessage.MsgBuffer, writes any arguments into its Body and passes the buffer to
 * SendPackage under its own MessageType. Only the rank request carries a body.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class GuildbattleCGMessage : GameMessage
	{
		public static void CG_GUILD_BATTLE_STATE()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE_STATE, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BATTLE_INFO()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE_INFO, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BATTLE_BUY_ATTACKTIMES()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE_BUY_ATTACKTIMES, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BATTLE_RANK(int rankType)
		{
			GameMessage.ResetBuffer();
			// rankType is the whole payload; GC_GUILD_BATTLE_RANK also begins its body with an int
			// rankType.
			GameMessage.MsgBuffer.Body.WriteInt(rankType);
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE_RANK, GameMessage.MsgBuffer);
		}

		public static void CG_GUILD_BATTLE_STAR_BONUS()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_GUILD_BATTLE_STAR_BONUS, GameMessage.MsgBuffer);
		}
	}
}
