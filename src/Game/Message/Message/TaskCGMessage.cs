/*
 * Sends the task requests. Each method resets the shared buffer, writes its single argument and
 * sends it under its message type.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 任务系统客户端->服务器消息
	public class TaskCGMessage : GameMessage
	{

		public TaskCGMessage()
		{
		}
		
		// 拉取任务列表
		public static void CG_REQUEST_TASK_LIST(short taskType)
		{
			ResetBuffer();
			// The task type is written as a short rather than an int, so the server reads two
			// bytes here.
			MsgBuffer.Body.WriteShort(taskType);
			SendPackage(MessageType.CG_REQUEST_TASK_LIST, MsgBuffer);
		}
		
		// 领取任务奖励
		public static void CG_TASK_PICK_REWARD(int tmplateId)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(tmplateId);
			SendPackage(MessageType.CG_TASK_PICK_REWARD, MsgBuffer);
		}
		
		// 领取日常任务荣誉奖励
		public static void CG_TASK_DAILY_PICK_REWARD(int score)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(score);
			SendPackage(MessageType.CG_TASK_DAILY_PICK_REWARD, MsgBuffer);
		}
		

	}
}
