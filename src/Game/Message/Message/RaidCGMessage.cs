/*
 * Builds and sends client-to-server raid, activity, ranking and unique-mode requests. Each static
 * method calls ResetBuffer, writes its int arguments into MsgBuffer.Body in parameter order, and
 * hands the buffer to SendPackage with its own MessageType. All requests share the one MsgBuffer,
 * so each starts with the reset before any write. Parameterless methods write nothing between the
 * reset and the send.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class RaidCGMessage : GameMessage
	{
		public RaidCGMessage()
		{
		}
		
		public static void CG_RAID()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_RAID, MsgBuffer);
		}
		/// <summary>
		/// raidId is written before difficulty. RaidGCMessage's GC_RAID_RECEIVE_REWARDS_SUCC
		/// decodes the same pair in the same order.
		/// </summary>
		public static void CG_RAID_RECEIVE_REWARDS(int raidId, int difficulty)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(raidId);
			MsgBuffer.Body.WriteInt(difficulty);
			SendPackage(MessageType.CG_RAID_RECEIVE_REWARDS, MsgBuffer);
		}
		/// <summary>
		/// stageId goes before difficulty, so swapping the arguments changes the body layout
		/// without any compile error, since both are int.
		/// </summary>
		public static void CG_RAID_CLEAR(int stageId, int difficulty)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(stageId);
			MsgBuffer.Body.WriteInt(difficulty);
			SendPackage(MessageType.CG_RAID_CLEAR, MsgBuffer);
		}
		public static void CG_RAID_BUY_REST_TIMES(int buyTimes)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(buyTimes);
			SendPackage(MessageType.CG_RAID_BUY_REST_TIMES, MsgBuffer);
		}
		public static void CG_RAID_RESET_NORMAL_TIMES(int stageId)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(stageId);
			SendPackage(MessageType.CG_RAID_RESET_NORMAL_TIMES, MsgBuffer);
		}
		public static void CG_RAID_ACTIVITY()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_RAID_ACTIVITY, MsgBuffer);
		}
		public static void CG_RAID_ACTIVITY_BUY_TIMES()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_RAID_ACTIVITY_BUY_TIMES, MsgBuffer);
		}
		public static void CG_RAID_RECEIVE_STAGE_REWARDS(int stageId)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(stageId);
			SendPackage(MessageType.CG_RAID_RECEIVE_STAGE_REWARDS, MsgBuffer);
		}
		public static void CG_RAID_RANK(int raidType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(raidType);
			SendPackage(MessageType.CG_RAID_RANK, MsgBuffer);
		}
		public static void CG_REQ_UNIQUE_INFO()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_REQ_UNIQUE_INFO, MsgBuffer);
		}
		public static void CG_UNIQUE_RESET()
		{
			ResetBuffer();
			SendPackage(MessageType.CG_UNIQUE_RESET, MsgBuffer);
		}
		/// <summary>
		/// index is written as a raw int, with no range check in this method.
		/// </summary>
		public static void CG_UNIQUE_CHOOSE_BUFF(int index)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(index);
			SendPackage(MessageType.CG_UNIQUE_CHOOSE_BUFF, MsgBuffer);
		}
		/// <summary>
		/// startStageId is the only field in the body.
		/// </summary>
		public static void CG_UNIQUE_SWEEP(int startStageId)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(startStageId);
			SendPackage(MessageType.CG_UNIQUE_SWEEP, MsgBuffer);
		}
	}
}
