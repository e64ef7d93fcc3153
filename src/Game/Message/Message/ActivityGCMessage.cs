/*
 * Decodes activity messages from the server. RegisterActions binds fourteen MessageType values,
 * each to the parser method of the same name. Each parser reads its fields from data.Body strictly
 * in wire order, builds plain data objects, and hands them to the matching static ActivityHandler
 * method. A list on the wire is a short count followed by that many entries. Every list entry and
 * every message ends with an extraInfo string. No state is kept between calls, and the read order
 * is the only contract with the sender.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	public class ActivityGCMessage : GameMessage
	{
		public ActivityGCMessage()
			: base()
		{
		}

		/// <summary>
		/// Each call pairs one message type with its parser purely by argument, so a new parser
		/// needs its own line here to be bound to a message type.
		/// </summary>
		public override void RegisterActions()
		{
			Register(MessageType.GC_ALLACTIVITY_GROUPS, GC_ALLACTIVITY_GROUPS);
			Register(MessageType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
			Register(MessageType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
			Register(MessageType.GC_FUND_INFO, GC_FUND_INFO);
			Register(MessageType.GC_ALLACTIVITY_LIMIT, GC_ALLACTIVITY_LIMIT);
			Register(MessageType.GC_EXPAND_INFO, GC_EXPAND_INFO);
			Register(MessageType.GC_NEW_GIFT, GC_NEW_GIFT);
			Register(MessageType.GC_LUCKY_MONEY, GC_LUCKY_MONEY);
			Register(MessageType.GC_FUNC_ACTIVITY_OPEN_STATE, GC_FUNC_ACTIVITY_OPEN_STATE);
			Register(MessageType.GC_CONSUME_ACTIVITY, GC_CONSUME_ACTIVITY);
			Register(MessageType.GC_CONSUME_ACTIVITY_UPDATE_STATE, GC_CONSUME_ACTIVITY_UPDATE_STATE);
			Register(MessageType.GC_CONSUME_ACTIVITY_RANK, GC_CONSUME_ACTIVITY_RANK);
			Register(MessageType.GC_CONSUME_ACTIVITY_REWARD_RANK, GC_CONSUME_ACTIVITY_REWARD_RANK);
			Register(MessageType.GC_CONSUME_ACTIVITY_RANK_UPDATE, GC_CONSUME_ACTIVITY_RANK_UPDATE);
		}

		public void GC_ALLACTIVITY_GROUPS(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			List<ActivityGroupInfoData> activities = new List<ActivityGroupInfoData>();
			// Each entry holds two ints, two strings, two longs, an int and a string: 28 bytes of
			// fixed-width fields plus three strings. A count of zero or below skips the loop and
			// passes an empty list, but the trailing extraInfo is still read.
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				// The entry is appended before its fields are read, so activities[loop0] always
				// refers to the entry just added, and the index matches the list size minus one at
				// every step.
				activities.Add(new ActivityGroupInfoData());
				activities[loop0].activityId = data.Body.ReadInt();
				activities[loop0].icon = data.Body.ReadInt();
				activities[loop0].title = data.Body.ReadUTF();
				activities[loop0].brief = data.Body.ReadUTF();
				activities[loop0].endTimeLong = data.Body.ReadLong();
				activities[loop0].prizeEndTimeLong = data.Body.ReadLong();
				activities[loop0].receiveCount = data.Body.ReadInt();
				activities[loop0].extraInfo = data.Body.ReadUTF();
			}
			// The message-level extraInfo follows the last entry, so it can only be read once the
			// whole list has been consumed.
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_ALLACTIVITY_GROUPS(activities, extraInfo);
		}
		public void GC_ACTIVITY_GROUPS(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			// activityId comes before the list count; swapping these reads would misalign every
			// later field.
			int activityId = data.Body.ReadInt();
			List<ActivityDestMsgData> carnivalDests = new List<ActivityDestMsgData>();
			// This is a two-level list. Each dest carries its own short-counted destInfos list,
			// read in full before that dest's extraInfo. For example, counts 2, then 3 and 1, read
			// dest one, its 3 infos and its extraInfo, then dest two, its 1 info and its
			// extraInfo, and finally the message extraInfo.
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				carnivalDests.Add(new ActivityDestMsgData());
				int loop1 = 0;
				carnivalDests[loop0].destId = data.Body.ReadInt();
				carnivalDests[loop0].activityId = data.Body.ReadInt();
				carnivalDests[loop0].status = data.Body.ReadShort();
				carnivalDests[loop0].rewardId = data.Body.ReadInt();
				// A fresh destInfos list and loop1 starting at zero for each dest keep the infos
				// of different dests apart.
				List<CarnivalDestInfo> destInfos = new List<CarnivalDestInfo>();
				int numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					destInfos.Add(new CarnivalDestInfo());
					destInfos[loop1].destType = data.Body.ReadShort();
					destInfos[loop1].destDesc = data.Body.ReadUTF();
					// destReqNum and destGotNum are read as longs, so progress amounts beyond the
					// int range arrive intact.
					destInfos[loop1].destReqNum = data.Body.ReadLong();
					destInfos[loop1].destGotNum = data.Body.ReadLong();
					destInfos[loop1].intParam = data.Body.ReadInt();
					destInfos[loop1].extraInfo = data.Body.ReadUTF();
				}
				carnivalDests[loop0].destInfos = destInfos;
				carnivalDests[loop0].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_ACTIVITY_GROUPS(activityId, carnivalDests, extraInfo);
		}
		public void GC_ACTIVITYL_UPDATE(MsgBuffer data)
		{
			int activityId = data.Body.ReadInt();
			int destId = data.Body.ReadInt();
			int destFinishNum = data.Body.ReadInt();
			short carnivalStatus = data.Body.ReadShort();
			// Field order here is int, int, int, short, string. carnivalStatus is a short, so reading it
			// as an int would consume two extra bytes.
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_ACTIVITYL_UPDATE(activityId, destId, destFinishNum, carnivalStatus, extraInfo);
		}
		public void GC_FUND_INFO(MsgBuffer data)
		{
			// All five numeric fields are 4-byte ints, 20 bytes before the string, and they are
			// passed to the handler in the order they are read.
			int buyNumber = data.Body.ReadInt();
			int fundState = data.Body.ReadInt();
			int needYuanbao = data.Body.ReadInt();
			int getYuanbao = data.Body.ReadInt();
			int vipLvl = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_FUND_INFO(buyNumber, fundState, needYuanbao, getYuanbao, vipLvl, extraInfo);
		}
		public void GC_ALLACTIVITY_LIMIT(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			List<LimitActivityInfoData> activities = new List<LimitActivityInfoData>();
			// This has the same count-then-entries shape as GC_ALLACTIVITY_GROUPS, but each entry
			// starts with activityType rather than activityId, carries three strings (name, title,
			// brief) and has only one long.
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				activities.Add(new LimitActivityInfoData());
				activities[loop0].activityType = data.Body.ReadInt();
				activities[loop0].icon = data.Body.ReadInt();
				activities[loop0].name = data.Body.ReadUTF();
				activities[loop0].title = data.Body.ReadUTF();
				activities[loop0].brief = data.Body.ReadUTF();
				activities[loop0].endTimeLong = data.Body.ReadLong();
				activities[loop0].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_ALLACTIVITY_LIMIT(activities, extraInfo);
		}
		public void GC_EXPAND_INFO(MsgBuffer data)
		{
			int expandFriendSize = data.Body.ReadInt();
			// expandId is read as a string, not a number, between the int and the trailing
			// extraInfo.
			string expandId = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_EXPAND_INFO(expandFriendSize, expandId, extraInfo);
		}
		public void GC_NEW_GIFT(MsgBuffer data)
		{
			// Only a single reward id and extraInfo are sent, with no list.
			int rewardId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_NEW_GIFT(rewardId, extraInfo);
		}
		public void GC_LUCKY_MONEY(MsgBuffer data)
		{
			int costMoney = data.Body.ReadInt();
			int maxMoney = data.Body.ReadInt();
			// leftTime is an 8-byte long sitting between two ints. Its width must match
			// the server for the reads after it to line up.
			long leftTime = data.Body.ReadLong();
			int leftBuyCount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_LUCKY_MONEY(costMoney, maxMoney, leftTime, leftBuyCount, extraInfo);
		}
		public void GC_FUNC_ACTIVITY_OPEN_STATE(MsgBuffer data)
		{
			// The actType and actState pair is passed through unchanged, and any meaning is left
			// to ActivityHandler.
			int actType = data.Body.ReadInt();
			int actState = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_FUNC_ACTIVITY_OPEN_STATE(actType, actState, extraInfo);
		}
		public void GC_CONSUME_ACTIVITY(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			List<ConsumeActivityInfoData> activities = new List<ConsumeActivityInfoData>();
			numberOf0 = data.Body.ReadShort();
			// Entry layout is int, string, string, int, int, string. title and brief sit between
			// activityType and openLevel, so moving a string shifts every read after it.
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				activities.Add(new ConsumeActivityInfoData());
				activities[loop0].activityType = data.Body.ReadInt();
				activities[loop0].title = data.Body.ReadUTF();
				activities[loop0].brief = data.Body.ReadUTF();
				activities[loop0].openLevel = data.Body.ReadInt();
				activities[loop0].state = data.Body.ReadInt();
				activities[loop0].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_CONSUME_ACTIVITY(activities, extraInfo);
		}
		public void GC_CONSUME_ACTIVITY_UPDATE_STATE(MsgBuffer data)
		{
			int id = data.Body.ReadInt();
			int state = data.Body.ReadInt();
			// leftTime here is a 4-byte int, unlike the 8-byte leftTime in GC_LUCKY_MONEY, so the
			// two messages cannot share a reader.
			int leftTime = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_CONSUME_ACTIVITY_UPDATE_STATE(id, state, leftTime, extraInfo);
		}
		/// <summary>
		/// activityType and rankType precede the list. Each entry holds a nested int list (otherVal)
		/// followed by its own extraInfo.
		/// </summary>
		public void GC_CONSUME_ACTIVITY_RANK(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			int activityType = data.Body.ReadInt();
			int rankType = data.Body.ReadInt();
			// A new ConsumeActivityRankInfoData is created for each entry. rank is taken from the
			// wire, not from the loop index.
			List<ConsumeActivityRankInfoData> standbyContents = new List<ConsumeActivityRankInfoData>();
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				standbyContents.Add(new ConsumeActivityRankInfoData());
				int loop1 = 0;
				standbyContents[loop0].rank = data.Body.ReadInt();
				standbyContents[loop0].name = data.Body.ReadUTF();
				standbyContents[loop0].level = data.Body.ReadInt();
				standbyContents[loop0].point = data.Body.ReadInt();
				standbyContents[loop0].Icon = data.Body.ReadInt();
				standbyContents[loop0].leaderTempateId = data.Body.ReadInt();
				List<int> otherVal = new List<int>();
				int numberOf1 = data.Body.ReadShort();
				// otherVal is a short-counted list of ints read before the entry's extraInfo. For
				// example, a count of 3 reads 12 bytes of ints.
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					otherVal.Add(data.Body.ReadInt());
				}
				standbyContents[loop0].otherVal = otherVal;
				standbyContents[loop0].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_CONSUME_ACTIVITY_RANK(activityType, rankType, standbyContents, extraInfo);
		}
		/// <summary>
		/// Same entry layout as GC_CONSUME_ACTIVITY_RANK, except there is no rankType field after
		/// activityType.
		/// </summary>
		public void GC_CONSUME_ACTIVITY_REWARD_RANK(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			int activityType = data.Body.ReadInt();
			List<ConsumeActivityRankInfoData> standbyContents = new List<ConsumeActivityRankInfoData>();
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				standbyContents.Add(new ConsumeActivityRankInfoData());
				int loop1 = 0;
				standbyContents[loop0].rank = data.Body.ReadInt();
				standbyContents[loop0].name = data.Body.ReadUTF();
				standbyContents[loop0].level = data.Body.ReadInt();
				standbyContents[loop0].point = data.Body.ReadInt();
				standbyContents[loop0].Icon = data.Body.ReadInt();
				standbyContents[loop0].leaderTempateId = data.Body.ReadInt();
				// This entry loop repeats the one in GC_CONSUME_ACTIVITY_RANK, so a change to the
				// entry layout has to be made in both parsers.
				List<int> otherVal = new List<int>();
				int numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					otherVal.Add(data.Body.ReadInt());
				}
				standbyContents[loop0].otherVal = otherVal;
				standbyContents[loop0].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_CONSUME_ACTIVITY_REWARD_RANK(activityType, standbyContents, extraInfo);
		}
		public void GC_CONSUME_ACTIVITY_RANK_UPDATE(MsgBuffer data)
		{
			int activityType = data.Body.ReadInt();
			// Only the activity type and a single rank value are sent, not a full entry list.
			int rank = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();

			ActivityHandler.GC_CONSUME_ACTIVITY_RANK_UPDATE(activityType, rank, extraInfo);
		}
	}
}
