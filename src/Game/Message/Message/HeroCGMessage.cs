/*
 * Builds and sends client-to-server requests for hero training, strengthening, promotion, locking,
 * composing, slot extension, lord-hero conversion, selling, fate and awakening. Each sender is a
 * static method that calls ResetBuffer, writes its arguments into MsgBuffer.Body in a fixed order,
 * and hands the buffer to SendPackage with its MessageType. All senders share the one inherited
 * MsgBuffer, so the reset must come before the writes and the send after them. The write order is
 * the wire layout the receiver parses, so a field cannot be reordered or retyped on one side
 * alone.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;


namespace Assets.Scripts.Game.Message.Message
{
    public class HeroCGMessage : GameMessage
    {
        public HeroCGMessage()
            : base()
        {
        }

        /// <summary>
        /// The body is only the hero's long UUID. The save, drop, improve, lock, fate, fate-item
        /// and awake requests below use this same one-field body and differ only in MessageType.
        /// </summary>
        public static void CG_REQ_TRAIN_HERO_INFO(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_REQ_TRAIN_HERO_INFO, MsgBuffer);
        }

        // 训练伙伴
        public static void CG_START_TRAIN_HERO(long heroUUID, byte trainType, byte trainCount)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            // Two bytes follow the UUID, so the body is long, byte, byte. For example, UUID 42
            // with type 1 and count 10 writes 42, then 1, then 10.
            MsgBuffer.Body.WriteByte(trainType);
            MsgBuffer.Body.WriteByte(trainCount);
            SendPackage(MessageType.CG_START_TRAIN_HERO, MsgBuffer);
        }

        // 保存训练结果
        public static void CG_SAVE_TRAIN_RESULT(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_SAVE_TRAIN_RESULT, MsgBuffer);
        }

        // 放弃训练结果
        public static void CG_DROP_TRAIN_RESULT(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_DROP_TRAIN_RESULT, MsgBuffer);
        }

        // 请求获得所有伙伴信息
        public static void CG_HEROS()
        {
            ResetBuffer();
            // The body is empty and the MessageType alone identifies the request, as with
            // CG_TOP_HERO_LIST and CG_HERO_ATLAS.
            SendPackage(MessageType.CG_HEROS, MsgBuffer);
        }

        // 伙伴强化
        public static void CG_HERO_STRENGTH(long heroUuid, byte strengthType, List<long> cardList, byte spiritStrengthTimes)
        {
            ResetBuffer();
            int i = 0;

            MsgBuffer.Body.WriteLong(heroUuid);
            MsgBuffer.Body.WriteByte(strengthType);

            // The card list is length-prefixed: a short count, then one long per card, so the
            // receiver knows how many longs to read before spiritStrengthTimes. A null cardList
            // throws here, before SendPackage is reached.
            MsgBuffer.Body.WriteShort(cardList.Count);
            for (i = 0; i < cardList.Count; i++)
            {
                MsgBuffer.Body.WriteLong(cardList[i]);
            }

            // spiritStrengthTimes must stay after the list. With cards [7, 9], the body is uuid,
            // type, 2, 7, 9, times.
            MsgBuffer.Body.WriteByte(spiritStrengthTimes);

            SendPackage(MessageType.CG_HERO_STRENGTH, MsgBuffer);
        }

        // 伙伴升阶
        public static void CG_HERO_IMPROVE(long heroUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUuid);
            SendPackage(MessageType.CG_HERO_IMPROVE, MsgBuffer);
        }

        // 伙伴锁定/解锁
        public static void CG_HERO_LOCK(long heroUuid)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUuid);
            SendPackage(MessageType.CG_HERO_LOCK, MsgBuffer);
        }

        // 伙伴合成
        public static void CG_HERO_COMPOSE(int heroTemplateId)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteInt(heroTemplateId);
            SendPackage(MessageType.CG_HERO_COMPOSE, MsgBuffer);
        }

        // 伙伴栏位扩充请求
        public static void CG_HERO_EXTEND(byte extendTimes)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteByte(extendTimes);
            SendPackage(MessageType.CG_HERO_EXTEND, MsgBuffer);
        }

        // 主公魂魄转换
        public static void CG_TOP_HERO_SWITCH_GOODILITY(int activeHeroTemplateId, int passiveHeroTemplateId)
        {
            ResetBuffer();
            // The active template id must be written before the passive one. The receiver cannot
            // tell them apart by type, since both are ints.
            MsgBuffer.Body.WriteInt(activeHeroTemplateId);
            MsgBuffer.Body.WriteInt(passiveHeroTemplateId);
            SendPackage(MessageType.CG_TOP_HERO_SWITCH_GOODILITY, MsgBuffer);
        }

        // 主公技能横版
        public static void CG_TOP_HERO_LIST()
        {
            ResetBuffer();
            SendPackage(MessageType.CG_TOP_HERO_LIST, MsgBuffer);
        }

        // 伙伴卖出
        public static void CG_HERO_SELL(List<long> heroUUIDs)
        {
            ResetBuffer();
            int i = 0;

            // This uses the same short-count-then-longs layout as the card list in
            // CG_HERO_STRENGTH. An empty list sends just a zero count.
            MsgBuffer.Body.WriteShort(heroUUIDs.Count);
            for (i = 0; i < heroUUIDs.Count; i++)
            {
                MsgBuffer.Body.WriteLong(heroUUIDs[i]);
            }

            SendPackage(MessageType.CG_HERO_SELL, MsgBuffer);
        }

        // 伙伴命魂信息
        public static void CG_REQ_HERO_FATE(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_REQ_HERO_FATE, MsgBuffer);
        }

        // 伙伴使用命魂道具
        public static void CG_USE_FATE_ITEM(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_USE_FATE_ITEM, MsgBuffer);
        }

        // 请求伙伴图鉴
        public static void CG_HERO_ATLAS()
        {
            ResetBuffer();
            SendPackage(MessageType.CG_HERO_ATLAS, MsgBuffer);
        }

        // 请求伙伴觉醒技能和觉醒道具信息
        public static void CG_HERO_AWAKE_INFO(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_HERO_AWAKE_INFO, MsgBuffer);
        }

        // 请求修改伙伴技能选项
        public static void CG_HERO_AWAKE_OPTION(long heroUUID)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            SendPackage(MessageType.CG_HERO_AWAKE_OPTION, MsgBuffer);
        }

        // 请求将觉醒道具添加到待选列表
        public static void CG_HERO_ADD_AWAKE_ITEM(long heroUUID, int itemIndex)
        {
            ResetBuffer();
            MsgBuffer.Body.WriteLong(heroUUID);
            MsgBuffer.Body.WriteInt(itemIndex);
            SendPackage(MessageType.CG_HERO_ADD_AWAKE_ITEM, MsgBuffer);
        }

        // 请求修改觉醒道具买卖标记
        public static void CG_HERO_AWAKE_ITEM_MARK(int itemId, int operType)
        {
            ResetBuffer();
            // Unlike the other awake requests, this body names no hero. It carries only the item
            // id and operType, as two ints.
            MsgBuffer.Body.WriteInt(itemId);
            MsgBuffer.Body.WriteInt(operType);
            SendPackage(MessageType.CG_HERO_AWAKE_ITEM_MARK, MsgBuffer);
        }
    }
}
