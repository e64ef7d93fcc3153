/*
 * Handles payment server messages. Three of them, the iOS charge check, the order id and the new
 * charge list, forward their values as NotificationManager events without storing them. The other
 * handlers have empty bodies, so those messages are accepted without any effect.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Handler
{
	public class ChargeHandler
	{
		public static void GC_IOS_CHARGE_KINDS(List<string> chargeKinds, string extraInfo)
		{
		}
		
		public static void GC_IOS_CHARGE_CHECK(string checkMsg, bool pass, string productId, string transcationId, string extraInfo)
		{
			// The check message, pass flag, product id and transaction id all travel only in the
			// event; nothing is kept here.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_IOS_CHARGE_CHECK, new object[]
			{
				checkMsg,
				pass,
				productId,
				transcationId,
				extraInfo
			});
		}
		
		public static void GC_PAY_URL_RESPONSE(string url, string extraInfo)
		{
		}
		
		public static void GC_ACCOUNT_BALANCE(int balance, string extraInfo)
		{
		}
		
		public static void GC_CHARGE_LIST(int platformId, List<ChargeInfoData> charges, string extraInfo)
		{
		}
		
		public static void GC_ORDER_ID(string orderId, string token, string extraInfo)
		{
			// The order id and token exist only in this event's arguments, so a listener has to
			// capture them when it fires.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_ORDER_ID, new object[]
			{
				orderId,
				token,
				extraInfo
			});
		}
		
		public static void GC_PLATFORM_RECIEPT_VERIFY_RESULT(int platformId, string itemId, string fullData, string extraInfo)
		{
		}
		
		public static void GC_TW_MYCARD_CHARGE_INFO(string uid, string orderId, string extraInfo)
		{
		}
		
		public static void GC_NEW_CHARGE_LIST(int platformId, List<ChargeInfoData> charges, string extraInfo)
		{
			// The charges are forwarded together with their platform id and are not stored.
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_NEW_CHARGE_LIST, new object[]
			{
				platformId,
				charges
			});
		}
	}
}
