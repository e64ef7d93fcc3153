/*
 * Decodes the server's bag and item messages for the client. RegisterActions binds each message
 * type to the method of the same name. Each method reads fields in order from the incoming
 * MsgBuffer body, fills plain data objects, and passes them to the matching static ItemHandler
 * method. Reads are sequential, so a field read in the wrong order or with the wrong width shifts
 * every field after it. Every handler here ends by reading a UTF extraInfo string and forwarding
 * it to ItemHandler. Lists are sent as a short count followed by that many records.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.Data;


namespace Assets.Scripts.Game.Message.Message
{
	public  class ItemGCMessage : GameMessage
	{
     	public ItemGCMessage() {

        }

        /// <summary>
        /// Binds 24 server message types, each to the method of the same name. A new handler method
        /// must also be registered here before this class binds it to its message type.
        /// </summary>
        public override void RegisterActions() {
            Register(MessageType.GC_BAG_UPDATE, GC_BAG_UPDATE);
            Register(MessageType.GC_EQUIP_CHIPS, GC_EQUIP_CHIPS);
            Register(MessageType.GC_EQUIP_CHIP_UPDATE, GC_EQUIP_CHIP_UPDATE);
            Register(MessageType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            Register(MessageType.GC_RESET_CAPACITY, GC_RESET_CAPACITY);
            Register(MessageType.GC_LOCK_ITEM_SUCC, GC_LOCK_ITEM_SUCC);
            Register(MessageType.GC_REMOVE_ITEM, GC_REMOVE_ITEM);
            Register(MessageType.GC_ENHANCE_EQUIP_SUCC, GC_ENHANCE_EQUIP_SUCC);
            Register(MessageType.GC_TREASURE_CHIPS, GC_TREASURE_CHIPS);
            Register(MessageType.GC_TREASURE_CHIP_UPDATE, GC_TREASURE_CHIP_UPDATE);
            Register(MessageType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
            Register(MessageType.GC_WASH_TREASURE_SUCC, GC_WASH_TREASURE_SUCC);
            Register(MessageType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
            Register(MessageType.GC_EQUIP_REFINE_RESULT, GC_EQUIP_REFINE_RESULT);
            Register(MessageType.GC_SELL_EQUIP_RESULT, GC_SELL_EQUIP_RESULT);
            Register(MessageType.GC_SELL_TREASURE_RESULT, GC_SELL_TREASURE_RESULT);
            Register(MessageType.GC_BAG_CHECK_SIZE, GC_BAG_CHECK_SIZE);
            Register(MessageType.GC_AWAKE_ITEM_INFO, GC_AWAKE_ITEM_INFO);
            Register(MessageType.GC_AWAKE_ITEM_UPDATE, GC_AWAKE_ITEM_UPDATE);
            Register(MessageType.GC_ENHANCE_AVATAR, GC_ENHANCE_AVATAR);
            Register(MessageType.GC_TREASURE_CASTING_SUCC, GC_TREASURE_CASTING_SUCC);
            Register(MessageType.GC_TREASURE_SMELTING_SUCC, GC_TREASURE_SMELTING_SUCC);
            Register(MessageType.GC_EQUIP_STAR_ADD_EXP_SUCC, GC_EQUIP_STAR_ADD_EXP_SUCC);
            Register(MessageType.GC_EQUIP_STAR_UP_SUCC, GC_EQUIP_STAR_UP_SUCC);
        }

        /**
		 * 更新背包
		 */ 
	    public void GC_BAG_UPDATE(MsgBuffer data) {
            int i=0;
            int bagItemDataListInfoLen=0;
			// The message starts with the bag id byte and then a short item count. Each item
			// record is followed by the message-level extraInfo.
			byte bagId = data.Body.ReadByte();
            List<CommonItemData> bagItemDatas = new List<CommonItemData>();
            bagItemDataListInfoLen = data.Body.ReadShort();
            // Each item record holds fixed scalar fields, then three short-counted attribute lists
            // (base, special, wash), then the item's own extraInfo. GC_ITEM_UPDATE decodes the
            // same record, so a change to the layout must be made in both places.
            for(i=0;i<bagItemDataListInfoLen;i++){
                    // The new element is appended before its fields are filled. Because i equals
                    // the list's count before the Add, bagItemDatas[i] always refers to the object
                    // just added.
                    bagItemDatas.Add(new CommonItemData());
                    int dictionaryBaseAttrsLen = 0;
                    int dictionarySpecAttrsLen = 0;
                    int treasureItemDataListInfoWashAttrsLen = 0;
					
                    bagItemDatas[i].uuid = data.Body.ReadUTF();
                    bagItemDatas[i].index = data.Body.ReadShort();
                    bagItemDatas[i].templateId = data.Body.ReadInt();
                    bagItemDatas[i].itemType = data.Body.ReadByte();
                    bagItemDatas[i].count = data.Body.ReadShort();
                    bagItemDatas[i].level = data.Body.ReadShort();
                    bagItemDatas[i].curExp = data.Body.ReadInt();
                    bagItemDatas[i].refineLevel = data.Body.ReadShort();
                    bagItemDatas[i].refineExp = data.Body.ReadInt();
                    bagItemDatas[i].enhanceTotalCost = data.Body.ReadInt();
                    bagItemDatas[i].washLevel = data.Body.ReadShort();
                    bagItemDatas[i].wearIndex = data.Body.ReadByte();
                    bagItemDatas[i].lockStatus = data.Body.ReadByte();
                    List<AttrDescBaseData> baseAttrs = new List<AttrDescBaseData> ();
                    // Each attribute list has its own short count. A count of 0 reads nothing and
                    // leaves an empty list rather than null.
                    dictionaryBaseAttrsLen = data.Body.ReadShort();
                    // The inner loops use ii so that the outer index i still points at the current
                    // item.
                    for (int ii=0; ii < dictionaryBaseAttrsLen; ii++) {
                        baseAttrs.Add(new AttrDescBaseData());
                        baseAttrs[ii].key = data.Body.ReadShort();
                        baseAttrs[ii].mainValue = data.Body.ReadUTF();
                        baseAttrs[ii].extraInfo = data.Body.ReadUTF();
                    }
                    bagItemDatas[i].baseAttrs = baseAttrs;

                    List<AttrDescSpecData> specAttrs = new List<AttrDescSpecData> ();
                    dictionarySpecAttrsLen = data.Body.ReadShort();
                    for (int ii=0; ii < dictionarySpecAttrsLen; ii++) {
                        specAttrs.Add(new AttrDescSpecData());
                        specAttrs[ii].name = data.Body.ReadUTF();
                        specAttrs[ii].level = data.Body.ReadShort();
                        specAttrs[ii].value = data.Body.ReadUTF();
                        specAttrs[ii].extraInfo = data.Body.ReadUTF();
                    }
                    bagItemDatas[i].specAttrs = specAttrs;

                    List<WashEffectPropertyData> washAttrs = new List<WashEffectPropertyData> ();
                    treasureItemDataListInfoWashAttrsLen = data.Body.ReadShort();
                    for (int ii=0; ii < treasureItemDataListInfoWashAttrsLen; ii++) {
                        washAttrs.Add(new WashEffectPropertyData());
                        washAttrs[ii].effectPropKey = data.Body.ReadShort();
                        washAttrs[ii].effectPropVal = data.Body.ReadInt();
                        washAttrs[ii].effectMethod = data.Body.ReadByte();
                        washAttrs[ii].extraInfo= data.Body.ReadUTF();
                    }
                    bagItemDatas[i].washAttrs = washAttrs;
                    // This is the per-item extraInfo, read after the item's wash attributes, which
                    // is separate from the message-level string below.
                    bagItemDatas[i].extraInfo = data.Body.ReadUTF();
            }
            // For a bag with one item and no attributes, the reads after the item's lockStatus are
            // three zero shorts, then the item's extraInfo, then this message-level extraInfo.
            string  extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_BAG_UPDATE(bagId, bagItemDatas, extraInfo);
        }

        /**
		 * 装备碎片
		 */ 
		public void GC_EQUIP_CHIPS(MsgBuffer data) {
            var i=0 ;
            var equipChipInfoLen = 0;
            List<EquipChipInfoData> equipChipInfoList = new List<EquipChipInfoData>();
            // Each chip entry is an int templateId, an int count and a UTF extraInfo. A count of 2
            // reads two such entries before the trailing extraInfo.
            equipChipInfoLen = data.Body.ReadShort();
            for (i= 0; i < equipChipInfoLen; i++) {
                equipChipInfoList.Add(new EquipChipInfoData());
                equipChipInfoList[i].templateId = data.Body.ReadInt();
                equipChipInfoList[i].count = data.Body.ReadInt();
                equipChipInfoList[i].extraInfo = data.Body.ReadUTF();
            }
            string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_EQUIP_CHIPS(equipChipInfoList, extraInfo); 
		}

        /**
		 * 更新单个碎片信息
		 */
		public void GC_EQUIP_CHIP_UPDATE(MsgBuffer data) {
            // A single chip is encoded exactly like one element of the GC_EQUIP_CHIPS list and is
            // followed by the message-level extraInfo.
            EquipChipInfoData equipChipInfo = new EquipChipInfoData();
            equipChipInfo.templateId = data.Body.ReadInt();
            equipChipInfo.count = data.Body.ReadInt();
            equipChipInfo.extraInfo = data.Body.ReadUTF();
            string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_EQUIP_CHIP_UPDATE(equipChipInfo, extraInfo);
		}

        /**
		 * 更新单个道具
		 */ 
		public void GC_ITEM_UPDATE(MsgBuffer data) {
            // One i serves all three attribute loops. Each loop resets it to 0, and no outer item
            // index exists here.
            var i=0;
			// The record layout matches one item of GC_BAG_UPDATE, with the bag id in front and no
			// item count.
			byte bagId = data.Body.ReadByte();
            CommonItemData itemData = new CommonItemData();
            int dictionaryBaseAttrsLen = 0;
            int dictionarySpecAttrsLen = 0;
            int treasureItemDataListInfoWashAttrsLen = 0;

            itemData.uuid = data.Body.ReadUTF();
            itemData.index = data.Body.ReadShort();
            itemData.templateId = data.Body.ReadInt();
            itemData.itemType = data.Body.ReadByte();
            itemData.count = data.Body.ReadShort();
            itemData.level = data.Body.ReadShort();
            itemData.curExp = data.Body.ReadInt();
            itemData.refineLevel = data.Body.ReadShort();
            itemData.refineExp = data.Body.ReadInt();
            itemData.enhanceTotalCost = data.Body.ReadInt();
            itemData.washLevel = data.Body.ReadShort();
            itemData.wearIndex = data.Body.ReadByte();
            itemData.lockStatus = data.Body.ReadByte();
            List<AttrDescBaseData> baseAttrs = new List<AttrDescBaseData> ();
            dictionaryBaseAttrsLen = data.Body.ReadShort();
            for (i = 0; i < dictionaryBaseAttrsLen; i++) {
                baseAttrs.Add(new AttrDescBaseData());
                baseAttrs[i]. key = data.Body.ReadShort();
                baseAttrs[i]. mainValue = data.Body.ReadUTF();
                baseAttrs[i]. extraInfo = data.Body.ReadUTF();
            }
            itemData.baseAttrs = baseAttrs;

            List<AttrDescSpecData> specAttrs = new List<AttrDescSpecData> ();
            dictionarySpecAttrsLen = data.Body.ReadShort();
            for (i = 0; i < dictionarySpecAttrsLen; i++) {
                specAttrs.Add(new AttrDescSpecData());
                specAttrs[i].name = data.Body.ReadUTF();
                specAttrs[i].level = data.Body.ReadShort();
                specAttrs[i].value = data.Body.ReadUTF();
                specAttrs[i].extraInfo = data.Body.ReadUTF();
            }
            itemData.specAttrs = specAttrs;

            List<WashEffectPropertyData> washAttrs = new List<WashEffectPropertyData> ();
            treasureItemDataListInfoWashAttrsLen = data.Body.ReadShort();
            for (i = 0; i < treasureItemDataListInfoWashAttrsLen; i++) {
                washAttrs.Add(new WashEffectPropertyData());
                washAttrs[i]. effectPropKey = data.Body.ReadShort();
                washAttrs[i]. effectPropVal = data.Body.ReadInt();
                washAttrs[i]. effectMethod = data.Body.ReadByte();
                washAttrs[i].extraInfo = data.Body.ReadUTF();
            }
            itemData.washAttrs = washAttrs;
            itemData.extraInfo = data.Body.ReadUTF();
            // Two UTF strings end this message: the item's own extraInfo is read first, then the
            // message-level one.
            string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_ITEM_UPDATE(bagId,itemData,extraInfo);
		}

        /**
		 * 重置背包孔位信息
		 */ 
		public void GC_RESET_CAPACITY(MsgBuffer data) {
			byte bagId = data.Body.ReadByte();
			// The new capacity of the bag is read as a short.
			short capacity = data.Body.ReadShort();
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_RESET_CAPACITY(bagId,capacity,extraInfo);
		}

        /**
		 * 物品上锁成功
		 */ 
		public void GC_LOCK_ITEM_SUCC(MsgBuffer data) {
            byte bagId = data.Body.ReadByte();
			short index = data.Body.ReadShort();
            // operType comes back as a byte, the same width the CG_LOCK_ITEM request uses.
            byte operType = data.Body.ReadByte();
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_LOCK_ITEM_SUCC(bagId,index,operType,extraInfo);
		}

        /**
		 * 删除单个物品
		 */ 
		public void GC_REMOVE_ITEM(MsgBuffer data) {
			byte bagId = data.Body.ReadByte();
            // Only the bag and slot are sent, with no item data, so the handler works from the
            // position alone.
            short index = data.Body.ReadShort();
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_REMOVE_ITEM(bagId,index,extraInfo);
		}

        /**
		 * 强化装备成功 
		 */ 
		public void GC_ENHANCE_EQUIP_SUCC(MsgBuffer data) {
			// The order of fields is index, enhance level, crit count, enhance times, all as shorts.
			short index = data.Body.ReadShort();
            short enhanceLvl       = data.Body.ReadShort();
            short critCount = data.Body.ReadShort();
            short enhanceTimes = data.Body.ReadShort();
			string     extraInfo   = data.Body.ReadUTF();
			// The four shorts are passed on in the order they were read.
			ItemHandler.GC_ENHANCE_EQUIP_SUCC(index,enhanceLvl,critCount,enhanceTimes,extraInfo);
		}

        /**
		 * 宝物碎片信息
		 */ 
		public void GC_TREASURE_CHIPS(MsgBuffer data) {
			int i = 0;
            int treasureChipInfoLen = 0;
            List<TreasureChipInfoData> treasureChipInfoList = new List<TreasureChipInfoData>();
            // The layout matches GC_EQUIP_CHIPS, but each entry is stored as a
            // TreasureChipInfoData.
            treasureChipInfoLen = data.Body.ReadShort();
            for (i = 0; i < treasureChipInfoLen; i++) {
                treasureChipInfoList.Add(new TreasureChipInfoData());
                treasureChipInfoList[i].templateId = data.Body.ReadInt();
                treasureChipInfoList[i].count = data.Body.ReadInt();
                treasureChipInfoList[i].extraInfo = data.Body.ReadUTF();
            }
            string       extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_TREASURE_CHIPS(treasureChipInfoList,extraInfo); 
		}

        /**
		 * 宝物碎片更新 
		 */ 
		public void GC_TREASURE_CHIP_UPDATE(MsgBuffer data) {
			// The single-entry layout matches one element of GC_TREASURE_CHIPS.
			TreasureChipInfoData treasureChipInfo = new TreasureChipInfoData();
            treasureChipInfo.templateId = data.Body.ReadInt();
            treasureChipInfo.count = data.Body.ReadInt();
            treasureChipInfo.extraInfo = data.Body.ReadUTF();
			string     extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_TREASURE_CHIP_UPDATE(treasureChipInfo,extraInfo); 
		}
        /**
		 * 强化宝物 
		 */ 
		public void GC_ENHANCE_TREASURE_SUCC(MsgBuffer data) {
			short index = data.Body.ReadShort();
			short enhanceLvl       = data.Body.ReadShort();
			// The current exp arrives as an int here, while the index and level are shorts.
			int curExp        = data.Body.ReadInt();
			string extraInfo   = data.Body.ReadUTF();
			ItemHandler.GC_ENHANCE_TREASURE_SUCC(index,enhanceLvl,curExp,extraInfo);
		}

        /**
		 * 洗练宝物 
		 */ 
		public void GC_WASH_TREASURE_SUCC(MsgBuffer data) {
			// Only the treasure's position is returned, with no wash results in the body.
			short index   = data.Body.ReadShort();
			string extraInfo   = data.Body.ReadUTF();
			ItemHandler.GC_WASH_TREASURE_SUCC(index,extraInfo);
		}

        /**
		* 合成道具  
		*/ 
		public void GC_COMPOSE_ITEM_SUCC(MsgBuffer data) {
			// The body holds nothing but extraInfo.
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_COMPOSE_ITEM_SUCC(extraInfo);
		}

        /**
		* 升级装备 
		*/
		public void GC_EQUIP_REFINE_RESULT (MsgBuffer data) {
            // All three values are ints, matching the int widths that CG_EQUIP_REFINE sends.
            int equipIndex = data.Body.ReadInt();
			int refineLvl = data.Body.ReadInt();
			int refineExp = data.Body.ReadInt();
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_EQUIP_REFINE_RESULT(equipIndex, refineLvl, refineExp, extraInfo);
		}

        /**
		* 出售装备
		*/
		public void GC_SELL_EQUIP_RESULT (MsgBuffer data) {
			// The sale result carries no data besides extraInfo, which is also true of the
			// treasure sale below.
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_SELL_EQUIP_RESULT(extraInfo);
		}
        
	    /**
		* 出售宝物
		*/
		public void GC_SELL_TREASURE_RESULT(MsgBuffer data){
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_SELL_TREASURE_RESULT(extraInfo);
		}
        
	    /**
		* 通知客户端检查背包孔
		*/
		public void GC_BAG_CHECK_SIZE (MsgBuffer data) {
			// The bag id is a byte, matching the width used by the bag requests.
			byte bagId = data.Body.ReadByte();
			string  extraInfo = data.Body.ReadUTF();
            ItemHandler.GC_BAG_CHECK_SIZE(bagId, extraInfo);
		}

        /**
		* 获取12层技能提升装备信息
		*/
		public void GC_AWAKE_ITEM_INFO(MsgBuffer data) {
			int i = 0;
            int awakeMsgInfoLen = 0;
            List<AwakeItemMsgInfoData> awakeItemMsgInfoList = new List<AwakeItemMsgInfoData>();
            // GC_AWAKE_ITEM_INFO and GC_AWAKE_ITEM_UPDATE decode an identical layout: a short
            // count of int templateId, int count, UTF extraInfo entries. They differ only in which
            // ItemHandler method receives the list.
            awakeMsgInfoLen = data.Body.ReadShort();
            for (i = 0; i < awakeMsgInfoLen; i++) {
                awakeItemMsgInfoList.Add(new AwakeItemMsgInfoData());
                awakeItemMsgInfoList[i].templateId = data.Body.ReadInt();
                awakeItemMsgInfoList[i].count = data.Body.ReadInt();
                awakeItemMsgInfoList[i].extraInfo = data.Body.ReadUTF();
            }
            string       extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_AWAKE_ITEM_INFO(awakeItemMsgInfoList,  extraInfo); 
		}

        /**
		* 分解或者合成 12层技能提升装备成功
		*/
		public void GC_AWAKE_ITEM_UPDATE(MsgBuffer data) {
			int i = 0;
            int awakeMsgInfoLen = 0;
            List<AwakeItemMsgInfoData> awakeItemMsgInfoList = new List<AwakeItemMsgInfoData>();
            // This uses the same per-entry reads as GC_AWAKE_ITEM_INFO, so a layout change must be
            // applied to both methods.
            awakeMsgInfoLen = data.Body.ReadShort();
            for (i = 0; i < awakeMsgInfoLen; i++) {
                awakeItemMsgInfoList.Add(new AwakeItemMsgInfoData());
                awakeItemMsgInfoList[i].templateId = data.Body.ReadInt();
                awakeItemMsgInfoList[i].count = data.Body.ReadInt();
                awakeItemMsgInfoList[i].extraInfo = data.Body.ReadUTF();
            }
            string       extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_AWAKE_ITEM_UPDATE(awakeItemMsgInfoList, extraInfo); 
		}
        
	    /**
		* 捏脸道具升级
		*/
		public void GC_ENHANCE_AVATAR(MsgBuffer data) {
			// The avatar item is identified by its uuid string, as in the CG_ENHANCE_AVATAR
			// request, followed by its new level as a short.
			string itemUuid = data.Body.ReadUTF();
			short enhanceLvl = data.Body.ReadShort();
			string extraInfo  = data.Body.ReadUTF();
			ItemHandler.GC_ENHANCE_AVATAR(itemUuid,enhanceLvl,extraInfo); 
		}

        /**
		* 宝物制造成功 
		*/
		public void GC_TREASURE_CASTING_SUCC(MsgBuffer data) {
			// Only the position of the produced treasure is read before extraInfo.
			short index = data.Body.ReadShort();
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_TREASURE_CASTING_SUCC(index,extraInfo); 
		}

        /**
		* 宝物熔炼成功
		*/
		public void GC_TREASURE_SMELTING_SUCC(MsgBuffer data) {
			// Smelting success carries no data besides extraInfo.
			string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_TREASURE_SMELTING_SUCC(extraInfo); 
		}
        
	    /**
		* 天赋增重成功
		*/
		public void GC_EQUIP_STAR_ADD_EXP_SUCC(MsgBuffer data) {
            short index = data.Body.ReadShort();
			// The experience value is read as a 32-bit int after the short position.
			int exp = data.Body.ReadInt();
            // doubleHit is read as a boolean between the level and extraInfo, so this layout differs
            // from GC_EQUIP_STAR_UP_SUCC.
            bool doubleHit = data.Body.ReadBoolean();
            string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_EQUIP_STAR_ADD_EXP_SUCC(index,exp, doubleHit, extraInfo); 
		}
        
	    /**
		* 天赋归零成功
		*/
		public void GC_EQUIP_STAR_UP_SUCC(MsgBuffer data) {
            // starLevel is an int, and extraInfo follows it directly with no boolean in between.
            short index = data.Body.ReadShort();
			int starLevel = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
			ItemHandler.GC_EQUIP_STAR_UP_SUCC(index,starLevel, extraInfo); 
		}
	}
}
