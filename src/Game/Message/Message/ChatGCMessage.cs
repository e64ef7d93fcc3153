/*
 * Decodes chat packets sent from the server. RegisterActions maps five chat type codes to the
 * reader methods below. Each reader pulls fields off data.Body in the exact order the packet lays
 * them out, then passes the decoded values to the matching static method on ChatHandler. Reads are
 * sequential and carry no field tags, so the order and width (short, int, long, UTF string) of
 * every read must mirror the packet. One wrong read shifts every later field. Every packet closes
 * with an extraInfo string, which is read last.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
    public class ChatGCMessage : GameMessage
    {
            public ChatGCMessage()
             {

             }
            /// <summary>
            /// Hooks each reader to its type code through the base class's Register; the cast turns
            /// each ChatMessageType value into the int key that Register takes.
            /// </summary>
            public override void RegisterActions()
            {
                Register((int)ChatMessageType.GC_CHAT_DETAIL_INFOS, GC_CHAT_DETAIL_INFOS);
                Register((int)ChatMessageType.GC_CHAT_MSG, GC_CHAT_MSG);
                Register((int)ChatMessageType.GC_ROLE_INFO_RESULT, GC_ROLE_INFO_RESULT);
                Register((int)ChatMessageType.GC_VOICE_RESULT, GC_VOICE_RESULT);
                Register((int)ChatMessageType.GC_CHAT_PLAYER_INFO_RESULT, GC_CHAT_PLAYER_INFO_RESULT);

            }
            /// <summary>
            /// Reads a short record count, then that many chat records, then a trailing extraInfo.
            /// A count of zero or a negative count leaves the loop unrun, so an empty list is
            /// passed on, but the trailing string is still read.
            /// </summary>
            public void GC_CHAT_DETAIL_INFOS(MsgBuffer data)
            {
                //获取聊天内容列表
                int i = 0;
                var chatlistCount = 0;
                List<ChatInfoData> chatlist = new List<ChatInfoData>();
                chatlistCount = data.Body.ReadShort();
                while (i < chatlistCount)
                {
                    // The record is appended before its fields are set, and i always equals the
                    // list's length minus one at this point, so chatlist[i] addresses the record
                    // just added.
                    chatlist.Add(new ChatInfoData());
                    chatlist[i].content = data.Body.ReadUTF();
                    chatlist[i].fromRoleName = data.Body.ReadUTF();
                    chatlist[i].fromRoleUUID = data.Body.ReadLong();
                    chatlist[i].fromRoleIcon = data.Body.ReadInt();
                    chatlist[i].fromRoleVIP = data.Body.ReadInt();
                    chatlist[i].scope = data.Body.ReadInt();
                    chatlist[i].toRoleName = data.Body.ReadUTF();
                    chatlist[i].toRoleUUID = data.Body.ReadLong();
                    chatlist[i].voiceUUID = data.Body.ReadLong();
                    chatlist[i].voiceSeconds = data.Body.ReadInt();
                    chatlist[i].time = data.Body.ReadLong();
                    // Here readed is a short; the single-message packet has no readed field.
                    // The two layouts differ and must each match their own packet.
                    chatlist[i].readed = data.Body.ReadShort();
                    chatlist[i].leaderTempateId = data.Body.ReadInt();
                    chatlist[i].extraInfo = data.Body.ReadUTF();
                    i++;
                }
                // This extraInfo belongs to the whole packet and is separate from the per-record
                // extraInfo read inside the loop.
                string extraInfo = data.Body.ReadUTF();

                ChatHandler.GC_CHAT_DETAIL_INFOS(chatlist, extraInfo);
            }
            /// <summary>
            /// A single chat message carries the same fields as a list record but has no
            /// readed field. Its leaderTempateId is an int and its extraInfo ends the packet.
            /// </summary>
            public void GC_CHAT_MSG(MsgBuffer data)
            {
                //获取聊天内容
                string content = data.Body.ReadUTF();
                string fromRoleName = data.Body.ReadUTF();
                long fromRoleUUID = data.Body.ReadLong();
                int fromRoleIcon = data.Body.ReadInt();
                int fromRoleVIP = data.Body.ReadInt();
                int scope = data.Body.ReadInt();
                string toRoleName = data.Body.ReadUTF();
                long toRoleUUID = data.Body.ReadLong();
                long voiceUUID = data.Body.ReadLong();
                int voiceSeconds = data.Body.ReadInt();
                long time = data.Body.ReadLong();
                int leaderTempateId = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();
                ChatHandler.GC_CHAT_MSG(content, fromRoleName, fromRoleUUID, fromRoleIcon, fromRoleVIP, scope, toRoleName, toRoleUUID, voiceUUID, voiceSeconds, time, leaderTempateId, extraInfo);
        }
            /// <summary>
            /// Reads a fixed-length role profile with no lists: id, icon, VIP and level, then the
            /// role and guild names, guild id, power, leaderTempateId and extraInfo, forwarded in
            /// read order.
            /// </summary>
            public void GC_ROLE_INFO_RESULT(MsgBuffer data)
            {
                long roleUUID = data.Body.ReadLong();
                int roleIcon = data.Body.ReadInt();
                int roleVIP = data.Body.ReadInt();
                int roleLevel = data.Body.ReadInt();
                string roleName = data.Body.ReadUTF();
                string guildName = data.Body.ReadUTF();
                long guildUUID = data.Body.ReadLong();
                int power = data.Body.ReadInt();
                int leaderTempateId = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();
                ChatHandler.GC_ROLE_INFO_RESULT(roleUUID, roleIcon, roleVIP, roleLevel, roleName, guildName, guildUUID, power, leaderTempateId, extraInfo);
            }
            /// <summary>
            /// Rebuilds a voice clip: a short byte count, then that many single bytes read one at a
            /// time into a List&lt;byte&gt;, then voiceUUID and extraInfo. For example, a count of
            /// 3 consumes three ReadByte calls before ReadLong takes voiceUUID. Because the count
            /// is read as a short, one packet can describe at most 32767 bytes.
            /// </summary>
            public void GC_VOICE_RESULT(MsgBuffer data)
            {
                int i = 0;
                var bytesCount = 0;
                List<byte> bytes = new List<byte>();
                bytesCount = data.Body.ReadShort();
                while (i < bytesCount)
                {
                    bytes.Add(data.Body.ReadByte());
                    i++;
                }
                long voiceUUID = data.Body.ReadLong();
                string extraInfo = data.Body.ReadUTF();

                ChatHandler.GC_VOICE_RESULT(bytes, voiceUUID, extraInfo);
            }
            /// <summary>
            /// Result of a player lookup: the found role's id as a long and its name, then
            /// extraInfo.
            /// </summary>
            public void GC_CHAT_PLAYER_INFO_RESULT(MsgBuffer data)
            {
                long findRoleUuid = data.Body.ReadLong();
                string findRoleName = data.Body.ReadUTF();
                string extraInfo = data.Body.ReadUTF();

                ChatHandler.GC_CHAT_PLAYER_INFO_RESULT(findRoleUuid, findRoleName, extraInfo);
        }
    }
}
