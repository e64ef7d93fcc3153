/*
 * Applies zhanhun messages to ZhanhunManager.Singleton, then sends a notice with a
 * NotificationType constant. Because the manager is updated first, listeners see the changed
 * collection. Payloads keep the parameter order, with extraInfo last. GC_ZHANHUN_LIEHUN_FIFTY only
 * sends a notice and touches no manager state.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Handler
{
	public class ZhanhunHandler : Property
	{
		/// <summary>
		/// Passes the full list and the current index to UpdateFightsoulList together.
		/// </summary>
		public static void GC_ZHANHUN(int currentZhanhunIndex, List<ZhanhunData> listZhanhun, string extraInfo)
		{
			ZhanhunManager.Singleton.UpdateFightsoulList(currentZhanhunIndex, listZhanhun, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN, new object[]
			{
				currentZhanhunIndex,
				listZhanhun,
				extraInfo
			});
		}

		public static void GC_ZHANHUN_UPDATE_CURRENT_INDEX(int currentZhanhunIndex, string extraInfo)
		{
			// Only the current index changes; the list is not resent.
			ZhanhunManager.Singleton.UpdateFightSoulPos(currentZhanhunIndex, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_UPDATE_CURRENT_INDEX, new object[]
			{
				currentZhanhunIndex,
				extraInfo
			});
		}

		public static void GC_ZHANHUN_ADD(List<ZhanhunData> listZhanhun, string extraInfo)
		{
			// New entries arrive as full ZhanhunData objects.
			ZhanhunManager.Singleton.AddFightSoul(listZhanhun, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_ADD, new object[]
			{
				listZhanhun,
				extraInfo
			});
		}

		/// <summary>
		/// Deletions arrive as a list of long ids, not as ZhanhunData objects.
		/// </summary>
		public static void GC_ZHANHUN_DEL(List<long> listZhanhun, string extraInfo)
		{
			ZhanhunManager.Singleton.DelFightSoul(listZhanhun, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_DEL, new object[]
			{
				listZhanhun,
				extraInfo
			});
		}

		public static void GC_ZHANHUN_LEVEL_UP(long zhanhunId, int level, int exp, string extraInfo)
		{
			// Level and exp for one zhanhun id go to FightSoulLevelUp.
			ZhanhunManager.Singleton.FightSoulLevelUp(zhanhunId, level, exp, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_LEVEL_UP, new object[]
			{
				zhanhunId,
				level,
				exp,
				extraInfo
			});
		}

		public static void GC_ZHANHUN_UPDATE_TEAM_POSITION(long zhanhunId, int teamPosition, string extraInfo)
		{
			// Moves one zhanhun id to a team position via UpdateSoulPos.
			ZhanhunManager.Singleton.UpdateSoulPos(zhanhunId, teamPosition, extraInfo);
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_UPDATE_TEAM_POSITION, new object[]
			{
				zhanhunId,
				teamPosition,
				extraInfo
			});
		}

		/// <summary>
		/// Only notifies; payload is the record list, total exp, cost, then extraInfo.
		/// </summary>
		public static void GC_ZHANHUN_LIEHUN_FIFTY(List<int> recieveRecord, int totalExp, int costMoney, string extraInfo)
		{
			NotificationManager.Instance.Notify(NotificationType.GC_ZHANHUN_LIEHUN_FIFTY, new object[]
			{
				recieveRecord,
				totalExp,
				costMoney,
				extraInfo
			});
		}
	}
}
