/*
 * Static receivers for server item messages. Most of them write the change into the
 * ItemModelLocator singleton and then broadcast the NotificationType of the same name through
 * NotificationManager, passing their arguments as a positional Object[]. The model is updated
 * before the notification goes out, so a listener that reads ItemModelLocator while handling it
 * sees the new state. Some handlers only notify, and the two awake-item handlers only update the
 * model.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Net;


namespace Assets.Scripts.Game.Message.Handler
{
    public class ItemHandler:Property
    {
        /// <summary>
        /// The same items list given to UpdateBag is also placed in the payload, beside bagId and
        /// extraInfo.
        /// </summary>
        public static void GC_BAG_UPDATE(Byte bagId, List<CommonItemData> items, String extraInfo)
        {
            ItemModelLocator.Singleton.UpdateBag(bagId, items);
            NotificationManager.Instance.Notify(NotificationType.GC_BAG_UPDATE, new Object[]{bagId, items, extraInfo});   
        }
        
        public static void GC_ITEM_UPDATE(Byte bagId, CommonItemData item, String extraInfo)
        {
            // Both bag counts are read before UpdateItem runs, so RemindFlagManager receives the
            // sizes the bags had before this item change is applied.
            List<CommonItemData> dataList = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment);
            // A null list leaves the previously stored count unchanged rather than resetting it to
            // zero.
            if (dataList != null)
            {
                RemindFlagManager.Singleton.EquipBagListCount = dataList.Count;
            }
            List<CommonItemData> propsdataList = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Item);
            if (propsdataList != null)
            {
                RemindFlagManager.Singleton.BagListCount = propsdataList.Count;
            }
            ItemModelLocator.Singleton.UpdateItem(bagId, item);
            NotificationManager.Instance.Notify(NotificationType.GC_ITEM_UPDATE, new Object[]{bagId, item, extraInfo});   
        }
        
        public static void GC_RESET_CAPACITY(Byte bagId, short capacity, String extraInfo)
        {
        }
        
        /// <summary>
        /// The index is a slot within bagId, and the removal is applied before listeners are
        /// notified.
        /// </summary>
        public static void GC_REMOVE_ITEM(Byte bagId, short index, String extraInfo)
        {
            ItemModelLocator.Singleton.RemoveItem(bagId,index);
            NotificationManager.Instance.Notify(NotificationType.GC_REMOVE_ITEM, new Object[]{bagId, index, extraInfo});   
        }
        
        /// <summary>
        /// This is the bulk form, handing the whole chip list to AddEquipmentFrag, while
        /// GC_EQUIP_CHIP_UPDATE below passes one chip to UpdateEquipFrag.
        /// </summary>
        public static void GC_EQUIP_CHIPS(List<EquipChipInfoData> equipChips, String extraInfo)
        {
            ItemModelLocator.Singleton.AddEquipmentFrag(equipChips);
            NotificationManager.Instance.Notify(NotificationType.GC_EQUIP_CHIPS,new Object[]{equipChips, extraInfo});   
        }
        
        public static void GC_EQUIP_CHIP_UPDATE(EquipChipInfoData equipChip, String extraInfo)
        {
            ItemModelLocator.Singleton.UpdateEquipFrag(equipChip);
            NotificationManager.Instance.Notify(NotificationType.GC_EQUIP_CHIP_UPDATE,new Object[]{equipChip, extraInfo});   
        }
        
        /// <summary>
        /// The bag is always the Equipment bag, whatever the message holds. Only enhanceLvl is
        /// written to the model, while critCount and enhanceTimes reach listeners only through the
        /// payload.
        /// </summary>
        public static void GC_ENHANCE_EQUIP_SUCC(short index, short enhanceLvl, short critCount, short enhanceTimes, String extraInfo)
        {
            ItemModelLocator.Singleton.UpdateEquipLevel((byte)ItemManager.BagType.Equipment,index, enhanceLvl); 
            NotificationManager.Instance.Notify(NotificationType.GC_ENHANCE_EQUIP_SUCC, new Object[]{index, enhanceLvl, critCount, enhanceTimes, extraInfo});
        }
        
        public static void GC_EQUIP_REFINE_RESULT(int equipIndex, int refineLvl, int refineExp, String extraInfo)
        {
            // The int arguments are narrowed to short for UpdateEquipRefineLevel, and in the
            // default unchecked context a value above 32767 wraps, so 40000 becomes -25536. The
            // payload keeps the original ints and carries no extraInfo.
            ItemModelLocator.Singleton.UpdateEquipRefineLevel((byte)ItemManager.BagType.Equipment,(short)equipIndex, (short)refineLvl, (short)refineExp);
            NotificationManager.Instance.Notify(NotificationType.GC_EQUIP_REFINE_RESULT,new Object[]{equipIndex,refineLvl,refineExp});
        }

        public static void GC_WASH_EQUIP_INFO(short index, byte washStatus, List<WashPropertyInfoData> washAttrs, String extraInfo)
        {
        }
        
        public static void GC_LOCK_ITEM_SUCC(Byte bagId, short index, Byte operType, String extraInfo)
        {
        }
        
        /// <summary>
        /// No model change here; listeners get only extraInfo.
        /// </summary>
        public static void GC_COMPOSE_ITEM_SUCC(String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_COMPOSE_ITEM_SUCC,new Object[]{extraInfo});
        }
        
        public static void GC_SELL_EQUIP_RESULT(String extraInfo)
        {
            // The payload is an empty array, so listeners learn only that the sale finished.
            NotificationManager.Instance.Notify(NotificationType.GC_SELL_EQUIP_RESULT,new Object[]{});
        }

        internal static void GC_SELL_TREASURE_RESULT(String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_SELL_TREASURE_RESULT, new Object[] { });
        }
        
        public static void GC_TREASURE_CHIPS(List<TreasureChipInfoData> treasureChips, String extraInfo)
        {
        }
        
        public static void GC_TREASURE_CHIP_UPDATE(TreasureChipInfoData treasureChip, String extraInfo)
        {
        }
        
        public static void GC_ENHANCE_TREASURE_SUCC(short index, short enhanceLvl,int curExp,  String extraInfo)
        {
            // The Treasure bag is fixed here, and curExp is stored together with the new level.
            ItemModelLocator.Singleton.UpdateTreasureLevel((byte)ItemManager.BagType.Treasure, index, enhanceLvl,curExp); 

            NotificationManager.Instance.Notify(NotificationType.GC_ENHANCE_TREASURE_SUCC,
                                                new Object[] {index, enhanceLvl, curExp, extraInfo});
        }
        
        public static void GC_WASH_TREASURE_SUCC(short index, String extraInfo)
        {
            // Only the slot index arrives, so UpdateTreasureRefineLevel gets no level value from
            // this message.
            ItemModelLocator.Singleton.UpdateTreasureRefineLevel((byte)ItemManager.BagType.Treasure,index);

            NotificationManager.Instance.Notify(NotificationType.GC_WASH_TREASURE_SUCC, new Object[] {index,extraInfo});
        }
        
        public static void GC_BAG_CHECK_SIZE(Byte bagId, String extraInfo)
        {
            // BagFullHandler.Init runs before the notification, so whatever it sets up is in place
            // when listeners handle GC_BAG_CHECK_SIZE.
            BagFullHandler.Init();

            NotificationManager.Instance.Notify(NotificationType.GC_BAG_CHECK_SIZE, new object[] { bagId });
        }

        internal static void GC_AWAKE_ITEM_INFO(List<AwakeItemMsgInfoData> awakenItemList, string extraInfo)
        {
            // The awake-item handlers update the model without sending any notification.
            ItemModelLocator.Singleton.AddAwakeItems(awakenItemList);
        }

        internal static void GC_AWAKE_ITEM_UPDATE(List<AwakeItemMsgInfoData> awakenItemList, string extraInfo)
        {
            ItemModelLocator.Singleton.UpdateAwakeItem(awakenItemList);
        }

        internal static void GC_ENHANCE_AVATAR(String itemUuid, short enhanceLvl, String extraInfo)
        {
            // Fashion items are looked up by uuid string, not by bag and index.
            ItemModelLocator.Singleton.UpdateFashionLevel(itemUuid, enhanceLvl);
            NotificationManager.Instance.Notify(NotificationType.GC_ENHANCE_AVATAR,
                                                new Object[] {itemUuid, enhanceLvl});
        }

        internal static void GC_TREASURE_CASTING_SUCC(short index, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_TREASURE_CASTING_SUCC, new Object[] { index });
        }

        internal static void GC_TREASURE_SMELTING_SUCC(string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_TREASURE_SMELTING_SUCC, new Object[] { });
        }
        /// <summary>
        /// The payload holds index, exp and doubleHit in that order, and extraInfo is dropped.
        /// </summary>
        internal static void GC_EQUIP_STAR_ADD_EXP_SUCC(short index,int exp,bool doubleHit, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_EQUIP_STAR_ADD_EXP_SUCC, new Object[] {index,exp,doubleHit});
        }
        internal static void GC_EQUIP_STAR_UP_SUCC(short index,int starLevel, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_EQUIP_STAR_UP_SUCC, new Object[] {index,starLevel});
        }
    }
}
