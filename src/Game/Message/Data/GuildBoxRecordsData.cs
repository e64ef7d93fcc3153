/*
 * Data model grouping the GuildMemberRecieveBoxRecordData entries for one stage under its stageId.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildBoxRecordsData : Model
    {
        public int stageId;
        public List<GuildMemberRecieveBoxRecordData> recieveRecords;
        public string extraInfo;
    }
}
