/*
 * Decodes server-to-client guild battle messages and forwards each one to the same-named static
 * GuildbattleHandler method. RegisterActions binds each message type to a reader below. Each
 * reader pulls fields from data.Body strictly in wire order, builds lists from a short count
 * prefix and ends with an extraInfo string. One read too many or too few shifts every later read,
 * so the order must match the sender exactly.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	public class GuildbattleGCMessage : GameMessage
	{
		/// <summary>
		/// Each Register call pairs a MessageType with a delegate to the method of the same name
		/// below; a type not listed here gets no reader from this class.
		/// </summary>
		public override void RegisterActions()
		{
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
			int state = data.Body.ReadInt();
			int leftDays = data.Body.ReadInt();
			int needGuildLevel = data.Body.ReadInt();
			int needGuildMembers = data.Body.ReadInt();
			int needGuildWeekContrib = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_STATE(state, leftDays, needGuildLevel, needGuildMembers, needGuildWeekContrib, extraInfo);
		}

		public void GC_GUILD_BATTLE_PEACE(MsgBuffer data)
		{
			bool isBattleCancel = data.Body.ReadBoolean();
			// timeToApply is read with ReadLong between two boolean reads; reading it with a
			// narrower call would shift the flags and extraInfo that follow.
			long timeToApply = data.Body.ReadLong();
			bool isMyGuildCanJoin = data.Body.ReadBoolean();
			bool isShowRankList = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_PEACE(isBattleCancel, timeToApply, isMyGuildCanJoin, isShowRankList, extraInfo);
		}

		public void GC_GUILD_BATTLE_WAIT_START(MsgBuffer data)
		{
			long timeToStart = data.Body.ReadLong();
			bool isMyGuildCanJoin = data.Body.ReadBoolean();
			bool isHaveEnemy = data.Body.ReadBoolean();
			// The two guild names follow both booleans, and isShowRankList comes after the names
			// rather than with the other flags.
			string myGuildName = data.Body.ReadUTF();
			string enemyGuildName = data.Body.ReadUTF();
			bool isShowRankList = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_WAIT_START(timeToStart, isMyGuildCanJoin, isHaveEnemy, myGuildName, enemyGuildName, isShowRankList, extraInfo);
		}

		public void GC_GUILD_BATTLE_BATTLING(MsgBuffer data)
		{
			// starCount serves as the index into citys and len as the city count; both are set to
			// 0 again just before the loop.
			int starCount = 0;
			int len = 0;
			// Twelve header fields come before the city list: three flags, my guild name and
			// resources, enemy name and resources, then myRes, starLv, the attack and buy counters
			// and buyCost.
			bool isMyGuildJoined = data.Body.ReadBoolean();
			bool isHaveEnemy = data.Body.ReadBoolean();
			bool isPersonJoined = data.Body.ReadBoolean();
			string myGuildName = data.Body.ReadUTF();
			int myGuildRes = data.Body.ReadInt();
			string enemyGuildName = data.Body.ReadUTF();
			int enemyGuildRes = data.Body.ReadInt();
			int myRes = data.Body.ReadInt();
			int starLv = data.Body.ReadInt();
			int leftAttackTimes = data.Body.ReadInt();
			int leftBuyTimes = data.Body.ReadInt();
			int buyCost = data.Body.ReadInt();
			List<GuildBattleCityData> citys = new List<GuildBattleCityData>();
			// The count is read as a short and widened to int; zero or a negative value leaves
			// citys empty, never null, because the loop condition fails at once.
			len = (int)data.Body.ReadShort();
			starCount = 0;
			while (starCount < len)
			{
				// Each item is appended before its fields are filled, so citys[starCount] always
				// refers to the item just added.
				GuildBattleCityData guildBattleCityDataItem = new GuildBattleCityData();
				citys.Add(guildBattleCityDataItem);
				int defendHeroCount = 0;
				citys[starCount].charId = data.Body.ReadLong();
				citys[starCount].getRes = data.Body.ReadInt();
				citys[starCount].name = data.Body.ReadUTF();
				citys[starCount].power = data.Body.ReadInt();
				List<DefendHeroData> defendHero = new List<DefendHeroData>();
				// Each city carries its own hero count, read after power. For example, len 2 with
				// the first city's defendHeroLen 3 reads that city's four fields, then three hero
				// records of three ints and a string, then the city extraInfo, and only then
				// starts the second city.
				int defendHeroLen = (int)data.Body.ReadShort();
				defendHeroCount = 0;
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
			GuildbattleHandler.GC_GUILD_BATTLE_BATTLING(isMyGuildJoined, isHaveEnemy, isPersonJoined, myGuildName, myGuildRes, enemyGuildName, enemyGuildRes, myRes, starLv, leftAttackTimes, leftBuyTimes, buyCost, citys, extraInfo);
		}

		public void GC_GUILD_BATTLE_BUY_ATTACKTIMES(MsgBuffer data)
		{
			// result is a single byte passed on as is; the counters after it are read whatever its
			// value.
			byte result = data.Body.ReadByte();
			int leftAttackTimes = data.Body.ReadInt();
			int leftBuyTimes = data.Body.ReadInt();
			int buyCost = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_BUY_ATTACKTIMES(result, leftAttackTimes, leftBuyTimes, buyCost, extraInfo);
		}

		public void GC_GUILD_BATTLE_RESULT(MsgBuffer data)
		{
			bool result = data.Body.ReadBoolean();
			int gerRes = data.Body.ReadInt();
			int honor = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_RESULT(result, gerRes, honor, extraInfo);
		}

		public void GC_GUILD_BATTLE_RANK(MsgBuffer data)
		{
			int starCount = 0;
			int len = 0;
			// rankType is read before the list and passed to the handler alongside it.
			int rankType = data.Body.ReadInt();
			// top5 takes as many entries as the short count gives; nothing here caps it at five.
			List<GuildBattleRankInfo> top5 = new List<GuildBattleRankInfo>();
			len = (int)data.Body.ReadShort();
			starCount = 0;
			while (starCount < len)
			{
				GuildBattleRankInfo guildBattleRankInfoItem = new GuildBattleRankInfo();
				top5.Add(guildBattleRankInfoItem);
				// Each entry reads twelve fields in order: long charId, int rank, two strings, six
				// ints, the boolean result, then extraInfo.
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
			// After the list come the player's own rank, resources and next-round extra times, then
			// the guild's name, rank, resources and wins, in this fixed order.
			int myRank = data.Body.ReadInt();
			int myRes = data.Body.ReadInt();
			int nextRoundExtroTimes = data.Body.ReadInt();
			string guildName = data.Body.ReadUTF();
			int guildRank = data.Body.ReadInt();
			int guildRes = data.Body.ReadInt();
			int guildWinTiems = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_RANK(rankType, top5, myRank, myRes, nextRoundExtroTimes, guildName, guildRank, guildRes, guildWinTiems, extraInfo);
		}

		public void GC_GUILD_BATTLE_STAR_BONUS(MsgBuffer data)
		{
			int bonusCount = 0;
			int len = 0;
			List<StarBonusInfoData> bonus = new List<StarBonusInfoData>();
			// bonusCount indexes bonus. Each bonus record is starLv, rewardId and its own
			// extraInfo, and the message extraInfo follows the list.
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
			bool isShowIcon = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();
			GuildbattleHandler.GC_GUILD_BATTLE_IS_SHOW_ICON(isShowIcon, extraInfo);
		}
	}
}
