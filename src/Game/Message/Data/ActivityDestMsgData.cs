/*
 * Data model for one activity goal: ids, a short status, a reward id and a list of
 * CarnivalDestInfo progress entries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class ActivityDestMsgData : Model
    {
        public int destId;
        public int activityId;
        public short status;
        public int rewardId;
        public List<CarnivalDestInfo> destInfos;
        public string extraInfo;
    }
}
