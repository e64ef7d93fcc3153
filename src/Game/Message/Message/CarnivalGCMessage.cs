/*
 * Decodes three incoming carnival messages from a MsgBuffer body and hands the decoded values to
 * the static methods of CarnivalHandler. RegisterActions binds each numeric message id to one read
 * method. Each read method consumes the body strictly in sequence with no field tags, so the order
 * and types of its reads must match the layout the sender writes. Lists are prefixed with a short
 * count, and every record and every message ends with an extraInfo string.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message
{
	public class CarnivalGCMessage : GameMessage
	{
		public CarnivalGCMessage ()
		{
		}

		/// <summary>
		/// Each id is paired with the method that knows that body's layout, so changing a read
		/// method's field order means the sender's layout for that id must change too.
		/// </summary>
		public override void RegisterActions ()
		{
			Register (15182, GC_CARNIVAL_GROUP);
			Register (15184, GC_SUB_GROUP_CARNIVALS);
			Register (15183, GC_CARNIVAL_UPDATE);
		}
		
		public void GC_CARNIVAL_GROUP (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			 List<CarnivalBigGroupInfoData> bigGroupInfo = new  List<CarnivalBigGroupInfoData>();
			// The group count is read as a short; zero or a negative value leaves the list empty
			// and goes straight to the trailing extraInfo.
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				bigGroupInfo.Add(new CarnivalBigGroupInfoData());
				int j = 0;
				bigGroupInfo[i].id = data.Body.ReadInt();
				bigGroupInfo[i].name = data.Body.ReadUTF();
				bigGroupInfo[i].startTime = data.Body.ReadLong();
				bigGroupInfo[i].endTime = data.Body.ReadLong();
				bigGroupInfo[i].rewardEndTime = data.Body.ReadLong();
				 // Each group carries its own nested sub-group list, read after the group's three
				 // time fields and before the group's own extraInfo.
				 List<CarnivalSubGroupInfoData> subGroupInfo = new  List<CarnivalSubGroupInfoData>();
				int nCnt1 = data.Body.ReadShort();
				for (j=0; j<nCnt1; j++) 
				{
					subGroupInfo.Add(new CarnivalSubGroupInfoData());
					subGroupInfo[j].id = data.Body.ReadInt();
					subGroupInfo[j].name = data.Body.ReadUTF();
					subGroupInfo[j].clickable = data.Body.ReadBoolean();
					subGroupInfo[j].receiveCount = data.Body.ReadInt();
					subGroupInfo[j].extraInfo = data.Body.ReadUTF();
				}
				bigGroupInfo[i].subGroupInfo = subGroupInfo;
				bigGroupInfo[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CarnivalHandler.GC_CARNIVAL_GROUP(bigGroupInfo ,extraInfo); 
		}
		public void GC_SUB_GROUP_CARNIVALS (MsgBuffer data)
		{
			int i = 0;
			int nCnt = 0;
			// The sub-group id comes before the list count here, unlike the group message, which
			// starts with its count.
			int subGroupId = data.Body.ReadInt();
			 List<CarnivalInfo> carnivalInfo = new  List<CarnivalInfo>();
			nCnt = data.Body.ReadShort();
			for (i=0; i<nCnt; i++) 
			{
				carnivalInfo.Add(new CarnivalInfo());
				int j = 0;
				carnivalInfo[i].carnivalId = data.Body.ReadInt();
				carnivalInfo[i].subType = data.Body.ReadByte();
				carnivalInfo[i].carnivalStatus = data.Body.ReadShort();
				carnivalInfo[i].carnivalRewardId = data.Body.ReadInt();
				 List<CarnivalDestInfo> destInfos = new  List<CarnivalDestInfo>();
				int nCnt1 = data.Body.ReadShort();
				for (j=0; j<nCnt1; j++) 
				{
					destInfos.Add(new CarnivalDestInfo());
					destInfos[j].destType = data.Body.ReadShort();
					destInfos[j].destDesc = data.Body.ReadUTF();
					destInfos[j].destReqNum = data.Body.ReadLong();
					destInfos[j].destGotNum = data.Body.ReadLong();
					destInfos[j].intParam = data.Body.ReadInt();
					destInfos[j].extraInfo = data.Body.ReadUTF();
				}
				carnivalInfo[i].destInfos = destInfos;
				carnivalInfo[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF(); 
			CarnivalHandler.GC_SUB_GROUP_CARNIVALS(subGroupId ,carnivalInfo ,extraInfo); 
		}
		public void GC_CARNIVAL_UPDATE (MsgBuffer data)
		{
			// The update is a flat record with no lists: two ints, a short status, then extraInfo.
			int carnivalId = data.Body.ReadInt();
			int destFinishNum = data.Body.ReadInt();
			short carnivalStatus = data.Body.ReadShort();
			string extraInfo = data.Body.ReadUTF(); 
			CarnivalHandler.GC_CARNIVAL_UPDATE(carnivalId ,destFinishNum ,carnivalStatus ,extraInfo); 
		}
	}
}
