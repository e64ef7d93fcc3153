/*
 * Decodes server-to-client plunder packets. RegisterActions maps each PACKET id to a decoder
 * method, which reads data.Body in sequence, assembles records and lists, and forwards them to the
 * matching static PlunderHandler method. Each list is prefixed by a short count, and
 * GC_CANLOOT_ROLELIST nests a hero-id list inside every role record. Reads have no tags or
 * offsets, so every field, count and nested list must be read in the order the sender wrote them.
 * Every packet here ends with an extraInfo string.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message {
    public class PlunderGCMessage : GameMessage {
        public PlunderGCMessage () {
        }
        public override void RegisterActions () {
            Register ((int)PACKET.GC_CHANGE_PLUNDER_INFO, GC_CHANGE_PLUNDER_INFO);
            Register ((int)PACKET.GC_REQ_PLUNDER_INFO, GC_REQ_PLUNDER_INFO);
            Register ((int)PACKET.GC_GENERATE_RESULT, GC_GENERATE_RESULT);
            Register ((int)PACKET.GC_CANLOOT_ROLELIST, GC_CANLOOT_ROLELIST);
            Register ((int)PACKET.GC_PLUNDER_RESULT, GC_PLUNDER_RESULT);
            Register ((int)PACKET.GC_PLUNDER_MORE_RESULT, GC_PLUNDER_MORE_RESULT);
            Register ((int)PACKET.GC_PLUNDER_FANPAI_RESULT, GC_PLUNDER_FANPAI_RESULT);
        }
        /// <summary>
        /// A single GameObjectParamData is read inline with no count prefix: templateId, count and
        /// its own extraInfo. The packet's extraInfo follows, so two strings are read back to back
        /// at the end.
        /// </summary>
        public void GC_CHANGE_PLUNDER_INFO (MsgBuffer data) {
            GameObjectParamData plundererInfo = new GameObjectParamData ();
            plundererInfo.templateId = data.Body.ReadInt ();
            plundererInfo.count = data.Body.ReadInt ();
            plundererInfo.extraInfo = data.Body.ReadUTF ();
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_CHANGE_PLUNDER_INFO (plundererInfo, extraInfo);
        }
        /// <summary>
        /// Two counted lists follow one another: first GameObjectParamData records, then plain int
        /// role ids. For counts of 1 and 2, the reads are short, int, int, string, then short, int,
        /// int, then the trailing extraInfo.
        /// </summary>
        public void GC_REQ_PLUNDER_INFO (MsgBuffer data) {
            int _GameObjectParamDataListLength = 0;
            int _GameObjectParamDataListIndex = 0;
            List<GameObjectParamData> _GameObjectParamDataList = new List<GameObjectParamData> ();
            _GameObjectParamDataListLength = data.Body.ReadShort ();
            for (_GameObjectParamDataListIndex=0; _GameObjectParamDataListIndex<_GameObjectParamDataListLength; _GameObjectParamDataListIndex++) {
                _GameObjectParamDataList.Add (new GameObjectParamData ());
                _GameObjectParamDataList [_GameObjectParamDataListIndex].templateId = data.Body.ReadInt ();
                _GameObjectParamDataList [_GameObjectParamDataListIndex].count = data.Body.ReadInt ();
                _GameObjectParamDataList [_GameObjectParamDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            // This second count is read right after the last record of the first list. Its value
            // is independent of the first count.
            int _RoleUUIDsLength = 0;
            int _RoleUUIDsIndex = 0;
            List<int> _RoleUUIDs = new List<int> ();
            _RoleUUIDsLength = data.Body.ReadShort ();
            for (_RoleUUIDsIndex=0; _RoleUUIDsIndex<_RoleUUIDsLength; _RoleUUIDsIndex++) {
                _RoleUUIDs.Add (data.Body.ReadInt ());
            }
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_REQ_PLUNDER_INFO (_GameObjectParamDataList, _RoleUUIDs, extraInfo);
        }
        public void GC_GENERATE_RESULT (MsgBuffer data) {
            int result = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_GENERATE_RESULT (result, extraInfo);
        }
        public void GC_CANLOOT_ROLELIST (MsgBuffer data) {
            int _PlunderRoleInfoDataListLength = 0;
            int _PlunderRoleInfoDataListIndex = 0;
            List<PlunderRoleInfoData> _PlunderRoleInfoDataList = new List<PlunderRoleInfoData> ();
            _PlunderRoleInfoDataListLength = data.Body.ReadShort ();
            for (_PlunderRoleInfoDataListIndex=0; _PlunderRoleInfoDataListIndex<_PlunderRoleInfoDataListLength; _PlunderRoleInfoDataListIndex++) {
                _PlunderRoleInfoDataList.Add (new PlunderRoleInfoData ());
                // The hero-id counters are declared inside the outer loop, so each role's inner
                // list is read starting from index zero.
                int _HeroIdsLength = 0;
                int _HeroIdsIndex = 0;
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].roleId = data.Body.ReadLong ();
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].name = data.Body.ReadUTF ();
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].probabilityDesc = data.Body.ReadUTF ();
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].lvl = data.Body.ReadInt ();
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].plunderCount = data.Body.ReadInt ();
                // A new list is built for each role and assigned to heroIds, so records never
                // share one list. On the wire, its short count sits between plunderCount and
                // leaderTempateId.
                List<int> _HeroIds = new List<int> ();
                _HeroIdsLength = data.Body.ReadShort ();
                for (_HeroIdsIndex=0; _HeroIdsIndex<_HeroIdsLength; _HeroIdsIndex++) {
                    _HeroIds.Add (data.Body.ReadInt ());
                }
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].heroIds = _HeroIds;
                // These two fields follow the inner hero-id list, so they are read only after all
                // of its ints.
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].leaderTempateId = data.Body.ReadInt ();
                _PlunderRoleInfoDataList [_PlunderRoleInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_CANLOOT_ROLELIST (_PlunderRoleInfoDataList, extraInfo);
        }
        /// <summary>
        /// Three ints then extraInfo. result, price and plunderCount are passed through in wire
        /// order.
        /// </summary>
        public void GC_PLUNDER_RESULT (MsgBuffer data) {
            int result = data.Body.ReadInt ();
            int price = data.Body.ReadInt ();
            int plunderCount = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_PLUNDER_RESULT (result, price, plunderCount, extraInfo);
        }
        /// <summary>
        /// Each PlunderDropInfoData record carries a debris int after dropCount, one field more
        /// than the DropInfoData records in GC_PLUNDER_FANPAI_RESULT. The price and plunderCount
        /// ints follow the list.
        /// </summary>
        public void GC_PLUNDER_MORE_RESULT (MsgBuffer data) {
            int _PlunderDropInfoDataListLength = 0;
            int _PlunderDropInfoDataListIndex = 0;
            List<PlunderDropInfoData> _PlunderDropInfoDataList = new List<PlunderDropInfoData> ();
            _PlunderDropInfoDataListLength = data.Body.ReadShort ();
            for (_PlunderDropInfoDataListIndex=0; _PlunderDropInfoDataListIndex<_PlunderDropInfoDataListLength; _PlunderDropInfoDataListIndex++) {
                _PlunderDropInfoDataList.Add (new PlunderDropInfoData ());
                _PlunderDropInfoDataList [_PlunderDropInfoDataListIndex].dropType = data.Body.ReadInt ();
                _PlunderDropInfoDataList [_PlunderDropInfoDataListIndex].dropTemplateId = data.Body.ReadInt ();
                _PlunderDropInfoDataList [_PlunderDropInfoDataListIndex].dropCount = data.Body.ReadInt ();
                _PlunderDropInfoDataList [_PlunderDropInfoDataListIndex].debris = data.Body.ReadInt ();
                _PlunderDropInfoDataList [_PlunderDropInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            int price = data.Body.ReadInt ();
            int plunderCount = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_PLUNDER_MORE_RESULT (_PlunderDropInfoDataList, price, plunderCount, extraInfo);
        }
        /// <summary>
        /// Each DropInfoData record is four fields, three ints then its own extraInfo, and the
        /// packet's extraInfo follows the list.
        /// </summary>
        public void GC_PLUNDER_FANPAI_RESULT (MsgBuffer data) {
            int _DropInfoDataListLength = 0;
            int _DropInfoDataListIndex = 0;
            List<DropInfoData> _DropInfoDataList = new List<DropInfoData> ();
            _DropInfoDataListLength = data.Body.ReadShort ();
            for (_DropInfoDataListIndex=0; _DropInfoDataListIndex<_DropInfoDataListLength; _DropInfoDataListIndex++) {
                _DropInfoDataList.Add (new DropInfoData ());
                _DropInfoDataList [_DropInfoDataListIndex].dropType = data.Body.ReadInt ();
                _DropInfoDataList [_DropInfoDataListIndex].dropTemplateId = data.Body.ReadInt ();
                _DropInfoDataList [_DropInfoDataListIndex].dropCount = data.Body.ReadInt ();
                _DropInfoDataList [_DropInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            string extraInfo = data.Body.ReadUTF ();
            PlunderHandler.GC_PLUNDER_FANPAI_RESULT (_DropInfoDataList, extraInfo);
        }
    }
}
