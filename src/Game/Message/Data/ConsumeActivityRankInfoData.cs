/*
 * Data model for one rank row in a consume activity: rank, name, level, points, icon, leader
 * template id and a list of further int values.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Data
{
    public class ConsumeActivityRankInfoData : Model
    {
        public int rank;
        public string name;
        public int level;
        public int point;
        public int Icon;
        public int leaderTempateId;  //领队模板id
        public List<int> otherVal;
        public string extraInfo;
    }
}
