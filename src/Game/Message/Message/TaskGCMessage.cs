/*
 * Decodes the task-list reply. It reads two shorts, a counted list of task records, a long, an
 * int, a counted list of ints and a closing string, and then passes everything to
 * TaskHandler.GC_TASK_INFO_LIST.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	// 任务系统服务器->客户端消息
	public class TaskGCMessage : GameMessage
	{

		public TaskGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_TASK_INFO_LIST, GC_TASK_INFO_LIST); // 返回任务列表
		}
		
		
		// 返回任务列表
		public void GC_TASK_INFO_LIST(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			short param1;
			short param2;
			List<TaskInfoData> param3 = new List<TaskInfoData>();
			long param4;
			int param5;
			List<int> param6 = new List<int>();
			string param7;
			
			param1 = data.Body.ReadShort();
			param2 = data.Body.ReadShort();
			// This count sizes the task records. Each record is read as an int, a short, two ints
			// and a string.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param3.Add(new TaskInfoData());
				param3[iter1].templateId = data.Body.ReadInt();
				param3[iter1].taskType = data.Body.ReadShort();
				param3[iter1].doneCount = data.Body.ReadInt();
				param3[iter1].phase = data.Body.ReadInt();
				param3[iter1].extraInfo = data.Body.ReadUTF();
			}
			param4 = data.Body.ReadLong();
			param5 = data.Body.ReadInt();
			// iter2 is reused for the second count, which sizes the list of ints in param6. A
			// count of zero goes straight on to the closing string.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				param6.Add(data.Body.ReadInt());
			}
			param7 = data.Body.ReadUTF();
			
			TaskHandler.GC_TASK_INFO_LIST(param1, param2, param3, param4, param5, param6, param7);
		}
		

	}
}
