/*
 * Decodes server-to-client packets for the Panjun feature. RegisterActions maps each PACKET id to
 * a method of this class. Each method reads its fields from data.Body in a fixed order, builds any
 * record lists, then passes the decoded values to the matching static method on PanjunHandler. The
 * reads are sequential, with no tags or offsets, so each read order must match the sender's write
 * order exactly. Every packet in this file ends with an extraInfo string read last.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message {
    public class PanjunGCMessage : GameMessage {
        public PanjunGCMessage () {
        }
        /// <summary>
        /// Each entry pairs a PACKET id with the method that decodes it. A packet id that is not
        /// registered in this list gets no decoding from this class.
        /// </summary>
        public override void RegisterActions () {
            Register ((int)PACKET.GC_PANJUN, GC_PANJUN);
            Register ((int)PACKET.GC_PANJUN_UPDATE_HP, GC_PANJUN_UPDATE_HP);
            Register ((int)PACKET.GC_PANJUN_UPDATE_STATE, GC_PANJUN_UPDATE_STATE);
            Register ((int)PACKET.GC_PANJUN_RANK, GC_PANJUN_RANK);
            Register ((int)PACKET.GC_PANJUN_DISCOVER, GC_PANJUN_DISCOVER);
            Register ((int)PACKET.GC_PANJUN_BATTLE_RESULT, GC_PANJUN_BATTLE_RESULT);
            Register ((int)PACKET.GC_PANJUN_RECIEVE_REWARD_SUCC, GC_PANJUN_RECIEVE_REWARD_SUCC);
            Register ((int)PACKET.GC_PANJUN_RECIEVE_LIST, GC_PANJUN_RECIEVE_LIST);
            Register ((int)PACKET.GC_PANJUN_ALERT_SHARE, GC_PANJUN_ALERT_SHARE);
        }
        /// <summary>
        /// The layout is four ints, then a short count followed by that many PanjunInfoData
        /// records, then a closing string. For a count of 2, the loop reads two complete 12-field
        /// records before the final extraInfo. The four ints reach the handler in wire order.
        /// </summary>
        public void GC_PANJUN (MsgBuffer data) {
            int _PanjunInfoDataListLength = 0;
            int _PanjunInfoDataListIndex = 0;
            int cp = data.Body.ReadInt ();
            int ent = data.Body.ReadInt ();
            int pc = data.Body.ReadInt ();
            int op = data.Body.ReadInt ();
            List<PanjunInfoData> _PanjunInfoDataList = new List<PanjunInfoData> ();
            // The count is a signed 16-bit value, so there can be at most 32767 records. A zero or
            // negative count skips the loop and leaves the list empty, but the trailing extraInfo
            // is still read.
            _PanjunInfoDataListLength = data.Body.ReadShort ();
            for (_PanjunInfoDataListIndex=0; _PanjunInfoDataListIndex<_PanjunInfoDataListLength; _PanjunInfoDataListIndex++) {
                // The list starts empty and gains one element per pass before its fields are
                // filled. So indexing by the loop counter always hits the element just added.
                _PanjunInfoDataList.Add (new PanjunInfoData ());
                // Fields are assigned in the record's wire order. Moving or inserting a read
                // shifts every later field, including the packet-level extraInfo after the loop.
                _PanjunInfoDataList [_PanjunInfoDataListIndex].panjunUuid = data.Body.ReadLong ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].name = data.Body.ReadUTF ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].model = data.Body.ReadUTF ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].cry = data.Body.ReadUTF ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].level = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].restTime = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].discoverer = data.Body.ReadUTF ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].difficulty = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].curHp = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].maxHp = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].status = data.Body.ReadInt ();
                _PanjunInfoDataList [_PanjunInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            // This packet-level extraInfo is separate from each record's own extraInfo, which is
            // read inside the loop.
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN (cp, ent, pc, op, _PanjunInfoDataList, extraInfo);
        }
        /// <summary>
        /// The layout is fixed with no counts: a long id, a name string, current and max HP ints,
        /// then extraInfo. They are forwarded in that same order.
        /// </summary>
        public void GC_PANJUN_UPDATE_HP (MsgBuffer data) {
            long id = data.Body.ReadLong ();
            string discoverName = data.Body.ReadUTF ();
            int curHp = data.Body.ReadInt ();
            int maxHp = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_UPDATE_HP (id, discoverName, curHp, maxHp, extraInfo);
        }
        public void GC_PANJUN_UPDATE_STATE (MsgBuffer data) {
            long panjunUuid = data.Body.ReadLong ();
            int status = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_UPDATE_STATE (panjunUuid, status, extraInfo);
        }
        /// <summary>
        /// The type byte comes before the list and is passed through unchanged. The four trailing
        /// ints (useCount, leftCount, selfRank, selfRankValue) follow the list, so they are reached
        /// only after every rank record has been consumed.
        /// </summary>
        public void GC_PANJUN_RANK (MsgBuffer data) {
            int _PanjunRankInfoDataListLength = 0;
            int _PanjunRankInfoDataListIndex = 0;
            byte type = data.Body.ReadByte ();
            List<PanjunRankInfoData> _PanjunRankInfoDataList = new List<PanjunRankInfoData> ();
            _PanjunRankInfoDataListLength = data.Body.ReadShort ();
            for (_PanjunRankInfoDataListIndex=0; _PanjunRankInfoDataListIndex<_PanjunRankInfoDataListLength; _PanjunRankInfoDataListIndex++) {
                _PanjunRankInfoDataList.Add (new PanjunRankInfoData ());
                // Each PanjunRankInfoData record is nine fields: a long, an int, a string, five
                // ints, and its own extraInfo closing the record.
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].uuid = data.Body.ReadLong ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].rank = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].name = data.Body.ReadUTF ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].level = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].icon = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].power = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].rankValue = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].leaderTempateId = data.Body.ReadInt ();
                _PanjunRankInfoDataList [_PanjunRankInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            int useCount = data.Body.ReadInt ();
            int leftCount = data.Body.ReadInt ();
            int selfRank = data.Body.ReadInt ();
            int selfRankValue = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_RANK (type, _PanjunRankInfoDataList, useCount, leftCount, selfRank, selfRankValue, extraInfo);
        }
        public void GC_PANJUN_DISCOVER (MsgBuffer data) {
            int remainTime = data.Body.ReadInt ();
            string panjunName = data.Body.ReadUTF ();
            int templateId = data.Body.ReadInt ();
            int difficulty = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_DISCOVER (remainTime, panjunName, templateId, difficulty, extraInfo);
        }
        public void GC_PANJUN_BATTLE_RESULT (MsgBuffer data) {
            int result = data.Body.ReadInt ();
            int bid = data.Body.ReadInt ();
            int killedCount = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_BATTLE_RESULT (result, bid, killedCount, extraInfo);
        }
        public void GC_PANJUN_RECIEVE_REWARD_SUCC (MsgBuffer data) {
            int id = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_RECIEVE_REWARD_SUCC (id, extraInfo);
        }
        /// <summary>
        /// The int refCount comes before the id list. The ids are plain ints added straight to a
        /// List&lt;int&gt; rather than wrapped in data objects.
        /// </summary>
        public void GC_PANJUN_RECIEVE_LIST (MsgBuffer data) {
            int _IdsLength = 0;
            int _IdsIndex = 0;
            int refCount = data.Body.ReadInt ();
            List<int> _Ids = new List<int> ();
            _IdsLength = data.Body.ReadShort ();
            for (_IdsIndex=0; _IdsIndex<_IdsLength; _IdsIndex++) {
                _Ids.Add (data.Body.ReadInt ());
            }
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_RECIEVE_LIST (refCount, _Ids, extraInfo);
        }
        /// <summary>
        /// This packet carries only extraInfo, which is forwarded as is.
        /// </summary>
        public void GC_PANJUN_ALERT_SHARE (MsgBuffer data) {
            string extraInfo = data.Body.ReadUTF ();
            PanjunHandler.GC_PANJUN_ALERT_SHARE (extraInfo);
        }
    }
}
