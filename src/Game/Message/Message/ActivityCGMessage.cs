/*
 * Builds client-to-server activity requests. Each method calls ResetBuffer on the shared static
 * MsgBuffer, writes its fields into Body in a fixed order, and sends the buffer under its
 * MessageType. The write order is the layout the receiver parses, so it must stay in step with the
 * message type. Because every method shares one buffer, a request must be fully sent before
 * another one starts.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class ActivityCGMessage : GameMessage
	{
		/// <summary>
		/// Sends no body fields; the message type alone is the request.
		/// </summary>
		public static void CG_ALLACTIVITY_GROUPS()
		{
			// Clears what an earlier request wrote, so its fields are not sent again.
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_ALLACTIVITY_GROUPS, GameMessage.MsgBuffer);
		}

		public static void CG_ACTIVITY_GROUPS(int activityId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityId);
			GameMessage.SendPackage(MessageType.CG_ACTIVITY_GROUPS, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// The body is written as int activityId, int destId, then short index.
		/// </summary>
		public static void CG_ACTIVITYL_RECEIVE(int activityId, int destId, short index)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityId);
			GameMessage.MsgBuffer.Body.WriteInt(destId);
			GameMessage.MsgBuffer.Body.WriteShort(index);
			GameMessage.SendPackage(MessageType.CG_ACTIVITYL_RECEIVE, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// Same body layout as CG_ACTIVITYL_RECEIVE; only the message type differs.
		/// </summary>
		public static void CG_ACTIVITYL_EXCHANGE(int activityId, int destId, short index)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityId);
			GameMessage.MsgBuffer.Body.WriteInt(destId);
			GameMessage.MsgBuffer.Body.WriteShort(index);
			GameMessage.SendPackage(MessageType.CG_ACTIVITYL_EXCHANGE, GameMessage.MsgBuffer);
		}

		public static void CG_BUY_FUND()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_BUY_FUND, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// Two ints in order: activityId, then destId.
		/// </summary>
		public static void CG_CLIENT_EVENT(int activityId, int destId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityId);
			GameMessage.MsgBuffer.Body.WriteInt(destId);
			GameMessage.SendPackage(MessageType.CG_CLIENT_EVENT, GameMessage.MsgBuffer);
		}

		public static void CG_SPECIAL_ACTIVITYINFO(int activityId)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityId);
			GameMessage.SendPackage(MessageType.CG_SPECIAL_ACTIVITYINFO, GameMessage.MsgBuffer);
		}

		public static void CG_BUY_LUCKY_MONEY()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_BUY_LUCKY_MONEY, GameMessage.MsgBuffer);
		}

		public static void CG_CONSUME_ACTIVITY()
		{
			GameMessage.ResetBuffer();
			GameMessage.SendPackage(MessageType.CG_CONSUME_ACTIVITY, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// activityType is written before rankType, and the receiver reads them in that order.
		/// </summary>
		public static void CG_CONSUME_ACTIVITY_RANK(int activityType, int rankType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityType);
			GameMessage.MsgBuffer.Body.WriteInt(rankType);
			GameMessage.SendPackage(MessageType.CG_CONSUME_ACTIVITY_RANK, GameMessage.MsgBuffer);
		}

		/// <summary>
		/// A single int with the activity type.
		/// </summary>
		public static void CG_CONSUME_ACTIVITY_REWARD_RANK(int activityType)
		{
			GameMessage.ResetBuffer();
			GameMessage.MsgBuffer.Body.WriteInt(activityType);
			GameMessage.SendPackage(MessageType.CG_CONSUME_ACTIVITY_REWARD_RANK, GameMessage.MsgBuffer);
		}
	}
}
