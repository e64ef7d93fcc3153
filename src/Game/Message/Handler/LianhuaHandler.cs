/*
 * Turns the server's resolve and rebirth results into flat lists of GetItemData rewards and
 * broadcasts them through NotificationManager, while the two RESULT handlers forward their raw
 * codes unchanged. Each GETS handler first appends currency entries, skipping zero amounts, then
 * one entry per item or hero in the order received. The equip variant also reads extra gold and
 * chip rewards from extraInfo as JSON. The rebirth variants send costGold as a second payload
 * element beside the list.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Refine;
using Assets.Scripts.Game.Net;


namespace Assets.Scripts.Game.Message.Handler
{
    public class LianhuaHandler:Property
    {
        /// <summary>
        /// For example, silver 500, heroSpirit 0, heroGodSpirit 20 and one item give three entries:
        /// silver 500, HEROGODSPIRIT 20, then the item.
        /// </summary>
        public static void GC_RESOVLE_HERO_GETS(Int32 silver, Int32 heroSpirit, Int32 heroGodSpirit, List<GameObjectParamData> itemInfos, List<GameObjectParamData> heroInfos, String extraInfo)
        {
            List<GetItemData> list = new List<GetItemData>();
            // The test is for nonzero, so a negative amount is still added.
            if (silver != 0)
            {
                // Silver entries set only Num and leave Type at its default value, in every GETS
                // handler.
                list.Add(new GetItemData() { Num = silver });
            }
            if (heroSpirit != 0)
            {
                list.Add(new GetItemData() { Type = GetItemType.HEROSPIRIT, Num = heroSpirit });
            }
            if (heroGodSpirit != 0)
            {
                list.Add(new GetItemData() { Type = GetItemType.HEROGODSPIRIT, Num = heroGodSpirit });
            }
            // itemInfos and heroInfos must not be null, or the foreach throws
            // NullReferenceException and no notification is sent.
            foreach (GameObjectParamData paramData in itemInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.ITEM , TemplateId = paramData.templateId, Num =paramData.count });
            }
            foreach (GameObjectParamData paramData in heroInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.HERO , TemplateId = paramData.templateId, Num = paramData.count});
            }
            NotificationManager.Instance.Notify(NotificationType.GC_RESOVLE_HERO_GETS,new Object[]{list});
        }

        public static void GC_RESOVLE_RESULT(Byte resolveType, Byte result, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_RESOVLE_RESULT, new Object[]{resolveType, result, extraInfo});   
        }
        
        public static void GC_RESOVLE_EQUIP_GETS(Int32 silver, Int32 prestige, List<GameObjectParamData> itemInfos, String extraInfo)
        {
            List<GetItemData> list = new List<GetItemData>();
            if (silver != 0)
            {
                list.Add(new GetItemData() { Num = silver });
            }
            if (prestige != 0)
            {
                list.Add(new GetItemData() { Type = GetItemType.PRESTIGE, Num = prestige });
            }
            foreach (GameObjectParamData paramData in itemInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.ITEM, TemplateId = paramData.templateId, Num = paramData.count });
            }
            // A null or empty extraInfo skips the JSON rewards, leaving only the silver, prestige
            // and item entries.
            if (!string.IsNullOrEmpty(extraInfo))
            {
                // If the JSON is not an object, the as-cast gives null and the ContainsKey call
                // below throws.
                Dictionary<string, object> dic = Json.Deserialize(extraInfo) as Dictionary<string, object>;

                if (dic.ContainsKey("GOLD"))
                {
                    // The GOLD value is the gold amount.
                    int goldAmount = Convert.ToInt32(dic["GOLD"]);
                    if (goldAmount > 0)
                    {
                        list.Add(new GetItemData() {Type = GetItemType.GOLD, Num = goldAmount});
                    }
                }
                if (dic.ContainsKey("CHIPS"))
                {
                    // CHIPS is read as comma-separated id:num pairs. For example, "101:3,205:0"
                    // yields one EQUIPFRAG entry, template 101 with Num 3, because the pair for
                    // 205 has zero count and is skipped.
                    string chips=dic["CHIPS"].ToString();
                    string[] chipNums = chips.Split(new char[]{','});
                    foreach (string chipNum in chipNums)
                    {
                        // A pair without ':' leaves data with one element, so data[1] throws
                        // IndexOutOfRangeException. An empty CHIPS string or a non-numeric part
                        // makes int.Parse throw FormatException. Either way Notify is never
                        // reached.
                        string[] data = chipNum.Split(new char[] { ':' });
                        int id = int.Parse(data[0]);
                        int num = int.Parse(data[1]);
                        if (num > 0)
                        {
                            list.Add(new GetItemData() {Type = GetItemType.EQUIPFRAG, TemplateId = id, Num = num});
                        }
                    }
                }
            }
            NotificationManager.Instance.Notify(NotificationType.GC_RESOVLE_EQUIP_GETS, new Object[] { list });
        }
		
		/// <summary>
		/// Rebirth reports no spirit currencies, and costGold travels beside the list rather than
		/// inside it.
		/// </summary>
		public static void GC_REBORN_HERO_GETS(Int32 silver, List<GameObjectParamData> itemInfos, List<GameObjectParamData> heroInfos, Int32 costGold , String extraInfo)
        {
            List<GetItemData> list = new List<GetItemData>();
            if (silver != 0)
            {
                list.Add(new GetItemData() { Num = silver });
            }
            foreach (GameObjectParamData paramData in itemInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.ITEM, TemplateId = paramData.templateId, Num = paramData.count });
            }
            foreach (GameObjectParamData paramData in heroInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.HERO, TemplateId = paramData.templateId, Num = paramData.count });
            }
            NotificationManager.Instance.Notify(NotificationType.GC_REBORN_HERO_GETS,new Object[]{list,costGold});
        }

        public static void GC_REBORN_RESULT(Byte resolveType, Byte result, String extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_REBORN_RESULT, new Object[]{resolveType, result, extraInfo});   
        }

        public static void GC_REBORN_TREASURE_GETS(Int32 silver, List<GameObjectParamData> treasureitemInfos, List<GameObjectParamData> itemInfos, Int32 costGold, String extraInfo)
        {
            List<GetItemData> list = new List<GetItemData>();
            if (silver != 0)
            {
                list.Add(new GetItemData() { Num = silver });
            }
            // Treasure items are listed before ordinary items, so listeners see them first.
            foreach (GameObjectParamData paramData in treasureitemInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.TREASUREITEM, TemplateId = paramData.templateId, Num = paramData.count });
            }

            foreach (GameObjectParamData paramData in itemInfos)
            {
                list.Add(new GetItemData() { Type = GetItemType.ITEM , TemplateId = paramData.templateId, Num = paramData.count });
            }
            NotificationManager.Instance.Notify(NotificationType.GC_REBORN_TREASURE_GETS, new Object[] { list, costGold });
        }

        internal static void GC_REBORN_AVATAR_GETS(Int32 silver, List<GameObjectParamData> itemInfos, Int32 costGold, String extraInfo)
        {
            // Unlike the other GETS handlers, no GetItemData list is built here: the raw itemInfos
            // list is forwarded between silver and costGold.
            NotificationManager.Instance.Notify(NotificationType.GC_REBORN_AVATAR_GETS,new Object[]{silver,itemInfos,costGold});
        }
    }
}
