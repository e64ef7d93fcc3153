/*
 * Data model for a top-level carnival group: id, name, start, end and reward end times as longs,
 * and its CarnivalSubGroupInfoData list.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class CarnivalBigGroupInfoData : Model
    {
        public int id;
        public string name;
        public long startTime;
        public long endTime;
        public long rewardEndTime;
        public List<CarnivalSubGroupInfoData> subGroupInfo;
        public string extraInfo;
    }
}
