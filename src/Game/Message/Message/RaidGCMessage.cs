/*
 * Decodes the raid-related server messages (raid and section progress, drops, reset and buy
 * counts, activities, rankings and unique-mode state) and passes each result to the same-named
 * static method on RaidHandler. RegisterActions binds the 23 message types to their decoders. Each
 * decoder reads MsgBuffer.Body strictly in wire order, turns short-prefixed counts into lists of
 * data objects, and reads one message-level extraInfo string as its last field. No state is kept
 * between calls: each decoder builds fresh lists and objects and hands them off.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
	public class RaidGCMessage : GameMessage
	{
		public RaidGCMessage()
		{
		}
		
		/// <summary>
		/// Each entry pairs a MessageType with the instance method that decodes it. A type not
		/// listed here has no decoder in this class.
		/// </summary>
		public override void RegisterActions()
		{
			Register(MessageType.GC_RAID, new Action<MsgBuffer>(GC_RAID));
			Register(MessageType.GC_RAID_UPDATE_FINISH_TIMES, new Action<MsgBuffer>(GC_RAID_UPDATE_FINISH_TIMES));
			Register(MessageType.GC_RAID_DROP_INFO, new Action<MsgBuffer>(GC_RAID_DROP_INFO));
			Register(MessageType.GC_RAID_DROP_JIANGHUN_INFO, new Action<MsgBuffer>(GC_RAID_DROP_JIANGHUN_INFO));
			Register(MessageType.GC_RAID_RECEIVE_REWARDS_SUCC, new Action<MsgBuffer>(GC_RAID_RECEIVE_REWARDS_SUCC));
			Register(MessageType.GC_RAID_MINGJIANG_REST_TIMES, new Action<MsgBuffer>(GC_RAID_MINGJIANG_REST_TIMES));
			Register(MessageType.GC_RAID_NORMAL_RESET_TIMES, new Action<MsgBuffer>(GC_RAID_NORMAL_RESET_TIMES));
			Register(MessageType.GC_RAID_CLEAR_REWARDS, new Action<MsgBuffer>(GC_RAID_CLEAR_REWARDS));
			Register(MessageType.GC_RAID_UPDATE_BUY_TIMES, new Action<MsgBuffer>(GC_RAID_UPDATE_BUY_TIMES));
			Register(MessageType.GC_RAID_UPDATE_MINGJIANG_FINISH, new Action<MsgBuffer>(GC_RAID_UPDATE_MINGJIANG_FINISH));
			Register(MessageType.GC_RAID_UPDATE_STAGE_STAR, new Action<MsgBuffer>(GC_RAID_UPDATE_STAGE_STAR));
			Register(MessageType.GC_RAID_ENTER_FAIL, new Action<MsgBuffer>(GC_RAID_ENTER_FAIL));
			Register(MessageType.GC_RAID_ACTIVITY, new Action<MsgBuffer>(GC_RAID_ACTIVITY));
			Register(MessageType.GC_RAID_ACTIVITY_UPDATE_TIMES, new Action<MsgBuffer>(GC_RAID_ACTIVITY_UPDATE_TIMES));
			Register(MessageType.GC_RAID_DAILY_RESULT, new Action<MsgBuffer>(GC_RAID_DAILY_RESULT));
			Register(MessageType.GC_RAID_EXTRA_REWARD, new Action<MsgBuffer>(GC_RAID_EXTRA_REWARD));
			Register(MessageType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, new Action<MsgBuffer>(GC_RAID_RECEIVE_STAGE_REWARDS_SUCC));
			Register(MessageType.GC_RAID_RANK, new Action<MsgBuffer>(GC_RAID_RANK));
			Register(MessageType.GC_UNIQUE_INFO, new Action<MsgBuffer>(GC_UNIQUE_INFO));
			Register(MessageType.GC_UNIQUE_RESET, new Action<MsgBuffer>(GC_UNIQUE_RESET));
			Register(MessageType.GC_UNIQUE_COMBAT, new Action<MsgBuffer>(GC_UNIQUE_COMBAT));
			Register(MessageType.GC_RAID_DOUBLE, new Action<MsgBuffer>(GC_RAID_DOUBLE));
			Register(MessageType.GC_UNIQUE_FLOOR_FINISH, new Action<MsgBuffer>(GC_UNIQUE_FLOOR_FINISH));
		}
		/// <summary>
		/// Reads six short-prefixed lists in fixed order: raidInfo, sectionData, stage reset
		/// counts, mingjiang finish counts, towerStage and finishDailyStage. The int towerFloor
		/// sits between the last two lists, and the int finishWeekStage and extraInfo follow them.
		/// Skipping or reordering any part shifts every later read.
		/// </summary>
		public void GC_RAID(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			
			List<RaidInfoData> raidInfo  = new List<Data.RaidInfoData>();
			// j is reused as the count for each list below. Each ReadShort overwrites j before its
			// loop, and a zero or negative count leaves that list empty.
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				// Add followed by indexing with i works because the list starts empty, so the new
				// element is at index i.
				raidInfo.Add(new RaidInfoData());
				
				int k = 0;
				raidInfo[i].raidTemplateId = data.Body.ReadInt();
				raidInfo[i].recieveReward = data.Body.ReadInt();
				
				List<RaidStageInfoData> stageInfo  = new List<Data.RaidStageInfoData>();
				int l  = (int)data.Body.ReadShort();
				for (k = 0; k < l; ++k)
				{
					stageInfo.Add(new RaidStageInfoData());
					stageInfo[k].stageTempId = data.Body.ReadInt();
					// star is read as a single byte here, while GC_RAID_UPDATE_STAGE_STAR reads a
					// stage star as an int.
					stageInfo[k].star = data.Body.ReadByte();
					stageInfo[k].todayFinishTimes = data.Body.ReadInt();
					stageInfo[k].extraInfo = data.Body.ReadUTF();
				}
				raidInfo[i].stageInfo = stageInfo;
				// Each raid entry ends with its own extraInfo after its stage list. This is
				// separate from the message-level extraInfo read at the end.
				raidInfo[i].extraInfo = data.Body.ReadUTF();
			}
			// sectionData uses the same per-entry layout as raidInfo: int template id, int
			// recieveReward, a short-prefixed stage list of int, byte, int, UTF, then a UTF.
			List<RaidInfoData> sectionData  = new List<Data.RaidInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				sectionData.Add(new RaidInfoData());
				
				int k = 0;
				sectionData[i].raidTemplateId = data.Body.ReadInt();
				sectionData[i].recieveReward = data.Body.ReadInt();
				
				List<RaidStageInfoData> stageInfo  = new List<Data.RaidStageInfoData>();
				int l  = (int)data.Body.ReadShort();
				for (k = 0; k < l; ++k)
				{
					stageInfo.Add(new RaidStageInfoData());
					stageInfo[k].stageTempId = data.Body.ReadInt();
					stageInfo[k].star = data.Body.ReadByte();
					stageInfo[k].todayFinishTimes = data.Body.ReadInt();
					stageInfo[k].extraInfo = data.Body.ReadUTF();
				}
				sectionData[i].stageInfo = stageInfo;
				sectionData[i].extraInfo = data.Body.ReadUTF();
			}
			// Example: a reset count of 2 reads int, int, UTF twice before the mingjiang count is
			// read.
			List<RaidStageResetInfoData> stageResetCounts  = new List<Data.RaidStageResetInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				stageResetCounts.Add(new RaidStageResetInfoData());
				stageResetCounts[i].stageTempId = data.Body.ReadInt();
				stageResetCounts[i].todayResetTimes = data.Body.ReadInt();
				stageResetCounts[i].extraInfo = data.Body.ReadUTF();
			}
			List<RaidStageFinishTimesInfoData> mingjiangStageFinishInfo  = new List<Data.RaidStageFinishTimesInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				mingjiangStageFinishInfo.Add(new RaidStageFinishTimesInfoData());
				mingjiangStageFinishInfo[i].stageTempId = data.Body.ReadInt();
				mingjiangStageFinishInfo[i].finishTimes = data.Body.ReadInt();
				mingjiangStageFinishInfo[i].extraInfo = data.Body.ReadUTF();
			}
			// towerStage and finishDailyStage are bare int lists with no per-entry extraInfo.
			List<int> towerStage  = new List<int>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				towerStage.Add(data.Body.ReadInt());
			}
			// towerFloor is a lone int between two lists, so it must be read before
			// finishDailyStage's count.
			int towerFloor = data.Body.ReadInt();
			List<int> finishDailyStage  = new List<int>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				finishDailyStage.Add(data.Body.ReadInt());
			}
			int finishWeekStage = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID(raidInfo, sectionData, stageResetCounts, mingjiangStageFinishInfo, towerStage, towerFloor, finishDailyStage, finishWeekStage, extraInfo);
		}
		public void GC_RAID_UPDATE_FINISH_TIMES(MsgBuffer data)
		{
			// stageId comes before finishTimes, and both are ints.
			int stageId = data.Body.ReadInt();
			int finishTimes = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_UPDATE_FINISH_TIMES(stageId, finishTimes, extraInfo);
		}
		/// <summary>
		/// The drop list comes first and stageId after it, so where stageId sits depends on the
		/// drop count. Example: 3 drops consume three int, int, int, UTF groups before stageId is
		/// read.
		/// </summary>
		public void GC_RAID_DROP_INFO(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			
			List<DropInfoData> dropInfo  = new List<Data.DropInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				dropInfo.Add(new DropInfoData());
				dropInfo[i].dropType = data.Body.ReadInt();
				dropInfo[i].dropTemplateId = data.Body.ReadInt();
				dropInfo[i].dropCount = data.Body.ReadInt();
				dropInfo[i].extraInfo = data.Body.ReadUTF();
			}
			int stageId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_DROP_INFO(dropInfo, stageId, extraInfo);
		}
		public void GC_RAID_DROP_JIANGHUN_INFO(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			int gainJiangHun = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_DROP_JIANGHUN_INFO(stageId, gainJiangHun, extraInfo);
		}
		/// <summary>
		/// Decodes the same raidId, difficulty pair that RaidCGMessage.CG_RAID_RECEIVE_REWARDS
		/// writes.
		/// </summary>
		public void GC_RAID_RECEIVE_REWARDS_SUCC(MsgBuffer data)
		{
			int raidId = data.Body.ReadInt();
			int difficulty = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_RECEIVE_REWARDS_SUCC(raidId, difficulty, extraInfo);
		}
		public void GC_RAID_MINGJIANG_REST_TIMES(MsgBuffer data)
		{
			int restTimes = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_MINGJIANG_REST_TIMES(restTimes, extraInfo);
		}
		/// <summary>
		/// stageId and todayResetTimes have the same types and order as an entry of GC_RAID's
		/// stageResetCounts list.
		/// </summary>
		public void GC_RAID_NORMAL_RESET_TIMES(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			int todayResetTimes = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_NORMAL_RESET_TIMES(stageId, todayResetTimes, extraInfo);
		}
		/// <summary>
		/// Reads a DropInfoData list, then the bare int list entireDrop, then clearCount. Each list
		/// carries its own short count, so an empty first list still needs its zero count before
		/// entireDrop's.
		/// </summary>
		public void GC_RAID_CLEAR_REWARDS(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			
			List<DropInfoData> dropInfo  = new List<Data.DropInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				dropInfo.Add(new DropInfoData());
				dropInfo[i].dropType = data.Body.ReadInt();
				dropInfo[i].dropTemplateId = data.Body.ReadInt();
				dropInfo[i].dropCount = data.Body.ReadInt();
				dropInfo[i].extraInfo = data.Body.ReadUTF();
			}
			List<int> entireDrop  = new List<int>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				entireDrop.Add(data.Body.ReadInt());
			}
			int clearCount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_CLEAR_REWARDS(dropInfo, entireDrop, clearCount, extraInfo);
		}
		public void GC_RAID_UPDATE_BUY_TIMES(MsgBuffer data)
		{
			int todayBuyCount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_UPDATE_BUY_TIMES(todayBuyCount, extraInfo);
		}
		public void GC_RAID_UPDATE_MINGJIANG_FINISH(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_UPDATE_MINGJIANG_FINISH(stageId, extraInfo);
		}
		/// <summary>
		/// stageStar is read as an int, wider than the byte star in GC_RAID's stage entries.
		/// </summary>
		public void GC_RAID_UPDATE_STAGE_STAR(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			int stageStar = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_UPDATE_STAGE_STAR(stageId, stageStar, extraInfo);
		}
		/// <summary>
		/// result and stageId are both ints, read in that order and passed on unchanged.
		/// </summary>
		public void GC_RAID_ENTER_FAIL(MsgBuffer data)
		{
			int result = data.Body.ReadInt();
			int stageId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_ENTER_FAIL(result, stageId, extraInfo);
		}
		/// <summary>
		/// Each activity entry is an int actId, a boolean isOpen, an int restTimes and a UTF
		/// extraInfo. The boolean sits between the two ints.
		/// </summary>
		public void GC_RAID_ACTIVITY(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			
			List<RaidActivityInfoData> raidActivityInfo  = new List<Data.RaidActivityInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				raidActivityInfo.Add(new RaidActivityInfoData());
				raidActivityInfo[i].actId = data.Body.ReadInt();
				raidActivityInfo[i].isOpen = data.Body.ReadBoolean();
				raidActivityInfo[i].restTimes = data.Body.ReadInt();
				raidActivityInfo[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_ACTIVITY(raidActivityInfo, extraInfo);
		}
		public void GC_RAID_ACTIVITY_UPDATE_TIMES(MsgBuffer data)
		{
			int remindTimes = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_ACTIVITY_UPDATE_TIMES(remindTimes, extraInfo);
		}
		/// <summary>
		/// Seven ints in fixed order, then extraInfo. There are no lists, so the body length
		/// depends only on that string.
		/// </summary>
		public void GC_RAID_DAILY_RESULT(MsgBuffer data)
		{
			int result = data.Body.ReadInt();
			int stageId = data.Body.ReadInt();
			int dropItemId = data.Body.ReadInt();
			int dropItemCount = data.Body.ReadInt();
			int gainJiangHun = data.Body.ReadInt();
			int gainSliver = data.Body.ReadInt();
			int gainPrestige = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_DAILY_RESULT(result, stageId, dropItemId, dropItemCount, gainJiangHun, gainSliver, gainPrestige, extraInfo);
		}
		/// <summary>
		/// extraType, extraTemplateId and extraValue are three ints read in this order.
		/// </summary>
		public void GC_RAID_EXTRA_REWARD(MsgBuffer data)
		{
			int extraType = data.Body.ReadInt();
			int extraTemplateId = data.Body.ReadInt();
			int extraValue = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_EXTRA_REWARD(extraType, extraTemplateId, extraValue, extraInfo);
		}
		public void GC_RAID_RECEIVE_STAGE_REWARDS_SUCC(MsgBuffer data)
		{
			int stageId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC(stageId, extraInfo);
		}
		/// <summary>
		/// raidType comes before the rank list and myRank after it. Each rank entry is an int rank,
		/// a UTF name, an int star, an int level and a UTF extraInfo.
		/// </summary>
		public void GC_RAID_RANK(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			int raidType = data.Body.ReadInt();
			
			List<RaidRankData> raidRankInfo  = new List<Data.RaidRankData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				raidRankInfo.Add(new RaidRankData());
				raidRankInfo[i].rank = data.Body.ReadInt();
				raidRankInfo[i].name = data.Body.ReadUTF();
				raidRankInfo[i].star = data.Body.ReadInt();
				raidRankInfo[i].level = data.Body.ReadInt();
				raidRankInfo[i].extraInfo = data.Body.ReadUTF();
			}
			int myRank = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_RANK(raidType, raidRankInfo, myRank, extraInfo);
		}
		/// <summary>
		/// mapId is read before the unique state, which is filled field by field: eight ints, two
		/// booleans, the int resetCount, the long refreshTime, three short-prefixed lists and its
		/// own extraInfo. The message-level extraInfo comes last.
		/// </summary>
		public void GC_UNIQUE_INFO(MsgBuffer data)
		{
			int i = 0;
			int mapId = data.Body.ReadInt();
			UniqueInfoDataData uniqueInfo = new UniqueInfoDataData();
			uniqueInfo.curStageId = data.Body.ReadInt();
			uniqueInfo.topStarNum = data.Body.ReadInt();
			uniqueInfo.totalStarNum = data.Body.ReadInt();
			uniqueInfo.curStarNum = data.Body.ReadInt();
			uniqueInfo.treasureGoodsId = data.Body.ReadInt();
			uniqueInfo.treasurePrePrice = data.Body.ReadInt();
			uniqueInfo.treasureCurPrice = data.Body.ReadInt();
			uniqueInfo.treasureItemCount = data.Body.ReadInt();
			uniqueInfo.treasureBuyOrNot = data.Body.ReadBoolean();
			uniqueInfo.isCompleteAll = data.Body.ReadBoolean();
			uniqueInfo.resetCount = data.Body.ReadInt();
			uniqueInfo.refreshTime = data.Body.ReadLong();

			List<UniquePropertysData> addAttrs  = new List<Data.UniquePropertysData>();
			// k is reused as the count for all three lists and i as the index. Each ReadShort
			// resets k before its loop.
			int k  = (int)data.Body.ReadShort();
			for (i = 0; i < k; ++i)
			{
				addAttrs.Add(new UniquePropertysData());
				// star and effectPropKey are read as shorts and effectPropVal as a float. addAttrs
				// and choseAttrs share this layout.
				addAttrs[i].star = data.Body.ReadShort();
				addAttrs[i].effectPropKey = data.Body.ReadShort();
				addAttrs[i].effectPropVal = data.Body.ReadFloat();
				addAttrs[i].extraInfo = data.Body.ReadUTF();
			}
			uniqueInfo.addAttrs = addAttrs;

			List<UniquePropertysData> choseAttrs  = new List<Data.UniquePropertysData>();
			k = (int)data.Body.ReadShort();
			for (i = 0; i < k; ++i)
			{
				choseAttrs.Add(new UniquePropertysData());
				choseAttrs[i].star = data.Body.ReadShort();
				choseAttrs[i].effectPropKey = data.Body.ReadShort();
				choseAttrs[i].effectPropVal = data.Body.ReadFloat();
				choseAttrs[i].extraInfo = data.Body.ReadUTF();
			}
			uniqueInfo.choseAttrs = choseAttrs;

			// Each curLevelGetStars entry is an int stageId, a short star and a UTF extraInfo.
			List<UniqueStageGetStarData> curLevelGetStars  = new List<Data.UniqueStageGetStarData>();
			k = (int)data.Body.ReadShort();
			for (i = 0; i < k; ++i)
			{
				curLevelGetStars.Add(new UniqueStageGetStarData());
				curLevelGetStars[i].stageId = data.Body.ReadInt();
				curLevelGetStars[i].star = data.Body.ReadShort();
				curLevelGetStars[i].extraInfo = data.Body.ReadUTF();
			}
			uniqueInfo.curLevelGetStars = curLevelGetStars;
			// Two UTF reads in a row: the first closes uniqueInfo, the second is the message-level
			// extraInfo.
			uniqueInfo.extraInfo = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_UNIQUE_INFO(mapId, uniqueInfo, extraInfo);
		}
		public void GC_UNIQUE_RESET(MsgBuffer data)
		{
			// resetCount is a lone int, the same width as uniqueInfo.resetCount in GC_UNIQUE_INFO.
			int resetCount = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_UNIQUE_RESET(resetCount, extraInfo);
		}
		/// <summary>
		/// result is a single byte. After it come a boolean, an int and a boolean before the reward
		/// list, whose entries are five ints and a UTF.
		/// </summary>
		public void GC_UNIQUE_COMBAT(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			byte result = data.Body.ReadByte();
			bool isBlessOpen = data.Body.ReadBoolean();
			int blessCost = data.Body.ReadInt();
			bool isLuckyBonus = data.Body.ReadBoolean();
			
			List<RewardResultData> rewardResult  = new List<Data.RewardResultData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				rewardResult.Add(new RewardResultData());
				rewardResult[i].stageId = data.Body.ReadInt();
				rewardResult[i].sliver = data.Body.ReadInt();
				rewardResult[i].sliverCritType = data.Body.ReadInt();
				rewardResult[i].prestige = data.Body.ReadInt();
				rewardResult[i].prestigeCritType = data.Body.ReadInt();
				rewardResult[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_UNIQUE_COMBAT(result, isBlessOpen, blessCost, isLuckyBonus, rewardResult, extraInfo);
		}
		public void GC_RAID_DOUBLE(MsgBuffer data)
		{
			// The body is a single UTF string, so only extraInfo reaches RaidHandler.
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_RAID_DOUBLE(extraInfo);
		}
		public void GC_UNIQUE_FLOOR_FINISH(MsgBuffer data)
		{
			// mapId is an int, read the same way as the leading field of GC_UNIQUE_INFO.
			int mapId = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			RaidHandler.GC_UNIQUE_FLOOR_FINISH(mapId, extraInfo);
		}
	}
}
