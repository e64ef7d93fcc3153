using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	/// <summary>
	/// Decodes guild battle replies. Every handler reads fields in wire order, so adding, removing
	/// or reordering a read shifts every later field.
	/// </summary>
	public class GuildbattleGCMessage : GameMessage
	{
		public override void RegisterActions()
		{
			// Reply IDs pair with the request IDs one above or below them; 16285, 16286, 16287,
			// 16290 and 16295 have no matching request here.
			base.Register(MessageType.GC_GUILD_BATTLE_STATE, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_STATE));
			base.Register(MessageType.GC_GUILD_BATTLE_PEACE, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_PEACE));
			base.Register(MessageType.GC_GUILD_BATTLE_WAIT_START, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_WAIT_START));
			base.Register(MessageType.GC_GUILD_BATTLE_BATTLING, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_BATTLING));
			base.Register(MessageType.GC_GUILD_BATTLE_BUY_ATTACKTIMES, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_BUY_ATTACKTIMES));
			base.Register(MessageType.GC_GUILD_BATTLE_RESULT, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_RESULT));
			base.Register(MessageType.GC_GUILD_BATTLE_RANK, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_RANK));
			base.Register(MessageType.GC_GUILD_BATTLE_STAR_BONUS, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_STAR_BONUS));
			base.Register(MessageType.GC_GUILD_BATTLE_IS_SHOW_ICON, new Action<MsgBuffer>(this.GC_GUILD_BATTLE_IS_SHOW_ICON));
		}

		public void GC_GUILD_BATTLE_STATE(MsgBuffer data)
		{
			int actId = data.Body.ReadInt();
			int battleEndTime = data.Body.ReadInt();
			int peaceEndTime = data.Body.ReadInt();
			int getReadyTime = data.Body.ReadInt();
			int refreshTime = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_STATE(actId, battleEndTime, peaceEndTime, getReadyTime, refreshTime, extraInfo);
		}

		public void GC_GUILD_BATTLE_PEACE(MsgBuffer data)
		{
			bool showRewardBuy = data.Body.ReadBoolean();
			long nextEndTime = data.Body.ReadLong();
			bool canAttack = data.Body.ReadBoolean();
			bool showScene = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_PEACE(showRewardBuy, nextEndTime, canAttack, showScene, extraInfo);
		}

		public void GC_GUILD_BATTLE_WAIT_START(MsgBuffer data)
		{
			long startTime = data.Body.ReadLong();
			bool canAttack = data.Body.ReadBoolean();
			bool showScene = data.Body.ReadBoolean();
			string deskTop = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();
			bool isStart = data.Body.ReadBoolean();
			string sName = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_WAIT_START(startTime, canAttack, showScene, deskTop, extraInfo, isStart, sName);
		}

		/// <summary>
		/// Reads flags, the player's own figures, then a short-prefixed list of cities, each
		/// holding its own short-prefixed list of defending heroes, then a trailing extraInfo.
		/// </summary>
		public void GC_GUILD_BATTLE_BATTLING(MsgBuffer data)
		{
			int starCount = 0;
			int len = 0;
			bool canAttack = data.Body.ReadBoolean();
			bool showScene = data.Body.ReadBoolean();
			bool isEnd = data.Body.ReadBoolean();
			string deskTop = data.Body.ReadUTF();
			int buyTimes = data.Body.ReadInt();
			string myBattleData = data.Body.ReadUTF();
			int myStarCount = data.Body.ReadInt();
			int myScore = data.Body.ReadInt();
			int myRank = data.Body.ReadInt();
			int totalStarCount = data.Body.ReadInt();
			int redGetRes = data.Body.ReadInt();
			int blueGetRes = data.Body.ReadInt();
			List<GuildBattleCityData> citys = new List<GuildBattleCityData>();
			// The count is a 16-bit short widened to int. A zero count gives an empty list and
			// reading continues with the next field.
			len = (int)data.Body.ReadShort();
			starCount = 0;
			while (starCount < len)
			{
				// The item is added before its fields are read, so if a read fails partway the
				// list already holds a partly filled entry.
				GuildBattleCityData guildBattleCityDataItem = new GuildBattleCityData();
				citys.Add(guildBattleCityDataItem);
				int defendHeroCount = 0;
				citys[starCount].charId = data.Body.ReadLong();
				citys[starCount].getRes = data.Body.ReadInt();
				citys[starCount].name = data.Body.ReadUTF();
				citys[starCount].power = data.Body.ReadInt();
				List<DefendHeroData> defendHero = new List<DefendHeroData>();
				int defendHeroLen = (int)data.Body.ReadShort();
				defendHeroCount = 0;
				// The inner hero loop must consume all of its entries before the city's own
				// extraInfo is read, or later fields are read from the wrong offset.
				while (defendHeroCount < defendHeroLen)
				{
					DefendHeroData defendHeroDataItem = new DefendHeroData();
					defendHero.Add(defendHeroDataItem);
					defendHero[defendHeroCount].level = data.Body.ReadInt();
					defendHero[defendHeroCount].Icon = data.Body.ReadInt();
					defendHero[defendHeroCount].leaderTempateId = data.Body.ReadInt();
					defendHero[defendHeroCount].extraInfo = data.Body.ReadUTF();
					defendHeroCount++;
				}
				citys[starCount].defendHero = defendHero;
				citys[starCount].extraInfo = data.Body.ReadUTF();
				starCount++;
			}
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_BATTLING(canAttack, showScene, isEnd, deskTop, buyTimes, myBattleData, myStarCount, myScore, myRank, totalStarCount, redGetRes, blueGetRes, citys, extraInfo);
		}

		public void GC_GUILD_BATTLE_BUY_ATTACKTIMES(MsgBuffer data)
		{
			// The fail type is a single byte, unlike the int fields that follow it.
			byte failType = data.Body.ReadByte();
			int costGold = data.Body.ReadInt();
			int vipLevel = data.Body.ReadInt();
			int times = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_BUY_ATTACKTIMES(failType, costGold, vipLevel, times, extraInfo);
		}

		public void GC_GUILD_BATTLE_RESULT(MsgBuffer data)
		{
			bool isWin = data.Body.ReadBoolean();
			int getTermStarCount = data.Body.ReadInt();
			int incomingScore = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_RESULT(isWin, getTermStarCount, incomingScore, extraInfo);
		}

		/// <summary>
		/// The list is named top5, but its length comes from the wire count and is not capped at
		/// five.
		/// </summary>
		public void GC_GUILD_BATTLE_RANK(MsgBuffer data)
		{
			int starCount = 0;
			int len = 0;
			int rankType = data.Body.ReadInt();
			List<GuildBattleRankInfo> top5 = new List<GuildBattleRankInfo>();
			len = (int)data.Body.ReadShort();
			starCount = 0;
			while (starCount < len)
			{
				GuildBattleRankInfo guildBattleRankInfoItem = new GuildBattleRankInfo();
				top5.Add(guildBattleRankInfoItem);
				top5[starCount].charId = data.Body.ReadLong();
				top5[starCount].rank = data.Body.ReadInt();
				top5[starCount].name = data.Body.ReadUTF();
				top5[starCount].guildName = data.Body.ReadUTF();
				top5[starCount].getRes = data.Body.ReadInt();
				top5[starCount].power = data.Body.ReadInt();
				top5[starCount].level = data.Body.ReadInt();
				top5[starCount].vipLevel = data.Body.ReadInt();
				top5[starCount].Icon = data.Body.ReadInt();
				top5[starCount].leaderTempateId = data.Body.ReadInt();
				top5[starCount].result = data.Body.ReadBoolean();
				top5[starCount].extraInfo = data.Body.ReadUTF();
				starCount++;
			}
			// After the list come the player's own rank, star and score, then the guild's name,
			// stars, score and rank, in this fixed order.
			int rank = data.Body.ReadInt();
			int star = data.Body.ReadInt();
			int score = data.Body.ReadInt();
			string guildName = data.Body.ReadUTF();
			int guildStarCount = data.Body.ReadInt();
			int guildScore = data.Body.ReadInt();
			int guildRank = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_RANK(rankType, top5, rank, star, score, guildName, guildStarCount, guildScore, guildRank, extraInfo);
		}

		public void GC_GUILD_BATTLE_STAR_BONUS(MsgBuffer data)
		{
			int bonusCount = 0;
			int len = 0;
			List<StarBonusInfoData> bonus = new List<StarBonusInfoData>();
			// Each bonus entry is starLv, rewardId and extraInfo. The outer extraInfo is read only
			// after all entries.
			len = (int)data.Body.ReadShort();
			bonusCount = 0;
			while (bonusCount < len)
			{
				StarBonusInfoData starBonusInfoDataItem = new StarBonusInfoData();
				bonus.Add(starBonusInfoDataItem);
				bonus[bonusCount].starLv = data.Body.ReadInt();
				bonus[bonusCount].rewardId = data.Body.ReadInt();
				bonus[bonusCount].extraInfo = data.Body.ReadUTF();
				bonusCount++;
			}
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_STAR_BONUS(bonus, extraInfo);
		}

		public void GC_GUILD_BATTLE_IS_SHOW_ICON(MsgBuffer data)
		{
			bool isShow = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_IS_SHOW_ICON(isShow, extraInfo);
		}
	}
}
