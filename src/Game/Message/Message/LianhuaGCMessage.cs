/*
 * Parses server-to-client replies to hero, equipment, treasure and avatar resolve and reborn
 * actions, and forwards the decoded values to LianhuaHandler. RegisterActions binds each
 * MessageType to one parser. Each parser reads data.Body strictly in the server's write order and
 * then makes a single handler call. Item lists share one record layout, a short count followed by
 * records of an int templateId, an int count and a UTF extraInfo. A field read out of order shifts
 * every later read, so the order of the Read calls is the wire format.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	public class LianhuaGCMessage : GameMessage
	{
		public LianhuaGCMessage() : base()
        {
        }
        /// <summary>
        /// Seven types are bound here, one for each parser method below; a new reply parser needs
        /// its own Register line.
        /// </summary>
        public override void RegisterActions()
        {
            Register(MessageType.GC_RESOVLE_HERO_GETS, GC_RESOVLE_HERO_GETS);
            Register(MessageType.GC_RESOVLE_RESULT, GC_RESOVLE_RESULT);
            Register(MessageType.GC_REBORN_HERO_GETS, GC_REBORN_HERO_GETS);
            Register(MessageType.GC_RESOVLE_EQUIP_GETS, GC_RESOVLE_EQUIP_GETS);
            Register(MessageType.GC_REBORN_RESULT, GC_REBORN_RESULT);
            Register(MessageType.GC_REBORN_TREASURE_GETS, GC_REBORN_TREASURE_GETS);
            Register(MessageType.GC_REBORN_AVATAR_GETS, GC_REBORN_AVATAR_GETS);
        }
        public void GC_RESOVLE_HERO_GETS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            // The three ints come before either list, and heroSpirit is read separately from
            // the chipByColor list length, which is its own short.
            int silver = data.Body.ReadInt();
            int heroSpirit = data.Body.ReadInt();
            int heroGodSpirit = data.Body.ReadInt();
            List<GameObjectParamData> chipByColor = new List<GameObjectParamData>();
            // The count is read as a short. A count of 0 yields an empty list rather than null,
            // and a negative value makes the loop skip.
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                // Each element is added before its fields are filled, so chipByColor[i] refers to
                // the record just created.
                chipByColor.Add(new GameObjectParamData());
                chipByColor[i].templateId = data.Body.ReadInt();
                chipByColor[i].count = data.Body.ReadInt();
                chipByColor[i].extraInfo = data.Body.ReadUTF();
            }
            List<GameObjectParamData> chipBeyondRate = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                chipBeyondRate.Add(new GameObjectParamData());
                chipBeyondRate[i].templateId = data.Body.ReadInt();
                chipBeyondRate[i].count = data.Body.ReadInt();
                chipBeyondRate[i].extraInfo = data.Body.ReadUTF();
            }
            // This reply-level extraInfo follows the last list and is separate from each record's
            // own extraInfo.
            string extraInfo = data.Body.ReadUTF();
            
            // All six values go to LianhuaHandler in one call, and only after the whole body has
            // been read.
            LianhuaHandler.GC_RESOVLE_HERO_GETS(silver, heroSpirit, heroGodSpirit, chipByColor, chipBeyondRate, extraInfo);
        }
        public void GC_RESOVLE_RESULT(MsgBuffer data)
        {
            // Result replies carry only resolveType, a result byte and extraInfo, with no list.
            byte resolveType = data.Body.ReadByte();
            byte result = data.Body.ReadByte();
            string extraInfo = data.Body.ReadUTF();
            
            LianhuaHandler.GC_RESOVLE_RESULT(resolveType, result, extraInfo);
        }
        /// <summary>
        /// Layout: silver, the playerGets list, the givebacks list, costGold, then extraInfo.
        /// </summary>
        public void GC_REBORN_HERO_GETS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            int silver = data.Body.ReadInt();
            List<GameObjectParamData> playerGets = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                playerGets.Add(new GameObjectParamData());
                playerGets[i].templateId = data.Body.ReadInt();
                playerGets[i].count = data.Body.ReadInt();
                playerGets[i].extraInfo = data.Body.ReadUTF();
            }
            List<GameObjectParamData> givebacks = new List<GameObjectParamData>();
            // The second count sits right after the first list's last record. For one playerGets
            // record and no givebacks, the reads are silver, 1, templateId, count, extraInfo, 0,
            // costGold, extraInfo.
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                givebacks.Add(new GameObjectParamData());
                givebacks[i].templateId = data.Body.ReadInt();
                givebacks[i].count = data.Body.ReadInt();
                givebacks[i].extraInfo = data.Body.ReadUTF();
            }
            // costGold comes after both lists, not next to silver as in the equip
            // reply below.
            int costGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            // playerGets and givebacks are passed as separate lists, in the order they were read.
            LianhuaHandler.GC_REBORN_HERO_GETS(silver, playerGets, givebacks, costGold, extraInfo);
        }
        public void GC_RESOVLE_EQUIP_GETS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            int silver = data.Body.ReadInt();
            // In this reply prestige comes before the list, so it cannot share a parser
            // with the reborn replies.
            int prestige = data.Body.ReadInt();
            // Only one list follows here, then extraInfo, with no costGold.
            List<GameObjectParamData> chips = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                chips.Add(new GameObjectParamData());
                chips[i].templateId = data.Body.ReadInt();
                chips[i].count = data.Body.ReadInt();
                chips[i].extraInfo = data.Body.ReadUTF();
            }
            string extraInfo = data.Body.ReadUTF();
            
            LianhuaHandler.GC_RESOVLE_EQUIP_GETS(silver, prestige, chips, extraInfo);
        }
        /// <summary>
        /// Reads the same three fields as GC_RESOVLE_RESULT but forwards them to the reborn result
        /// handler.
        /// </summary>
        public void GC_REBORN_RESULT(MsgBuffer data)
        {
            byte resolveType = data.Body.ReadByte();
            byte result = data.Body.ReadByte();
            string extraInfo = data.Body.ReadUTF();
            
            LianhuaHandler.GC_REBORN_RESULT(resolveType, result, extraInfo);
        }
        public void GC_REBORN_TREASURE_GETS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            // Parsed field for field like GC_REBORN_HERO_GETS; only the handler it forwards to
            // differs.
            int silver = data.Body.ReadInt();
            List<GameObjectParamData> playerGets = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                playerGets.Add(new GameObjectParamData());
                playerGets[i].templateId = data.Body.ReadInt();
                playerGets[i].count = data.Body.ReadInt();
                playerGets[i].extraInfo = data.Body.ReadUTF();
            }
            List<GameObjectParamData> givebacks = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                givebacks.Add(new GameObjectParamData());
                givebacks[i].templateId = data.Body.ReadInt();
                givebacks[i].count = data.Body.ReadInt();
                givebacks[i].extraInfo = data.Body.ReadUTF();
            }
            int costGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            LianhuaHandler.GC_REBORN_TREASURE_GETS(silver, playerGets, givebacks, costGold, extraInfo);
        }
        /// <summary>
        /// Avatar reborn has only the givebacks list, but costGold still follows it before
        /// extraInfo.
        /// </summary>
        public void GC_REBORN_AVATAR_GETS(MsgBuffer data)
        {
            int i = 0;
            int count = 0;
            int silver = data.Body.ReadInt();
            List<GameObjectParamData> givebacks = new List<GameObjectParamData>();
            count = data.Body.ReadShort();
            for (i = 0; i < count; ++i)
            {
                givebacks.Add(new GameObjectParamData());
                givebacks[i].templateId = data.Body.ReadInt();
                givebacks[i].count = data.Body.ReadInt();
                givebacks[i].extraInfo = data.Body.ReadUTF();
            }
            int costGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            
            LianhuaHandler.GC_REBORN_AVATAR_GETS(silver, givebacks, costGold, extraInfo);
        }
    }
}
