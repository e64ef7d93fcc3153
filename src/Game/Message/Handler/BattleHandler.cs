/*
 * Builds a battle from one header message and a series of paged record messages, then starts it.
 * GC_BATTLE_ROLE_DATA has to arrive first: it fills the shared static BattleInfo, including the
 * per-round list that later pages fill. Each GC_BATTLE_RECORD adds actions to the round at index
 * page. The page sent with hasMore false calls BattleStart, which sets the battle status,
 * initialises BattleController and raises GC_BATTLE_START with everything collected.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
namespace Assets.Scripts.Game.Message.Handler
{
	public class BattleHandler:Property
	{
		/// <summary>
		/// One instance is shared by every battle, and each new header overwrites its fields, so
		/// only one battle can be built at a time.
		/// </summary>
		private static readonly BattleHandler.BattleData BattleInfo = new BattleHandler.BattleData();
		
		public static void GC_BATTLE_ROLE_DATA(int mapId, int attackerLeaderTemplateId, string attackerName, int attackerPower, int defancerrLeaderTemplateId, string defancerName, int defancerPower, List<BattleRecordData> battleRoundInfos, byte win, byte result, string extraInfo)
		{
            BattleHandler.BattleInfo.MapId = mapId;
			BattleHandler.BattleInfo.AttackerLeaderTemplateId = attackerLeaderTemplateId;
			BattleHandler.BattleInfo.AttackerName = attackerName;
			BattleHandler.BattleInfo.AttackerPower = attackerPower;
			BattleHandler.BattleInfo.DefancerrLeaderTemplateId = defancerrLeaderTemplateId;
			BattleHandler.BattleInfo.DefancerName = defancerName;
			BattleHandler.BattleInfo.DefancerPower = defancerPower;
			BattleHandler.BattleInfo.Win = win;
			BattleHandler.BattleInfo.ExtraInfo = extraInfo;
			// The round list is kept by reference; record pages add their actions into these same
			// round objects.
			BattleHandler.BattleInfo.BattleRoundInfos = battleRoundInfos;
		}
		
		public static void GC_BATTLE_RECORD(List<BattleActionRecordData> battleActionRecords, int page, bool hasMore, string extraInfo)
		{
			UnityEngine.Debug.Log("BattleData:" + page + " hasMore:" + hasMore);
			// A record page that arrives before any header has nowhere to go, so it is dropped.
			if (BattleHandler.BattleInfo.BattleRoundInfos == null)
			{
				UnityEngine.Debug.Log("BattleData Error");
				return;
			}
			// Page is a zero-based round index. With three rounds, pages 0 to 2 are accepted, and
			// page 3 is logged and dropped without starting the battle.
			if (page <= BattleHandler.BattleInfo.BattleRoundInfos.Count - 1)
			{
				BattleRecordData battleRecordData = BattleHandler.BattleInfo.BattleRoundInfos[page];
				// The first page for a round takes its list as is, and later pages for the same
				// round append to it, so one round's actions can span several messages.
				if (battleRecordData.battleActionRecords == null)
				{
					battleRecordData.battleActionRecords = battleActionRecords;
				}
				else
				{
					battleRecordData.battleActionRecords.AddRange(battleActionRecords);
				}
			}
			else
			{
				UnityEngine.Debug.Log("PageData Error");
				return;
			}
			// Only the final page starts the battle; if that page is dropped as out of range,
			// BattleStart is never reached.
			if (!hasMore)
			{
				BattleHandler.BattleStart();
			}
		}
		
		private static void BattleStart()
		{
			// The status is set and the controller initialised before the event is raised, so both
			// are in place when listeners receive GC_BATTLE_START.
			BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.REPONSE;
			BattleController.Instance.Init();
			NotificationManager.Instance.Notify("GC_BATTLE_START", new object[]
			{
				BattleHandler.BattleInfo.MapId,
				BattleHandler.BattleInfo.AttackerLeaderTemplateId,
				BattleHandler.BattleInfo.AttackerName,
				BattleHandler.BattleInfo.AttackerPower,
				BattleHandler.BattleInfo.DefancerrLeaderTemplateId,
				BattleHandler.BattleInfo.DefancerName,
				BattleHandler.BattleInfo.DefancerPower,
				BattleHandler.BattleInfo.BattleRoundInfos,
				BattleHandler.BattleInfo.Win,
				BattleHandler.BattleInfo.ExtraInfo
			});
		}
		
		private class BattleData
		{
			public int MapId;
			
			public int AttackerLeaderTemplateId;
			
			public string AttackerName;
			
			public int AttackerPower;
			
			public int DefancerrLeaderTemplateId;
			
			public string DefancerName;
			
			public int DefancerPower;
			
			public byte Win;
			
			public string ExtraInfo;
			
			public List<BattleRecordData> BattleRoundInfos;
		}
	}
}
