/*
 * Applies carnival server messages to CarnivalModelLocator and raises a matching event after each
 * store. The group message replaces the group list. The sub-group message adds that sub-group's
 * entries through AddSevenDict. The update message changes one entry's progress and status through
 * UpdateSeven.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Handler
{
	internal class CarnivalHandler
	{
		internal static void GC_CARNIVAL_GROUP(List<CarnivalBigGroupInfoData> bigGroups, string extraInfo)
		{
			CarnivalModelLocator.Instance.bigGroups = bigGroups;
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_CARNIVAL_GROUP, new object[0]);
		}
		
		internal static void GC_SUB_GROUP_CARNIVALS(int subGroupId, List<CarnivalInfo> carnivalInfos, string extraInfo)
		{
			CarnivalModelLocator.Instance.AddSevenDict(subGroupId, carnivalInfos);
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_SUB_GROUP_CARNIVALS, new object[0]);
		}
		
		internal static void GC_CARNIVAL_UPDATE(int carnivalId, int destFinishNum, short carnivalStatus, string extraInfo)
		{
			CarnivalModelLocator.Instance.UpdateSeven(carnivalId, destFinishNum, carnivalStatus);
			// The update values also go into the event, so listeners do not have to look the entry
			// up.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_CARNIVAL_UPDATE, new object[]
			{
				carnivalId,
				destFinishNum,
				carnivalStatus
			});
		}
	}
}
