/*
 * Data model for one guild log entry: record type, long creation time, and its parameters as a
 * list of strings.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildRecordInfo : Model
    {

        public int recordType;
        public long createTime;
        public List<string> guildRecordParams;
        public string extraInfo;
    }
}
