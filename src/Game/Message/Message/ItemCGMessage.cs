/*
 * Builds and sends the client's bag and item requests to the server. Each static method calls
 * ResetBuffer on the shared static MsgBuffer, writes its arguments into MsgBuffer.Body in a fixed
 * order and width (byte, short, int or UTF string), and then passes the buffer to SendPackage with
 * the matching message type. The order and width of the writes is the wire layout, so the server
 * must read the fields back in the same sequence. Changing a parameter's type changes the byte
 * layout even when the name stays the same.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public  class ItemCGMessage : GameMessage
	{
        /**
         * 请求背包信息 
         * bagId 背包id
         */ 	 
    	public static void CG_REQ_BAGINFO(byte bagId){
            ResetBuffer();
            // bagId is sent as a single byte, so the request body for this message is one byte
            // long.
            MsgBuffer.Body.WriteByte(bagId);
            SendPackage(MessageType.CG_REQ_BAGINFO, MsgBuffer);
        }
	    /**
	     * 请求开启背包孔位
	     * bagId 背包id
	     */ 
    	public static void CG_OPEN_CAPACITY(byte bagId){
            ResetBuffer();
            MsgBuffer.Body.WriteByte(bagId);
            SendPackage(MessageType.CG_OPEN_CAPACITY, MsgBuffer);
        }
    	/**
    	 *  物品上锁
    	 *	 bagId 背包id
    	 *	 index 物品下标
    	 *	 operType 操作类型  锁定 1  解锁 2 
    	 */ 
    	public static void CG_LOCK_ITEM(byte bagId,short index,byte operType){
            ResetBuffer();
            MsgBuffer.Body.WriteByte(bagId);
            // The body layout is byte, short, byte. For example, bagId 1, index 3 and operType 1
            // (lock, per the doc comment) give a four-byte body: 1, then the two bytes of 3, then
            // 1.
            MsgBuffer.Body.WriteShort(index);
            MsgBuffer.Body.WriteByte(operType);
            SendPackage(MessageType.CG_LOCK_ITEM, MsgBuffer);
        }
        /**
         * 道具商店出售物品
         * bagId 背包id
         * index 物品下表
         * count 数量
         */ 
        public static void CG_SELL_ITEM(byte bagId,short index,short count){
            ResetBuffer();
            MsgBuffer.Body.WriteByte(bagId);
            MsgBuffer.Body.WriteShort(index);
            // The count is a short, so one request can ask to sell at most 32767 of an item.
            MsgBuffer.Body.WriteShort(count);
            SendPackage(MessageType.CG_SELL_ITEM, MsgBuffer);
        }
            /**
    	 *  请求使用物品
    	 *	 bagId 背包id
    	 *	 index 物品下标
    	 */ 
        public static void CG_USE_ITEM(byte bagId, short index, short count) {
            // A count short follows bagId and index, although the doc comment above lists only the
            // first two. This gives the same byte, short, short layout as CG_SELL_ITEM, and only
            // the message type tells the two requests apart.
            ResetBuffer();
            MsgBuffer.Body.WriteByte(bagId);
            MsgBuffer.Body.WriteShort(index);
            MsgBuffer.Body.WriteShort(count);
            SendPackage(MessageType.CG_USE_ITEM, MsgBuffer);
        }

        /**
         * 请求强化装备
         * @param index 装备位置
         * @param enhanceTimes 强化次数：1,5  
         */ 
        public static void CG_ENHANCE_EQUIP(short index, short enhanceTimes) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            MsgBuffer.Body.WriteShort(enhanceTimes);
            SendPackage(MessageType.CG_ENHANCE_EQUIP, MsgBuffer);
        }
        
	    /**
        * 请求强化宝物
        * @param index  道具位置
        * @param costItemIndexes  消耗的物品位置
        */ 
        public static void CG_ENHANCE_TREASURE (short index, List<short> costItemIndexes) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            // The entry count is written first so the server knows how many shorts follow. For
            // example, index 4 with cost indexes [7, 9] writes short 4, short 2, short 7, short 9.
            // An empty list writes a count of 0 and no entries, and a null list throws at Count
            // before anything is sent.
            MsgBuffer.Body.WriteShort(costItemIndexes.Count);
            for (int i = 0; i < costItemIndexes.Count; ++i) {
                MsgBuffer.Body.WriteShort(costItemIndexes[i]);
		    }
            SendPackage(MessageType.CG_ENHANCE_TREASURE, MsgBuffer);
        }
        
	    /**
	    *  开始洗炼
	    */ 
        public static void CG_START_WASH_TREASURE(short index) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            SendPackage(MessageType.CG_START_WASH_TREASURE, MsgBuffer);
        }

        /**
        * 请求合成道具
        */ 
        public static void CG_COMPOSE_ITEM(int itemId) {
            ResetBuffer();
            // The item id is a 32-bit int, unlike the short bag indexes used by most other
            // requests.
            MsgBuffer.Body.WriteInt(itemId);
            SendPackage(MessageType.CG_COMPOSE_ITEM, MsgBuffer);
        }

        /**
        * 请求升级装备
        * @param itemIndex 升级道具位置
        * @param itemCount 提升数量
        */ 
        public static void CG_EQUIP_REFINE(int itemIndex, int itemCount, int equipIndex) {
            ResetBuffer();
            // All three values are ints and are written in parameter order, so the equipment being
            // upgraded comes last after the material's position and amount.
            MsgBuffer.Body.WriteInt(itemIndex);
            MsgBuffer.Body.WriteInt(itemCount);
            MsgBuffer.Body.WriteInt(equipIndex);
            SendPackage(MessageType.CG_EQUIP_REFINE, MsgBuffer);
        }
        
	    /**
	    * 出售装备
	    * @param equipIndex 出售装备index  
	    */
        public static void CG_SELL_EQUIP(List<int> equipIndex) {
            ResetBuffer();
            // The count is a short but each entry is an int. For example, [5, 8] writes short 2,
            // int 5, int 8, which is ten bytes in all.
            MsgBuffer.Body.WriteShort(equipIndex.Count);
            for (int i = 0; i < equipIndex.Count; ++i) {
                MsgBuffer.Body.WriteInt(equipIndex[i]);
		    }
            SendPackage(MessageType.CG_SELL_EQUIP, MsgBuffer);
        }

	    /**
	    * 出售宝物
	    * @param treasureIndex 出售宝物index
	    */
        public static void CG_SELL_TREASURE(List<int> treasureIndex) {
            ResetBuffer();
            // The layout is the same as in CG_SELL_EQUIP, a short count followed by int entries,
            // and only the message type differs.
            MsgBuffer.Body.WriteShort(treasureIndex.Count);
            for (int i = 0; i < treasureIndex.Count; ++i) {
                MsgBuffer.Body.WriteInt(treasureIndex[i]);
		    }
            SendPackage(MessageType.CG_SELL_TREASURE, MsgBuffer);
        }
        
        /**
        * 请求展示神装
        */ 
        public static void CG_AWAKE_ITEM_INFO() {
            ResetBuffer();
            // Nothing is written to the body, so after the reset only the message type is sent.
            SendPackage(MessageType.CG_AWAKE_ITEM_INFO, MsgBuffer);
        }

        /**
        * 神装分解
        * @param itemId 神装itemId
        * @param itemCount 个数
        */ 
        public static void CG_AWAKE_ITEM_DECOMPOSE(int itemId, int itemCount) {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(itemId);
            MsgBuffer.Body.WriteInt(itemCount);
            SendPackage(MessageType.CG_AWAKE_ITEM_DECOMPOSE, MsgBuffer);
        }
        
        /**
        * 神装合成 
        * @param itemId 神装itemId
        */ 
        public static void CG_AWAKE_ITEM_COMPOSE_RECURSION(int itemId) {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(itemId);
            SendPackage(MessageType.CG_AWAKE_ITEM_COMPOSE_RECURSION, MsgBuffer);
        }
        
        /**
        * 捏脸道具使用
        */ 
        public static void CG_EQUIP_AVATAR (string itemUuid) {
			ResetBuffer();
			// The avatar item is identified by its uuid string rather than a bag index.
			// GC_ENHANCE_AVATAR returns the same kind of uuid.
			MsgBuffer.Body.WriteUTF(itemUuid);
			SendPackage(MessageType.CG_EQUIP_AVATAR, MsgBuffer);
        }
        
	    /**
	    * 捏脸道具升级
	    * @param itemUuid 升级道具uuid
	    */ 
        public static void CG_ENHANCE_AVATAR(string itemUuid) {
            ResetBuffer();
            MsgBuffer.Body.WriteUTF(itemUuid);
            SendPackage(MessageType.CG_ENHANCE_AVATAR, MsgBuffer);
        }
        
	    /**
	    * 宝物制造 
	    * @param index 制造宝物的碎片位置
	    */ 
        public static void CG_TREASURE_CASTING(short index) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            SendPackage(MessageType.CG_TREASURE_CASTING, MsgBuffer);
        }
        
	    /**
	    * 宝物熔炼 
	    * @param index 制造宝物的碎片位置
	    */ 
        public static void CG_TREASURE_SMELTING(short index, int targetTreasureTempId) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            // A short fragment position is followed by an int template id for the treasure to
            // produce.
            MsgBuffer.Body.WriteInt(targetTreasureTempId);
            SendPackage(MessageType.CG_TREASURE_SMELTING, MsgBuffer);
        }
        
	    /**
	    * 天赋增重 
	    * @param index 道具位置
	    * @param operType 操作类型(1-增加经验)
	    */ 
        public static void CG_EQUIP_STAR_ADD_EXP(short index, int operType) {
            ResetBuffer();
            MsgBuffer.Body.WriteShort(index);
            // operType is written as an int here, while CG_LOCK_ITEM writes its operType as a
            // byte.
            MsgBuffer.Body.WriteInt(operType);
            SendPackage(MessageType.CG_EQUIP_STAR_ADD_EXP, MsgBuffer);
        }
        
	    /**
	    * 天赋增重 
	    * @param index 道具位置
	    */ 
        public static void CG_EQUIP_STAR_UP(short index) {
            ResetBuffer();
            // The body is a single short index, the same layout as CG_START_WASH_TREASURE and
            // CG_TREASURE_CASTING. The message type alone selects the action.
            MsgBuffer.Body.WriteShort(index);
            SendPackage(MessageType.CG_EQUIP_STAR_UP, MsgBuffer);
        }
	}
}
