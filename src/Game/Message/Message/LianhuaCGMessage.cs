/*
 * Builds and sends client-to-server requests to resolve or reborn heroes, items and avatars. Each
 * static sender follows the same order: ResetBuffer, then write its arguments into MsgBuffer.Body,
 * then SendPackage with a MessageType. MsgBuffer is shared static state, so one sender must finish
 * writing and sending before another resets it. The payloads come in pairs, a CG_REQ_ form and a
 * plain form, which write identical bytes and differ only in the MessageType they send.
 */
using UnityEngine;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	public class LianhuaCGMessage : GameMessage
	{
		public LianhuaCGMessage() : base()
        {
        }

        /// <summary>
        /// The payload is a short count followed by one long per uuid, so two heroes give a short 2
        /// then two longs. An empty list sends only the count 0. A null list throws at Count after
        /// the buffer was already reset, so nothing is sent.
        /// </summary>
        static public void CG_REQ_RESOVLE_HEROS(List<long> heroUuids)
        {
            ResetBuffer();

            int i = 0;
            MsgBuffer.Body.WriteShort(heroUuids.Count);
            for(i = 0; i < heroUuids.Count; ++i)
            {
                MsgBuffer.Body.WriteLong(heroUuids[i]);
            }

            SendPackage(MessageType.CG_REQ_RESOVLE_HEROS, MsgBuffer);
        }
        static public void CG_RESOVLE_HEROS(List<long> heroUuids)
        {
            ResetBuffer();

            int i = 0;
            MsgBuffer.Body.WriteShort(heroUuids.Count);
            for(i = 0; i < heroUuids.Count; ++i)
            {
                MsgBuffer.Body.WriteLong(heroUuids[i]);
            }

            SendPackage(MessageType.CG_RESOVLE_HEROS, MsgBuffer);
        }
        static public void CG_REQ_REBORN_HERO(long heroUuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteLong(heroUuid);
            SendPackage(MessageType.CG_REQ_REBORN_HERO, MsgBuffer);
        }
        static public void CG_REBORN_HERO(long heroUuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteLong(heroUuid);
            SendPackage(MessageType.CG_REBORN_HERO, MsgBuffer);
        }
        /// <summary>
        /// Writes resolveType as a byte, then a short count, then one short per index. With indexs
        /// {3, 7} the body is the type byte followed by 2, 3 and 7.
        /// </summary>
        static public void CG_REQ_RESOVLE_ITEMS(byte resolveType, List<short> indexs)
        {
            ResetBuffer();

            int i = 0;
            MsgBuffer.Body.WriteByte(resolveType);
            MsgBuffer.Body.WriteShort(indexs.Count);
            for(i = 0; i < indexs.Count; ++i)
            {
                MsgBuffer.Body.WriteShort(indexs[i]);
            }

            SendPackage(MessageType.CG_REQ_RESOVLE_ITEMS, MsgBuffer);
        }
        static public void CG_RESOVLE_ITEMS(byte resolveType, List<short> indexs)
        {
            ResetBuffer();

            int i = 0;
            MsgBuffer.Body.WriteByte(resolveType);
            MsgBuffer.Body.WriteShort(indexs.Count);
            for(i = 0; i < indexs.Count; ++i)
            {
                MsgBuffer.Body.WriteShort(indexs[i]);
            }

            SendPackage(MessageType.CG_RESOVLE_ITEMS, MsgBuffer);
        }
        static public void CG_REQ_REBORN_ITEM(byte resolveType, short index)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteByte(resolveType);
            MsgBuffer.Body.WriteShort(index);
            SendPackage(MessageType.CG_REQ_REBORN_ITEM, MsgBuffer);
        }
        static public void CG_REBORN_ITEM(byte resolveType, short index)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteByte(resolveType);
            MsgBuffer.Body.WriteShort(index);
            SendPackage(MessageType.CG_REBORN_ITEM, MsgBuffer);
        }
        /// <summary>
        /// The avatar uuid is written as a UTF string, unlike the long hero uuids above.
        /// </summary>
        static public void CG_REQ_REBORN_AVATAR(string uuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteUTF(uuid);
            SendPackage(MessageType.CG_REQ_REBORN_AVATAR, MsgBuffer);
        }
        static public void CG_REBORN_AVATAR(string uuid)
        {
            ResetBuffer();

            MsgBuffer.Body.WriteUTF(uuid);
            SendPackage(MessageType.CG_REBORN_AVATAR, MsgBuffer);
        }
	}
}
