/*
 * Passes shop messages to ShopModelLocator and NotificationManager. Buy results and goods lists
 * update ShopModelLocator before notifying, so listeners see the new model. The refresh results
 * are only forwarded, with extraInfo kept in the payload.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Message.Handler
{
    public class StoreHandler
    {
        internal static void GC_REFRESH_X_SHOP_RESULT(System.Collections.Generic.List<GoodsItemData> goodsList, int leftRefreshCount, long nextResetTime, long listNextRefreshTime, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_REFRESH_X_SHOP_RESULT, goodsList, leftRefreshCount, nextResetTime,listNextRefreshTime,extraInfo);            
        }

        public static void GC_BUY_GOODS_RESULT(int shopType, int itemId, int itemCount, int currencyType, int cost, int goodsId, string extraInfo)
        {
            // Records the purchase by shop type and goods id; itemId is only forwarded.
            ShopModelLocator.Instance.UpdateBuyResult(shopType, goodsId, itemCount, extraInfo);
            NotificationManager.Instance.Notify(NotificationType.GC_BUY_GOODS_RESULT, shopType, itemId, itemCount, currencyType, cost, goodsId, extraInfo);
        }

        public static void GC_GOODS_LIST_RESULT(int shopType, System.Collections.Generic.List<GoodsItemData> goodsList, string extraInfo)
        {
            // Goods are added before the shop is marked as finished refreshing, and both happen
            // before listeners are told.
            ShopModelLocator.Instance.AddGoods(shopType, goodsList);
            ShopModelLocator.Instance.FinishRefresh(shopType);
            NotificationManager.Instance.Notify(NotificationType.GC_GOODS_LIST_RESULT, shopType, goodsList, extraInfo);
        }

        public static void GC_REFRESH_SIMPLE_STORE(int buyType, int restTimes, string extraInfo)
        {

        }

        public static void GC_REFRESH_SHOP_RESULT(int shopType, System.Collections.Generic.List<GoodsItemData> goodsList, int leftRefreshCount, long nextResetTime, long listNextRefreshTime, string extraInfo)
        {
            // Posts under GC_GOODS_LIST_RESULT with the refresh count and times added, without
            // touching ShopModelLocator. Listeners of that type therefore receive both this longer
            // payload and the one from GC_GOODS_LIST_RESULT; extraInfo is last in both.
            NotificationManager.Instance.Notify(NotificationType.GC_GOODS_LIST_RESULT, shopType, goodsList, leftRefreshCount, nextResetTime, listNextRefreshTime, extraInfo);
        }
    }
}
