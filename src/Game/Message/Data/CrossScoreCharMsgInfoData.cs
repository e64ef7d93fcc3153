/*
 * Data model for one cross-server character: character and server ids, both names, power, leader
 * template id, a bonus score and a challenged flag.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class CrossScoreCharMsgInfoData : Model
    {
        public long charId;
        public int serverId;
        public string serverName;
        public string charName;
        public int power;
        public int leaderTempateId;
        public int bonusScore;
        public bool challenged;
        public string extraInfo;
    }
}
