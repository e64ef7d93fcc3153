/*
 * Relays wish tree messages to the UI without storing any state. Each handler packs its arguments
 * into an object array and notifies under a string equal to its own method name. Listeners read
 * the payload by position, so the order of entries in each array is part of the contract. Adding,
 * dropping or reordering an entry shifts every later index that a listener reads.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Handler
{
	public class WishtreeHandler : Property
	{
		/// <summary>
		/// Payload in parameter order, with extraInfo last at index 6.
		/// </summary>
		public static void GC_WISH_TREE_INFO(WishTreeCommonData wishTreeCommonInfo, List<WishTreePackageData> packageList, int pickNeedGold, int leftRefreshTimes, int refreshNeedGold, int pickAllNeedGold, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_INFO", new object[]
			{
				wishTreeCommonInfo,
				packageList,
				pickNeedGold,
				leftRefreshTimes,
				refreshNeedGold,
				pickAllNeedGold,
				extraInfo
			});
		}

		/// <summary>
		/// Carries the common state plus rank entries typed as ConsumeActivityRankInfoData, with
		/// extraInfo last.
		/// </summary>
		public static void GC_WISH_TREE_INFO_RECEIVE_STATE(WishTreeCommonData wishTreeCommonInfo, List<ConsumeActivityRankInfoData> wishTreeRankInfo, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_INFO_RECEIVE_STATE", new object[]
			{
				wishTreeCommonInfo,
				wishTreeRankInfo,
				extraInfo
			});
		}

		/// <summary>
		/// Unlike the info notice, this payload starts with the result byte and the picked package
		/// ids, and leaves out extraInfo.
		/// </summary>
		public static void GC_WISH_TREE_PICK(byte result, List<int> packageId, WishTreeCommonData wishTreeCommonInfo, int pickNeedGold, int leftRefreshTimes, int refreshNeedGold, int pickAllNeedGold, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_PICK", new object[]
			{
				result,
				packageId,
				wishTreeCommonInfo,
				pickNeedGold,
				leftRefreshTimes,
				refreshNeedGold,
				pickAllNeedGold
			});
		}

		public static void GC_WISH_TREE_REFRESH(byte result, List<WishTreePackageData> packageList, int pickNeedGold, int leftRefreshTimes, int refreshNeedGold, int pickAllNeedGold, string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_REFRESH", new object[]
			{
				result,
				packageList,
				pickNeedGold,
				leftRefreshTimes,
				refreshNeedGold,
				pickAllNeedGold,
				pickAllNeedGold,
				extraInfo
			});
		}

		/// <summary>
		/// The payload holds only extraInfo, at index 0.
		/// </summary>
		public static void GC_WISH_TREE_INFO_OVER(string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_INFO_OVER", new object[]
			{
				extraInfo
			});
		}

		public static void GC_WISH_TREE_PACKAGE_NUMBERS(int packageColor, int packageNumber, string extraInfo)
		{
			// Color and count of packages, then extraInfo.
			NotificationManager.Instance.Notify("GC_WISH_TREE_PACKAGE_NUMBERS", new object[]
			{
				packageColor,
				packageNumber,
				extraInfo
			});
		}

		/// <summary>
		/// Only extraInfo is passed on, at index 0.
		/// </summary>
		public static void GC_WISH_TREE_STATE_CHANGED(string extraInfo)
		{
			NotificationManager.Instance.Notify("GC_WISH_TREE_STATE_CHANGED", new object[]
			{
				extraInfo
			});
		}
	}
}
