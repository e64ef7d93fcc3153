/*
 * Decodes server-to-client hero messages and forwards the parsed values to Handler.HeroHandler.
 * RegisterActions pairs each GC MessageType with one parser below through Register. Each parser
 * reads MsgBuffer.Body field by field, in the exact order the server wrote them, and builds lists
 * or data objects such as HeroData. It then calls the HeroHandler method of the same name. Lists
 * always arrive as a short count followed by that many entries, and every parser finishes by
 * reading a trailing UTF string, extraInfo, before the hand-off. A parser that reads one field too
 * many or too few shifts every later read in that message.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class HeroGCMessage : GameMessage
    {
        public HeroGCMessage()
            : base()
        {
        }

        /// <summary>
        /// Registers all seventeen parsers in this class, one per MessageType.
        /// </summary>
        public override void RegisterActions()
        {
            // 返回伙伴训练信息
            Register(MessageType.GC_TRAIN_HERO_INFO, GC_TRAIN_HERO_INFO);

            // 伙伴信息
            Register(MessageType.GC_HEROS, GC_HEROS);

            // 强化伙伴成功
            Register(MessageType.GC_HERO_STRENGTH_SUCC, GC_HERO_STRENGTH_SUCC);

            // 伙伴升阶成功
            Register(MessageType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);

            // 伙伴锁定/解锁成功
            Register(MessageType.GC_HERO_LOCK_SUCC, GC_HERO_LOCK_SUCC);

            // 新增伙伴
            Register(MessageType.GC_HERO_ADD, GC_HERO_ADD);

            // 移除伙伴
            Register(MessageType.GC_HERO_DEL, GC_HERO_DEL);

            // 伙伴合成成功
            Register(MessageType.GC_HERO_COMPOSE_SUCC, GC_HERO_COMPOSE_SUCC);

            // 主公魂魄转换结果
            Register(MessageType.GC_TOP_HERO_SWITCH_GOODILITY_RESULT, GC_TOP_HERO_SWITCH_GOODILITY_RESULT);

            // 主公技能横版
            Register(MessageType.GC_TOP_HERO_LIST_RESULT, GC_TOP_HERO_LIST_RESULT);

            // 伙伴卖出结果
            Register(MessageType.GC_HERO_SELL_RESULT, GC_HERO_SELL_RESULT);

            // 伙伴命魂信息
            Register(MessageType.GC_HERO_FATE_INFO, GC_HERO_FATE_INFO);

            // 伙伴图鉴信息
            Register(MessageType.GC_HERO_ATLAS, GC_HERO_ATLAS);

            // 伙伴将魂数量更新
            Register(MessageType.GC_HERO_SPIRIT_UPDATE, GC_HERO_SPIRIT_UPDATE);

            // 伙伴觉醒信息
            Register(MessageType.GC_HERO_AWAKE_INFO, GC_HERO_AWAKE_INFO);

            // 觉醒道具列表
            Register(MessageType.GC_HERO_AWAKE_ITEM_LIST, GC_HERO_AWAKE_ITEM_LIST);

            // 修改觉醒道具买卖标记成功
            Register(MessageType.GC_HERO_AWAKE_ITEM_MARK_SUCC, GC_HERO_AWAKE_ITEM_MARK_SUCC);
        }

        public void GC_TRAIN_HERO_INFO(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            long heroUUID = data.Body.ReadLong();

            byte trainCount = data.Body.ReadByte();

            List<WashPropertyInfoData> washGrowingList = new List<WashPropertyInfoData>();

            // Each record is a key (short), then value, maxValue and addValue (ints), then its own
            // UTF extraInfo. The record's string must be read inside the loop, or the next
            // record's key would be taken from its bytes.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                // The fresh object is added before it is filled so that washGrowingList[i] can
                // address it; the list starts empty and grows by one per pass.
                washGrowingList.Add(new WashPropertyInfoData());
                washGrowingList[i].key = data.Body.ReadShort();
                washGrowingList[i].value = data.Body.ReadInt();
                washGrowingList[i].maxValue = data.Body.ReadInt();
                washGrowingList[i].addValue = data.Body.ReadInt();
                washGrowingList[i].extraInfo = data.Body.ReadUTF();
            }

            // The message-level extraInfo comes after the whole list and is separate from the
            // per-record strings.
            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_TRAIN_HERO_INFO(heroUUID, trainCount, washGrowingList, extraInfo);
        }

        public void GC_HEROS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            // Each hero record holds uuid (long), then templateId, improveLevel, level, exp and
            // fateLevel (ints), locked (bool) and teamPosition (byte). Then come a short-counted
            // list of awake flags, a short-counted list of int properties, and the hero's own
            // extraInfo. GC_HERO_ADD parses the identical record, so any layout change must be
            // made in both.
            List<HeroData> heroList = new List<HeroData>();

            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroList.Add(new HeroData());

                // j is shared by both inner loops and reset by each for-initializer, so it never
                // carries over from the awake flags into the properties.
                int j = 0;

                heroList[i].uuid = data.Body.ReadLong();
                heroList[i].templateId = data.Body.ReadInt();
                heroList[i].improveLevel = data.Body.ReadInt();
                heroList[i].level = data.Body.ReadInt();
                heroList[i].exp = data.Body.ReadInt();
                heroList[i].fateLevel = data.Body.ReadInt();
                heroList[i].locked = data.Body.ReadBoolean();
                heroList[i].teamPosition = data.Body.ReadByte();

                // 觉醒效果
                List<bool> awakeAbility = new List<bool>();
                // A zero count leaves awakeAbility empty, but the hero still gets a non-null list.
                int count1 = data.Body.ReadShort();
                for (j = 0; j < count1; j++)
                {
                    awakeAbility.Add(data.Body.ReadBoolean());
                }
                heroList[i].awakeAbility = awakeAbility;
                

                // 伙伴属性
                List<KeyValuePairIntData> intProperties = new List<KeyValuePairIntData>();
                int count2 = data.Body.ReadShort();
                for (j = 0; j < count2; j++)
                {
                    intProperties.Add(new KeyValuePairIntData());
                    intProperties[j].key = data.Body.ReadInt();
                    intProperties[j].value = data.Body.ReadInt();
                    intProperties[j].extraInfo = data.Body.ReadUTF();
                }
                heroList[i].intProperties = intProperties;

                heroList[i].extraInfo = data.Body.ReadUTF();
            }

            // 伙伴将魂信息
            List<HeroSpiritInfoData> heroSpiritInfoList = new List<HeroSpiritInfoData>();
            // The spirit list begins right after the last hero's extraInfo. With zero heroes, this
            // short is read right after the hero count. Each entry is templateId, count,
            // extraInfo.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroSpiritInfoList.Add(new HeroSpiritInfoData());
                heroSpiritInfoList[i].templateId = data.Body.ReadInt();
                heroSpiritInfoList[i].count = data.Body.ReadInt();
                heroSpiritInfoList[i].extraInfo = data.Body.ReadUTF();
            }

            string extraInfo = data.Body.ReadUTF();

            // Both lists and the trailing string go to HeroHandler together, so the roster and
            // spirit counts arrive in one call.
            Handler.HeroHandler.GC_HEROS(heroList, heroSpiritInfoList, extraInfo);
        }

        public void GC_HERO_STRENGTH_SUCC(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            long heroUUID = data.Body.ReadLong();

            byte strengthType = data.Body.ReadByte();

            // The reply carries the UUID, strength type and card list in the same order that
            // CG_HERO_STRENGTH sends them. It has no spirit-times byte; extraInfo follows the list
            // directly.
            List<long> cardList = new List<long>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                cardList.Add(data.Body.ReadLong());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_STRENGTH_SUCC(heroUUID, strengthType, cardList, extraInfo);
        }

        public void GC_HERO_IMPROVE_SUCC(MsgBuffer data)
        {
            long heroUUID = data.Body.ReadLong();

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_IMPROVE_SUCC(heroUUID, extraInfo);
        }

        public void GC_HERO_LOCK_SUCC(MsgBuffer data)
        {
            // The body is the UUID, a boolean locked flag and extraInfo, all forwarded without
            // checks.
            long heroUUID = data.Body.ReadLong();

            bool locked = data.Body.ReadBoolean();

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_LOCK_SUCC(heroUUID, locked, extraInfo);
        }

        public void GC_HERO_ADD(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            // This uses the same hero-record layout as GC_HEROS but has no spirit list after the
            // heroes, so the message-level extraInfo follows the last hero directly.
            List<HeroData> heroList = new List<HeroData>();

            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroList.Add(new HeroData());

                int j = 0;

                heroList[i].uuid = data.Body.ReadLong();
                heroList[i].templateId = data.Body.ReadInt();
                heroList[i].improveLevel = data.Body.ReadInt();
                heroList[i].level = data.Body.ReadInt();
                heroList[i].exp = data.Body.ReadInt();
                heroList[i].fateLevel = data.Body.ReadInt();
                heroList[i].locked = data.Body.ReadBoolean();
                heroList[i].teamPosition = data.Body.ReadByte();

                // 觉醒效果
                List<bool> awakeAbility = new List<bool>();
                int count1 = data.Body.ReadShort();
                for (j = 0; j < count1; j++)
                {
                    awakeAbility.Add(data.Body.ReadBoolean());
                }
                heroList[i].awakeAbility = awakeAbility;

                // 伙伴属性
                List<KeyValuePairIntData> intProperties = new List<KeyValuePairIntData>();
                int count2 = data.Body.ReadShort();
                for (j = 0; j < count2; j++)
                {
                    intProperties.Add(new KeyValuePairIntData());
                    intProperties[j].key = data.Body.ReadInt();
                    intProperties[j].value = data.Body.ReadInt();
                    intProperties[j].extraInfo = data.Body.ReadUTF();
                }
                heroList[i].intProperties = intProperties;

                heroList[i].extraInfo = data.Body.ReadUTF();
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_ADD(heroList, extraInfo);
        }

        public void GC_HERO_DEL(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            List<long> heroUUIDs = new List<long>();

            // A short count is followed by that many UUIDs. A zero count yields an empty list,
            // which is passed on unchanged.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroUUIDs.Add(data.Body.ReadLong());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_DEL(heroUUIDs, extraInfo);
        }

        public void GC_HERO_COMPOSE_SUCC(MsgBuffer data)
        {
            // Four fixed fields and no list: UUID, template id, star, then extraInfo.
            long heroUUID = data.Body.ReadLong();
            int heroTemplateId = data.Body.ReadInt();
            int heroStar = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_COMPOSE_SUCC(heroUUID, heroTemplateId, heroStar, extraInfo);
        }

        public void GC_TOP_HERO_SWITCH_GOODILITY_RESULT(MsgBuffer data)
        {
            // errorCode is read first, but the six ints and the string that follow are still read
            // and forwarded whatever its value. No branch here depends on it.
            int errorCode = data.Body.ReadInt();
            int oldActiveHeroTid = data.Body.ReadInt();
            int oldActiveHeroLevel = data.Body.ReadInt();
            int oldActiveHeroExp = data.Body.ReadInt();
            int oldPassiveHeroLevel = data.Body.ReadInt();
            int oldPassiveHeroExp = data.Body.ReadInt();
            int cost = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_TOP_HERO_SWITCH_GOODILITY_RESULT(errorCode, oldActiveHeroTid, oldActiveHeroLevel, oldActiveHeroExp, oldPassiveHeroLevel, oldPassiveHeroExp, cost, extraInfo);
        }

        public void GC_TOP_HERO_LIST_RESULT(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            List<TopHeroData> topHeroList = new List<TopHeroData>();

            // Each lord-hero entry is templateId, level and exp (ints), followed by its own
            // extraInfo.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                topHeroList.Add(new TopHeroData());

                topHeroList[i].templateId = data.Body.ReadInt();
                topHeroList[i].level = data.Body.ReadInt();
                topHeroList[i].exp = data.Body.ReadInt();
                topHeroList[i].extraInfo = data.Body.ReadUTF();
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_TOP_HERO_LIST_RESULT(topHeroList, extraInfo);
        }

        public void GC_HERO_SELL_RESULT(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            // addGold comes before the UUID list here, unlike GC_HERO_DEL, which starts with the
            // count.
            int addGold = data.Body.ReadInt();

            List<long> heroUUIDs = new List<long>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroUUIDs.Add(data.Body.ReadLong());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_SELL_RESULT(addGold, heroUUIDs, extraInfo);
        }

        public void GC_HERO_FATE_INFO(MsgBuffer data)
        {
            long heroUUID = data.Body.ReadLong();

            // fateLevel is a single int, the same type as the fateLevel field inside each hero
            // record.
            int fateLevel = data.Body.ReadInt();

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_FATE_INFO(heroUUID, fateLevel, extraInfo);
        }

        public void GC_HERO_ATLAS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            List<int> heroTidList = new List<int>();

            // Atlas entries are bare int template ids with no per-entry string.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                heroTidList.Add(data.Body.ReadInt());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_ATLAS(heroTidList, extraInfo);
        }

        public void GC_HERO_SPIRIT_UPDATE(MsgBuffer data)
        {
            // Two UTF strings are read in a row: first the spirit record's own extraInfo, then the
            // message-level one. Swapping them would mislabel both.
            HeroSpiritInfoData heroSpiritInfo = new HeroSpiritInfoData();

            heroSpiritInfo.templateId = data.Body.ReadInt();
            heroSpiritInfo.count = data.Body.ReadInt();
            heroSpiritInfo.extraInfo = data.Body.ReadUTF();

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_SPIRIT_UPDATE(heroSpiritInfo, extraInfo);
        }

        public void GC_HERO_AWAKE_INFO(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            long heroUUID = data.Body.ReadLong();
            // heroStar is an int read between the UUID and the short-counted list of marked item
            // ids.
            int heroStar = data.Body.ReadInt();

            List<int> markedItemIds = new List<int>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                markedItemIds.Add(data.Body.ReadInt());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_AWAKE_INFO(heroUUID, heroStar, markedItemIds, extraInfo);
        }

        public void GC_HERO_AWAKE_ITEM_LIST(MsgBuffer data)
        {
            int i = 0;
            int count = 0;

            List<int> awakeItemIds = new List<int>();
            // This uses the same short-count-then-ints layout as GC_HERO_ATLAS and has no leading
            // hero UUID.
            count = data.Body.ReadShort();
            for (i = 0; i < count; i++)
            {
                awakeItemIds.Add(data.Body.ReadInt());
            }

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_AWAKE_ITEM_LIST(awakeItemIds, extraInfo);
        }

        public void GC_HERO_AWAKE_ITEM_MARK_SUCC(MsgBuffer data)
        {
            // The body matches CG_HERO_AWAKE_ITEM_MARK's two ints, item id then operType, with
            // extraInfo appended.
            int itemId = data.Body.ReadInt();

            int operType = data.Body.ReadInt();

            string extraInfo = data.Body.ReadUTF();

            Handler.HeroHandler.GC_HERO_AWAKE_ITEM_MARK_SUCC(itemId, operType, extraInfo);
        }
    }
}
