/*
 * Stores VIP daily and weekly package state in VippackageModelLocator.Instance, then sends a
 * notice. The model is updated first, so listeners read the new state. The full-info messages pass
 * a level list and a reset time. The single-level messages use one-argument overloads of the same
 * Update methods.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Message.Handler
{
	public class VippackageHandler
	{
		public static void GC_VIP_DAILY_INFO(List<int> pickedDailyVipLvls, int vipLevelUpNeedMoney, long nextResetTimeSecs, string extraInfo)
		{
			VippackageModelLocator.Instance.UpdateDailyInfo(pickedDailyVipLvls, vipLevelUpNeedMoney, nextResetTimeSecs);
			// The daily notice carries the level list and the money still needed to level up, but
			// not nextResetTimeSecs.
			NotificationManager.Instance.Notify(NotificationType.GC_VIP_DAILY_INFO, new object[]
			{
				pickedDailyVipLvls,
				vipLevelUpNeedMoney
			});
		}

		public static void GC_VIP_WEEK_INFO(List<int> buyedWeekVipLvls, long nextResetTimeSecs, string extraInfo)
		{
			VippackageModelLocator.Instance.UpdateWeekInfo(buyedWeekVipLvls, nextResetTimeSecs);
			// The weekly notice does carry nextResetTimeSecs, after the level list.
			NotificationManager.Instance.Notify(NotificationType.GC_VIP_WEEK_INFO, new object[]
			{
				buyedWeekVipLvls,
				nextResetTimeSecs
			});
		}

		public static void GC_PICK_VIP_REWARD(int vipLevel, string extraInfo)
		{
			// One claimed daily level goes through the single-argument UpdateDailyInfo overload.
			VippackageModelLocator.Instance.UpdateDailyInfo(vipLevel);
			NotificationManager.Instance.Notify(NotificationType.GC_PICK_VIP_REWARD, new object[]
			{
				vipLevel
			});
		}

		public static void GC_BUY_VIP_PACKAGE(int vipLevel, string extraInfo)
		{
			// One bought weekly package level goes through the single-argument UpdateWeekInfo
			// overload.
			VippackageModelLocator.Instance.UpdateWeekInfo(vipLevel);
			NotificationManager.Instance.Notify(NotificationType.GC_BUY_VIP_PACKAGE, new object[]
			{
				vipLevel
			});
		}
	}
}
