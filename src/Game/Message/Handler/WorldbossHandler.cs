/*
 * Handles world boss messages. Most handlers only forward their arguments as a string-keyed
 * notice. Three write to WorldBossLocator.Instance: the battle result is stored with no notice,
 * the received-reward list replaces hadAwardTemplateIds, and a single reward gain appends to that
 * list. A claim therefore adds to the list that the last GC_WORLD_BOSS_RECIEVE_LIST stored.
 * Listeners read payloads by position, and that order does not always follow the parameter order.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Handler
{
	public class WorldbossHandler : Property
	{
		/// <summary>
		/// The payload puts the three lists first, then totalKill and buyHitCount, then extraInfo.
		/// This differs from the parameter order, so listeners must index accordingly.
		/// </summary>
		public static void GC_WORLD_BOSS(int totalKill, int buyHitCount, List<RankMsgInfoData> selfBossRankInfos, List<WorldBossMsgInfoData> bossInfo, List<InspireMsgInfoData> inspireInfos, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS", new object[]
			{
				selfBossRankInfos,
				bossInfo,
				inspireInfos,
				totalKill,
				buyHitCount,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_FINISH(int totalKill, List<RankMsgInfoData> selfBossRankInfos, List<WorldBossMsgInfoData> bossInfo, List<RankMsgInfoData> showRankInfo, string extraInfo)
		{
			// Here totalKill comes first, followed by the lists and extraInfo.
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_FINISH", new object[]
			{
				totalKill,
				selfBossRankInfos,
				bossInfo,
				showRankInfo,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_UPDATE_HP(string attacker, int changeHp, long restHp, string extraInfo)
		{
			// changeHp is an int and restHp is a long, so listeners must unbox each to its own
			// type.
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_UPDATE_HP", new object[]
			{
				attacker,
				changeHp,
				restHp,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_RANK(byte rankType, int currRank, long currValue, List<RankMsgInfoData> bossRankInfo, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_RANK", new object[]
			{
				rankType,
				currRank,
				currValue,
				bossRankInfo,
				extraInfo
			});
		}

		/// <summary>
		/// Only stores the outcome on the locator; no notice is sent. The damange parameter goes to
		/// damage, and coin goes to feat.
		/// </summary>
		public static void GC_WORLD_BOSS_BATTLE_RESULT(bool lucky, bool kill, int damange, int gongxun, int coin, List<DropInfoData> luckyBonus, List<DropInfoData> killBonus, string extraInfo)
		{
			WorldBossLocator.Instance.lucky = lucky;
			WorldBossLocator.Instance.kill = kill;
			WorldBossLocator.Instance.damage = damange;
			WorldBossLocator.Instance.gongxun = gongxun;
			WorldBossLocator.Instance.feat = coin;
			WorldBossLocator.Instance.luckyBonus = luckyBonus;
			WorldBossLocator.Instance.killBonus = killBonus;
		}

		public static void GC_WORLD_BOSS_RANK_BONUS(List<RankBonusMsgInfoData> rankBonusInfo, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_RANK_BONUS", new object[]
			{
				rankBonusInfo,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_GAIN_RANK_SUCC(int rankType, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_GAIN_RANK_SUCC", new object[]
			{
				rankType,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_GAIN_REWARD_SUCC(int templateId, string extraInfo)
		{
			// Appends without a duplicate check, so a repeated message adds the same id twice.
			WorldBossLocator.Instance.hadAwardTemplateIds.Add(templateId);
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_GAIN_REWARD_SUCC", new object[]
			{
				templateId,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_INSPIRE_INFO(int inspireType, bool success, List<InspireMsgInfoData> inspireInfos, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_INSPIRE_INFO", new object[]
			{
				inspireType,
				success,
				inspireInfos,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_BUY_HIT_RE(bool succ, int curCount, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_BUY_HIT_RE", new object[]
			{
				succ,
				curCount,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_BATTLE_RECORD(List<WorldBossBattleRecordData> recordList, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_BATTLE_RECORD", new object[]
			{
				recordList,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_RECIEVE_LIST(int totalKill, int totalDamage, List<int> templateId, string extraInfo)
		{
			WorldBossLocator.Instance.totolKill = totalKill;
			WorldBossLocator.Instance.unrivaledPoint = totalDamage;
			// Stores the message's own list object, so later GC_WORLD_BOSS_GAIN_REWARD_SUCC calls
			// add to this same list.
			WorldBossLocator.Instance.hadAwardTemplateIds = templateId;
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_RECIEVE_LIST", new object[]
			{
				totalKill,
				totalDamage,
				templateId,
				extraInfo
			});
		}

		public static void GC_WORLD_BOSS_UPDATE_STATE(int totalKill, List<WorldBossMsgInfoData> bossInfo, string extraInfo)
		{
			// Kill total, boss entries, then extraInfo.
			NotificationManager.Instance.Notify("GC_WORLD_BOSS_UPDATE_STATE", new object[]
			{
				totalKill,
				bossInfo,
				extraInfo
			});
		}
	}
}
